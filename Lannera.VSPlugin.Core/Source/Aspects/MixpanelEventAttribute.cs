/*
 * Records a named usage event when a decorated method returns without throwing, by writing the
 * event name at Info level to the logger named "Mixpanel". Whether sending is allowed is read from
 * the key-value store once per method at runtime initialization. A change to that setting
 * afterwards is not seen by methods that were already initialized.
 */
using System;
using System.Reflection;
using CommonServiceLocator;
using PostSharp.Aspects;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;

namespace Lannera.VSPlugin.Core.Source.Aspects
{
    [Serializable]
    public class MixpanelEventAttribute : OnMethodBoundaryAspect
    {
        [NonSerialized]
        private ILogger _logger;
        private bool _sendingStatsAllowed;
        private readonly string _eventName;

        /// <summary>
        /// A null name is rejected here; an empty name is accepted.
        /// </summary>
        public MixpanelEventAttribute(string eventName)
        {
            if (eventName == null)
            {
                throw new ArgumentNullException("eventName");
            }

            _eventName = eventName;
        }

        public override void RuntimeInitialize(MethodBase method)
        {
            var loggerProvider = ServiceLocator.Current.GetInstance<ILoggerProvider>();
            _logger = loggerProvider.GetLogger("Mixpanel");

            var keyValueStore = ServiceLocator.Current.GetInstance<IKeyValueStore>();
            _sendingStatsAllowed = keyValueStore.GetValue<bool>("SendingStatsAllowed");
        }

        public override void OnSuccess(MethodExecutionArgs args)
        {
            if (_sendingStatsAllowed)
            {
                _logger.Info(_eventName);
            }
            args.FlowBehavior = FlowBehavior.Default;
        }
    }
}
