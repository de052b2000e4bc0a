using System;

namespace Lannera.VSPlugin.Core.Contracts.Infrastructure
{
    public interface ILoggerProvider
    {
        /// <summary>
        /// Keyed by type; the string overload takes the logger name directly.
        /// </summary>
        ILogger GetLogger(Type parentType);

        ILogger GetLogger(string name);
    }
}
