/*
 * Validation attribute that accepts a directory path only if the directory exists and contains
 * lannera.exe. Null and empty values are treated as valid, which leaves requiredness to other
 * attributes.
 */
using System.ComponentModel.DataAnnotations;
using System.IO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Infrastructure;
using Lannera.VSPlugin.Core.Source.Aspects;

namespace Lannera.VSPlugin.Core.Source.Validation
{
    public sealed class CmdLocationValidator : ValidationAttribute
    {
        /// <summary>
        /// This field is not assigned in this class. IsValid reads it only after the null and empty
        /// checks, so those inputs never touch it.
        /// </summary>
        [Inject]
        private IFileManager _fileManager { get; set; }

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
            // The message is set before the checks, so either false result below reports the
            // invalid path error.
            ErrorMessage = Resources.Errors.InvalidCmdPath;

            // make sure the directory exists
            if (!_fileManager.DirectoryExists(val))
            {
                return false;
            }
            // make sure lannera.exe exists in the directory
            return _fileManager.FileExists(Path.Combine(val, "lannera.exe"));
        }
    }
}
