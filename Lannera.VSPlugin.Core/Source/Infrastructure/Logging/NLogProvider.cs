using System;
using NLog;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using ILogger = Lannera.VSPlugin.Core.Contracts.Infrastructure.ILogger;

namespace Lannera.VSPlugin.Core.Source.Infrastructure.Logging
{
    public class NLogProvider : ILoggerProvider
    {
        public ILogger GetLogger(Type parentType)
        {
            return GetLogger(parentType.FullName);
        }

        public ILogger GetLogger(string name)
        {
            return new NLogAdapter(LogManager.GetLogger(name));
        }
    }
}
