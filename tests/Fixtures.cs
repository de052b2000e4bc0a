using System;
using System.IO;
using CommonServiceLocator;
using Lannera.VSIX.Source.Infrastructure;

namespace Lannera.Tests
{
    /// <summary>The plug-in's services, wired by its own ContainerBootstrap.</summary>
    public static class Services
    {
        private static readonly object Lock = new object();
        private static bool _configured;

        public static T Get<T>()
        {
            lock (Lock)
            {
                if (!_configured)
                {
                    ContainerBootstrap.Configure();
                    _configured = true;
                }
            }
            return ServiceLocator.Current.GetInstance<T>();
        }
    }

    public static class Wait
    {
        /// <summary>Waits until the condition holds, for at most the given seconds; tells whether it holds.</summary>
        public static bool For(Func<bool> condition, int seconds = 20)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                System.Threading.Thread.Sleep(100);
            }
            return condition();
        }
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
