/*
 * Passes only when no directory exists at the given path, and otherwise reports that the package
 * already exists. Null or empty values pass.
 */
using System.ComponentModel.DataAnnotations;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Aspects;

namespace Lannera.VSPlugin.Core.Source.Validation {
    public sealed class PackagePathValidator : ValidationAttribute {
        [Inject]
        private IFileManager _fileManager { get; set; }

        public override bool IsValid(object value) {
            if (value == null) {
                return true;
            }

            var workingPath = value.ToString();

            if (string.IsNullOrEmpty(workingPath)) {
                return true;
            }

            // The message is assigned on every non-empty call, whether or not the check then
            // fails.
            ErrorMessage = Resources.Errors.PackageAlreadyExists;
            return !_fileManager.DirectoryExists(workingPath);
        }
    }
}
