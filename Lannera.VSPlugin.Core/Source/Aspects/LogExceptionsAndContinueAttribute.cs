/*
 * Logs an exception through the base aspect, then sets Continue so it is not rethrown and the
 * decorated method returns normally.
 */
using System;
using PostSharp.Aspects;

namespace Lannera.VSPlugin.Core.Source.Aspects
{
    [Serializable]
    public class LogExceptionsAndContinueAttribute : LogExceptionsAttribute
    {
        public override void OnException(MethodExecutionArgs args)
        {
            base.OnException(args);
            args.FlowBehavior = FlowBehavior.Continue;
        }
    }
}
