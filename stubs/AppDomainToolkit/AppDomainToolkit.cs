// Stand-in for AppDomainToolkit (not served): a separate AppDomain to load assemblies in, and a
// function run inside it; handed on to AppDomain.CreateDomain.
using System;

namespace AppDomainToolkit
{
    public sealed class AppDomainContext : IDisposable
    {
        private AppDomainContext(AppDomain domain)
        {
            Domain = domain;
        }

        public AppDomain Domain { get; private set; }

        public static AppDomainContext Create()
        {
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory };
            return new AppDomainContext(AppDomain.CreateDomain("AppDomainContext" + Guid.NewGuid(), null, setup));
        }

        public void Dispose()
        {
            if (Domain != null)
            {
                AppDomain.Unload(Domain);
                Domain = null;
            }
        }
    }

    public static class RemoteFunc
    {
        /// <summary>Runs <paramref name="function"/> inside <paramref name="domain"/>; the function must be serializable.</summary>
        public static TResult Invoke<TArg, TResult>(AppDomain domain, TArg argument, Func<TArg, TResult> function)
        {
            var runner = (Runner<TArg, TResult>)domain.CreateInstanceAndUnwrap(
                typeof(Runner<TArg, TResult>).Assembly.FullName,
                typeof(Runner<TArg, TResult>).FullName);
            return runner.Run(argument, function);
        }

        private sealed class Runner<TArg, TResult> : MarshalByRefObject
        {
            public TResult Run(TArg argument, Func<TArg, TResult> function)
            {
                return function(argument);
            }
        }
    }
}
