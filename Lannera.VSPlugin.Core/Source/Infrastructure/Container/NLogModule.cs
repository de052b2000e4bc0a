using System;
using System.Linq;

using Autofac;
using Autofac.Core;

using NLog;

using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using ILogger = Lannera.VSPlugin.Core.Contracts.Infrastructure.ILogger;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Source.Infrastructure.Logging;

namespace Lannera.VSPlugin.Core.Source.Infrastructure.Container
{
    public class NLogModule : Module
    {
        static void InjectLoggerProperties(object instance)
        {
            var instanceType = instance.GetType();

            var properties = instanceType
                                 .GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
                                 .Where(p => p.PropertyType == typeof(ILogger) && p.CanWrite && p.GetIndexParameters().Length == 0);

            foreach (var propToSet in properties)
            {
                propToSet.SetValue(instance, new NLogAdapter(NLog.LogManager.GetLogger(instanceType.FullName)), null);
            }
        }

        static void OnComponentPreparing(object sender, PreparingEventArgs e)
        {
            var t = e.Component.Activator.LimitType;

            e.Parameters = e.Parameters.Union(
                new[]
                    {
                        new ResolvedParameter(
                            (p, i) => p.ParameterType == typeof(ILogger),
                            (p, i) => new NLogAdapter(NLog.LogManager.GetLogger(t.FullName)))
                    });
        }

        protected override void AttachToComponentRegistration(IComponentRegistry componentRegistry, IComponentRegistration registration)
        {
            registration.Preparing += OnComponentPreparing;
            registration.Activated += (sender, e) => InjectLoggerProperties(e.Instance);
        }
    }
}
