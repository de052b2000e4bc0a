using System;
using System.ComponentModel.DataAnnotations;
using Lannera.VSPlugin.Core.Source.Utils;

namespace Lannera.VSPlugin.Core.Source.Validation
{
    public sealed class ViewPackageNamespaceValidator : ValidationAttribute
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
            // Set before the check so a failed match reports this message.
            ErrorMessage = Resources.Errors.InvalidViewPackageLocation;

            // make sure the location contains "app\view" (or "modern|classic\src\view"), otherwise this package can never be a full view package
            return val.Contains(@"\app\view\", StringComparison.InvariantCultureIgnoreCase)
                || val.Contains(@"\modern\src\view\", StringComparison.InvariantCultureIgnoreCase)
                || val.Contains(@"\classic\src\view\", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
