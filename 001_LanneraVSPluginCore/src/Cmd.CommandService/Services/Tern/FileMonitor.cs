using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Source.Aspects;
using File = Lannera.VSPlugin.Core.Contracts.VisualStudio.File;

namespace Lannera.VSPlugin.Core.Source.Services.Tern
{
    [ExcludeFromCodeCoverage]
    public partial class FileMonitor : IDisposable
    {
        [LogExceptionsAndContinue]
        public FileMonitor(IExtService extService, IParserClient parserClient, IFileManager fileManager)
        {
            if (extService == null)
            {
                throw new ArgumentNullException(nameof(extService));
            }

            if (parserClient == null)
            {
                throw new ArgumentNullException();
            }

            if (fileManager == null)
            {
                throw new ArgumentNullException();
            }

            _extService = extService;
            _parserClient = parserClient;
            _fileManager = fileManager;
        }
    }
}
