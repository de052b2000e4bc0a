/*
 * Rejects a path whose parent directory already resolves to an app directory, so that an app
 * cannot be placed inside another app. Null or empty values pass.
 */
using System.ComponentModel.DataAnnotations;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Contracts.Services;

namespace Lannera.VSPlugin.Core.Source.Validation {
    public sealed class AppLocationValidator : ValidationAttribute {
        [Inject]
        private IExtService _extService { get; set; }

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

            // The message is assigned before the lookup, so it is in place whenever false is
            // returned; it also stays set when validation succeeds.
            ErrorMessage = Resources.Errors.AppsCanNotBeNested;
            var appPath = _fileManager.GetParentDirectory(workingPath);

            // Any non-null result counts as an enclosing app.
            if (_extService.GetAppDirectory(appPath) != null) {
                return false;
            }

            return true;
        }
    }
}
