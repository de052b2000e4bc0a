using System;
using System.Diagnostics;
using System.Reflection;
using CommonServiceLocator;
using PostSharp.Aspects;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;

namespace Lannera.VSPlugin.Core.Source.Aspects
{
    [Serializable]
    public class LogElapsedTimeAttribute : OnMethodBoundaryAspect
    {
        public static readonly string MessageFormat = "Method {0} elapsed time: {1:s\\.fff}s";
        [NonSerialized]
        private Stopwatch _stopwatch;
        [NonSerialized]
        private ILogger _logger;

        public override void RuntimeInitialize(MethodBase method)
        {
            _stopwatch = new Stopwatch();
            var loggerProvider = ServiceLocator.Current.GetInstance<ILoggerProvider>();
            _logger = loggerProvider.GetLogger(String.Format("{0}.{1}", method.DeclaringType, method.Name));
        }

        public override void OnEntry(MethodExecutionArgs args)
        {
            _stopwatch.Restart();
            args.FlowBehavior = FlowBehavior.Default;
        }

        public override void OnExit(MethodExecutionArgs args)
        {
            _stopwatch.Stop();
            _logger.InfoFormat(MessageFormat, args.Method.Name, _stopwatch.Elapsed);
            args.FlowBehavior = FlowBehavior.Default;
        }
    }
}
