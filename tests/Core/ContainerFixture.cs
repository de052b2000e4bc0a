using System;
using System.Collections.Generic;
using System.IO;
using Autofac;
using Autofac.Features.ResolveAnything;
using CommonServiceLocator;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Infrastructure.Container;

namespace Lannera.Tests.Core
{
    /// <summary>Services wired as ContainerBootstrap wires them, with an in-memory key-value store.</summary>
    public static class Services
    {
        private static readonly object Lock = new object();
        private static IContainer _container;

        public static IContainer Container
        {
            get
            {
                lock (Lock)
                {
                    if (_container == null)
                    {
                        var builder = new ContainerBuilder();
                        builder.RegisterModule<NLogModule>();
                        builder.RegisterAssemblyTypes(typeof(ExtAppInfo).Assembly).AsImplementedInterfaces();
                        builder.RegisterType<MemoryKeyValueStore>().As<IKeyValueStore>().SingleInstance();
                        builder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource());
                        _container = builder.Build();
                        var locator = new AutofacServiceLocator(_container);
                        ServiceLocator.SetLocatorProvider(() => locator);
                    }
                    return _container;
                }
            }
        }
    }

    public class MemoryKeyValueStore : IKeyValueStore
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public T GetValue<T>(string key) => GetValue(key, default(T));

        public T GetValue<T>(string key, T defaultValue) => _values.TryGetValue(key, out var value) ? (T)value : defaultValue;

        public void SetValue<T>(string key, T value) => _values[key] = value;
    }

    /// <summary>A temporary folder, given as Windows gives paths.</summary>
    public sealed class TempFolder : IDisposable
    {
        public TempFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lannera-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        public string Combine(params string[] parts) => Path + "\\" + string.Join("\\", parts);

        public string Write(string relative, string content)
        {
            var full = Combine(relative);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(full));
            File.WriteAllText(full, content);
            return full;
        }

        public void Dispose()
        {
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
