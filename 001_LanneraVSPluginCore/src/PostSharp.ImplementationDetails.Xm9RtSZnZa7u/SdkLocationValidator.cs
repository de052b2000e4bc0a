using Lannera.VSPlugin.Core.Source.Aspects;
using System;
using System.Diagnostics.CodeAnalysis;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;

namespace Lannera.VSPlugin.Core.Source.Validation
{
    [ExcludeFromCodeCoverage]
    public class SdkLocationValidator
    {
        private readonly ExtToolValidator _extToolValidator;

        [Inject]
        private IFileManager _fileManager;

        public SdkLocationValidator(IFileManager fileManager, ExtToolValidator extToolValidator)
        {
            if (fileManager == null)
            {
                throw new ArgumentNullException(nameof(fileManager));
            }

            if (extToolValidator == null)
            {
                throw new ArgumentNullException(nameof(extToolValidator));
            }

            _extToolValidator = extToolValidator;
        }
    }
}
