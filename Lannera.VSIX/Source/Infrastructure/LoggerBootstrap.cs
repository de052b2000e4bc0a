using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;
using NLog.Targets.Wrappers;
using Lannera.VSPlugin.Core.Source;
using Lannera.VSPlugin.Core.Source.Infrastructure.Logging;

namespace Lannera.VSIX.Source.Infrastructure
{
    /// <summary>
    /// Configures NLog: the plug-in's daily log beside the extension (Logs\yyyy-MM-dd.log), holding the
    /// "Mixpanel" usage events too; elapsed times of the completion requests are buffered and written aggregated.
    /// </summary>
    public static class LoggerBootstrap
    {
        private static BufferingTargetWrapper _elapsedTimeBuffer;

        public static void Configure()
        {
            var logFile = new FileTarget("logFile")
            {
                FileName = Path.Combine(Constants.WorkingDirectory, "Logs", "${date:format=yyyy-MM-dd}.log"),
                Layout = "${longdate} ${level:uppercase=true} ${logger} ${message}${onexception:${newline}${exception:format=tostring:exceptionDataSeparator=\r\n}}"
            };
            var elapsedTimes = new FileTarget("elapsedTimes")
            {
                FileName = logFile.FileName,
                Layout = "${longdate} ELAPSED ${message}: count ${event-properties:item=Count}, average ${event-properties:item=AvarageElapsedTime}s, min ${event-properties:item=MinElapsedTime}s, max ${event-properties:item=MaxElapsedTime}s"
            };
            _elapsedTimeBuffer = new BufferingTargetWrapper(new ElapsedTimeAggregationTarget { WrappedTarget = elapsedTimes }, 100) { Name = "elapsedTimeBuffer" };

            var config = new LoggingConfiguration();
            config.AddTarget(logFile);
            config.AddTarget(_elapsedTimeBuffer);
            config.LoggingRules.Add(new LoggingRule("*.GetCompletions", LogLevel.Info, _elapsedTimeBuffer) { Final = true });
            config.LoggingRules.Add(new LoggingRule("*", LogLevel.Debug, logFile));
            LogManager.Configuration = config;
        }

        public static void FlushBufferingLoggers()
        {
            _elapsedTimeBuffer?.Flush(exception => { });
        }
    }
}
