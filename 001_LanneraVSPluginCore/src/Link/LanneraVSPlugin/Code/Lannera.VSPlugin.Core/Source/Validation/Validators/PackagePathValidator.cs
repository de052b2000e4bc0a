using System.ComponentModel.DataAnnotations;
using PostSharp.Patterns.Model;
using PostSharp.Patterns.Threading;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;

namespace Lannera.VSPlugin.Core.Source.Validation {
    public sealed class PackagePathValidator : ValidationAttribute {
        private IFileManager _fileManager { get; set; }

        public override bool IsValid(object value) {
            if (value == null) {
                return true;
            }

            var workingPath = value.ToString();

            if (string.IsNullOrEmpty(workingPath)) {
                return true;
            }

            ErrorMessage = Resources.Errors.PackageAlreadyExists;
            return !_fileManager.DirectoryExists(workingPath);
        }
    }
}
