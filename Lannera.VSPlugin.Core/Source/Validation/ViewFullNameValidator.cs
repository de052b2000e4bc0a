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
            var stingValue = value.ToString();

            if (string.IsNullOrEmpty(stingValue)) {
                return true;
            }

            var filename = Path.GetFileNameWithoutExtension(stingValue);

            if (stingValue.Contains(@"\app\view\", StringComparison.InvariantCultureIgnoreCase) ||
                stingValue.Contains(@"\modern\src\view\", StringComparison.InvariantCultureIgnoreCase) ||
                stingValue.Contains(@"\classic\src\view\", StringComparison.InvariantCultureIgnoreCase)) {

                if (stingValue.EndsWith(".js") && !filename.EndsWith("Controller") && !filename.EndsWith("Model") && !filename.EndsWith("Store")) {
                    return true;
                }
            }

            return false;
        }
    }
}
