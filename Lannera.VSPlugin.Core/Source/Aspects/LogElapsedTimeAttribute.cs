/*
 * Logs how long each decorated method call takes. A logger named after the declaring type and
 * method is resolved once per method at runtime initialization. OnEntry starts a Stopwatch kept in
 * the per-call execution tag, and OnExit stops that same stopwatch and logs its elapsed time.
 */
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
        /// <summary>
        /// Elapsed time is shown as hours:minutes:seconds.milliseconds, for example 1.25 s gives
        /// 0:00:01.250; h is the hours component, so whole days are not shown.
        /// </summary>
        public static readonly string MessageFormat = "Method {0} elapsed time: {1:h\\:mm\\:ss\\.fff}";
        [NonSerialized]
        private ILogger _logger;

        public override void RuntimeInitialize(MethodBase method)
        {
            var loggerProvider = ServiceLocator.Current.GetInstance<ILoggerProvider>();
            _logger = loggerProvider.GetLogger(String.Format("{0}.{1}", method.DeclaringType, method.Name));
        }

        public override void OnEntry(MethodExecutionArgs args)
        {
            // The tag belongs to the current call, so overlapping calls each time their own
            // stopwatch.
            args.MethodExecutionTag = Stopwatch.StartNew();
            args.FlowBehavior = FlowBehavior.Default;
        }

        public override void OnExit(MethodExecutionArgs args)
        {
            var stopwatch = (Stopwatch)args.MethodExecutionTag;
            stopwatch.Stop();
            _logger.InfoFormat(MessageFormat, args.Method.Name, stopwatch.Elapsed);
            args.FlowBehavior = FlowBehavior.Default;
        }
    }
}
