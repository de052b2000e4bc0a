/*
 * Adds a file-manager dependency to SdkLocationValidator as a private property marked with the
 * Inject aspect attribute rather than taking it through a constructor.
 */
using Lannera.VSPlugin.Core.Source.Aspects;
using System;
using System.Diagnostics.CodeAnalysis;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Contracts.Services;

namespace Lannera.VSPlugin.Core.Source.Validation
{
    [ExcludeFromCodeCoverage]
    public partial class SdkLocationValidator
    {
        [Inject]
        private IFileManager _fileManager { get; set; }
    }
}
