using System;
using CommonServiceLocator;
using Microsoft.VisualStudio.Shell.Interop;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;

namespace Lannera.VSIX.Source.Utils
{
    /// <summary>
    /// Reports errors that the menu commands catch: to the plug-in's log and to Visual Studio's activity log.
    /// </summary>
    public static class Logger
    {
        public static void PublishExceptionToTelemetry(Exception exception)
        {
            ServiceLocator.Current.GetInstance<ILoggerProvider>().GetLogger(typeof(Logger)).Error("Exception", exception);
        }

        public static void PublishMessagesToVisualStudioLog(string message)
        {
            var activityLog = ((IServiceProvider)VSIXPackage.Instance)?.GetService(typeof(SVsActivityLog)) as IVsActivityLog;
            activityLog?.LogEntry((uint)__ACTIVITYLOG_ENTRYTYPE.ALE_ERROR, "Lannera", message);
        }
    }
}
