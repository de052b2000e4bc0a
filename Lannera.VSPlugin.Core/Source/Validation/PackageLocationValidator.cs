/*
 * Accepts an existing directory in three cases: it is itself an app or workspace; its path ends
 * with "packages" and its parent is an app or workspace; or it ends with
 * Constants.LocalPackagesDirectory and its grandparent is an app or workspace. Null or empty
 * values pass. A missing directory, or any other path, fails with the invalid-location message.
 */
using System.ComponentModel.DataAnnotations;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Contracts.Services;

namespace Lannera.VSPlugin.Core.Source.Validation {
    public sealed class PackageLocationValidator : ValidationAttribute {
        [Inject]
        private IFileManager _fileManager { get; set; }

        [Inject]
        private IExtService _extService { get; set; }

        public override bool IsValid(object value) {
            if (value == null) {
                return true;
            }

            var workingPath = value.ToString();

            if (string.IsNullOrEmpty(workingPath)) {
                return true;
            }

            ErrorMessage = Resources.Errors.InvalidPackageLocation;

            if (!_fileManager.DirectoryExists(workingPath)) {
                return false;
            }

            if (_extService.IsExtApp(workingPath) || _extService.IsExtWorkspace(workingPath)) {
                return true;
            }

            // EndsWith is a plain suffix test on the whole string, so a name such as "mypackages"
            // also takes this branch.
            if (workingPath.EndsWith("packages")) {
                var parentDir = _fileManager.GetParentDirectory(workingPath);
                return _extService.IsExtApp(parentDir) || _extService.IsExtWorkspace(parentDir);
            }

            if (workingPath.EndsWith(Constants.LocalPackagesDirectory)) {
                var parentDir = _fileManager.GetParentDirectory(workingPath);
                // Two parent steps are taken, so the directory two levels above the local packages
                // folder is the one tested.
                var appDir = _fileManager.GetParentDirectory(parentDir);
                return _extService.IsExtApp(appDir) || _extService.IsExtWorkspace(appDir);
            }

            return false;
        }
    }
}
