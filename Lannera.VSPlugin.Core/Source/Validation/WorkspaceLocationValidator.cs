/*
 * Rejects a workspace path whose parent directory lies within an app or within another workspace,
 * with a distinct message for each case. Null or empty values pass, and ErrorMessage is changed
 * only when validation fails.
 */
using System.ComponentModel.DataAnnotations;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Contracts.Services;

namespace Lannera.VSPlugin.Core.Source.Validation {
    public sealed class WorkspaceLocationValidator : ValidationAttribute {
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

            // Only the parent directory is looked up, not the target path itself.
            var workspacePath = _fileManager.GetParentDirectory(workingPath);

            // The app check runs first, so a parent that resolves to both an app and a workspace
            // reports the app-nesting message.
            if (_extService.GetAppDirectory(workspacePath) != null) {
                ErrorMessage = Resources.Errors.WorkspaceCanNotBeNestedInsideApp;
                return false;
            }

            if (_extService.GetWorkspaceDirectory(workspacePath) != null) {
                ErrorMessage = Resources.Errors.WorkspacesCanNotBeNested;
                return false;
            }

            return true;
        }
    }
}
