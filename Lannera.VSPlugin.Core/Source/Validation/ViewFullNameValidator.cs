/*
 * Validation attribute that accepts null or empty values. Otherwise it accepts only .js paths
 * inside an app\view, modern\src\view or classic\src\view folder.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using Lannera.VSPlugin.Core.Source.Utils;

namespace Lannera.VSPlugin.Core.Source.Validation {
    public sealed class ViewFullNameValidator : ValidationAttribute {
        public override bool IsValid(object value) {
            if (value == null) {
                return true;
            }
            var stringValue = value.ToString();

            if (string.IsNullOrEmpty(stringValue)) {
                return true;
            }

            var filename = Path.GetFileNameWithoutExtension(stringValue);

            if (stringValue.Contains(@"\app\view\", StringComparison.InvariantCultureIgnoreCase) ||
                stringValue.Contains(@"\modern\src\view\", StringComparison.InvariantCultureIgnoreCase) ||
                stringValue.Contains(@"\classic\src\view\", StringComparison.InvariantCultureIgnoreCase)) {

                // The folder test passes InvariantCultureIgnoreCase, but these EndsWith checks are
                // case-sensitive, so Main.JS is rejected, and so is MainController.js because of
                // its suffix.
                if (stringValue.EndsWith(".js") && !filename.EndsWith("Controller") && !filename.EndsWith("Model") && !filename.EndsWith("Store")) {
                    return true;
                }
            }

            return false;
        }
    }
}
