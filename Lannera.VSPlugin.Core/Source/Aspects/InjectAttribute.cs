/*
 * Lazily fills a decorated field or property on first read. If the stored value is null, an
 * instance of the location's declared type is resolved from the service locator, stored back and
 * returned.
 */
using System;
using CommonServiceLocator;
using PostSharp.Aspects;

namespace Lannera.VSPlugin.Core.Source.Aspects
{
    [Serializable]
    public class InjectAttribute : LocationInterceptionAspect
    {
        public override void OnGetValue(LocationInterceptionArgs args)
        {
            args.ProceedGetValue();

            if (args.Value != null)
            {
                return;
            }

            args.Value = ServiceLocator.Current.GetInstance(args.Location.LocationType);
            args.ProceedSetValue();
        }
    }
}
