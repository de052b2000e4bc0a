/*
 * Writes Debug trace lines when a decorated method is entered and when it exits. The logger for
 * the declaring type is resolved once at runtime initialization.
 */
using System;
using System.Text;
using System.Reflection;
using CommonServiceLocator;
using PostSharp.Aspects;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;

namespace Lannera.VSPlugin.Core.Source.Aspects
{
    [Serializable]
    public class TraceEnterAndExitAttribute : OnMethodBoundaryAspect
    {
        [NonSerialized]
        private ILogger _logger;

        public override void RuntimeInitialize(MethodBase method)
        {
            var loggerProvider = ServiceLocator.Current.GetInstance<ILoggerProvider>();
            _logger = loggerProvider.GetLogger(method.DeclaringType);
        }

        public override void OnEntry(MethodExecutionArgs args)
        {
            var arguments = new StringBuilder();
            // Each argument is followed by a comma, so the arguments 1 and "a" give "1,a,". A null
            // argument adds only its comma, and a method with no arguments is shown as "void".
            foreach (var argument in args.Arguments)
            {
                arguments.Append(argument).Append(",");
            }
            if (arguments.Length == 0)
            {
                arguments.Append("void");
            }

            _logger.Debug(string.Format("Entered: {0}, arguments: {1}", args.Method.Name, arguments));
            args.FlowBehavior = FlowBehavior.Default;
        }

        /// <summary>
        /// PostSharp runs OnExit after the method either returns or throws, so an exit line is
        /// written in both cases.
        /// </summary>
        public override void OnExit(MethodExecutionArgs args)
        {
            _logger.Debug(string.Format("Exited: {0}", args.Method.Name));
            args.FlowBehavior = FlowBehavior.Default;
        }
    }
}
