using System.ComponentModel.DataAnnotations;
using System.IO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Infrastructure;

namespace Lannera.VSPlugin.Core.Source.Validation
{
    public sealed partial class SdkLocationValidator : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            if (value == null)
            {
                // skip nulls
                return true;
            }
            var val = value.ToString();
            if (string.IsNullOrEmpty(val))
            {
                // skip empty strings
                return true;
            }
            ErrorMessage = Resources.Errors.InvalidSdkPath;

            // make sure the directory exists
            if (!_fileManager.DirectoryExists(val))
            {
                return false;
            }
            // make sure "cmd" exists in the directory
            if (!_fileManager.DirectoryExists(Path.Combine(val, "cmd")))
            {
                return false;
            }
            // make sure "lannera.cfg" exists in the "cmd" subdirectory
            return _fileManager.FileExists(Path.Combine(val, "cmd", "lannera.cfg"));
        }
    }
}
