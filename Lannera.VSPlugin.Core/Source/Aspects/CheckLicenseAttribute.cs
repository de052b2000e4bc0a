/*
 * A PostSharp method-boundary aspect that stops a decorated method from running unless the license
 * service reports a valid license. When the license is invalid, it throws an ApplicationException
 * whose message depends on whether the license is strictly a trial.
 */
using System;
using System.Reflection;
using CommonServiceLocator;
using PostSharp.Aspects;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Resources;

namespace Lannera.VSPlugin.Core.Source.Aspects
{
    [Serializable]
    public class CheckLicenseAttribute : OnMethodBoundaryAspect
    {
        /// <summary>
        /// Not serialized with the aspect, so this stays null until RuntimeInitialize resolves it
        /// from the service locator.
        /// </summary>
        [NonSerialized]
        private ILicenseService _licenseService;

        public override void RuntimeInitialize(MethodBase method)
        {
            _licenseService = ServiceLocator.Current.GetInstance<ILicenseService>();
        }

        public override void OnEntry(MethodExecutionArgs args)
        {
            if (!_licenseService.IsValid())
            {
                string message = _licenseService.IsStrictlyTrial() ? Errors.StrictTrialExpired : Errors.LanneraExtensionExpired;
                throw new ApplicationException(message);
            }
        }
    }
}
