using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using Lannera.VSPlugin.Core.Source.Infrastructure;

namespace Lannera.VSPlugin.Core.Source.Validation
{
    public sealed class ViewPackageNameValidator : ValidationAttribute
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
            // Set before the match so a failed match reports this message.
            ErrorMessage = Resources.Errors.InvalidViewPackageName;

            // make sure we can use the name as a namespace (no spaces, starts and ends with a word character, min 2 characters)
            return Regex.IsMatch(val, @"^\w[\w\.]*\w$");
        }
    }
}
