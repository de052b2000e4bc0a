/*
 * Logs exceptions thrown from decorated methods, using a logger for the declaring type that is
 * resolved once at runtime initialization. Before logging, it adds the package, assembly and Tern
 * versions to the exception's Data. Ignored exceptions are neither enriched nor logged. Flow is
 * left at the default, so the exception is rethrown unless a subclass changes it.
 */
using System;
using System.Linq;
using System.Reflection;
using CommonServiceLocator;
using PostSharp.Aspects;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Utils;

namespace Lannera.VSPlugin.Core.Source.Aspects
{
    [Serializable]
    public class LogExceptionsAttribute : OnExceptionAspect
    {
        [NonSerialized]
        private ILogger _logger;
        /// <summary>
        /// Matched by simple type name only, so a same-named type from any namespace is skipped,
        /// while subclasses of these, such as a class deriving from ApplicationException, are still
        /// logged.
        /// </summary>
        private readonly string[] _ignoredExceptions =
        {
            "WizardBackoutException",
            "WizardCancelledException",
            "ApplicationException"
        };

        public override void RuntimeInitialize(MethodBase method)
        {
            var loggerProvider = ServiceLocator.Current.GetInstance<ILoggerProvider>();
            _logger = loggerProvider.GetLogger(method.DeclaringType);
        }

        public override void OnException(MethodExecutionArgs args)
        {
            if (_ignoredExceptions.Contains(args.Exception.GetType().Name))
            {
                return;
            }

            args.Exception.Data["PackageVersion"] = VersionUtils.GetPackageVersion();
            args.Exception.Data["AssemblyVersion"] = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            args.Exception.Data["TernVersion"] = VersionUtils.GetTernVersion();

            _logger.Error("Exception", args.Exception);
            args.FlowBehavior = FlowBehavior.Default;
        }
    }
}
