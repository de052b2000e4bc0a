/*
 * Joins the error messages of a set of validation results into one string, one message per line.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text;

namespace Lannera.VSPlugin.Core.Source.Validation
{
    public static class ValidationResultExtensions
    {
        public static string GetErrorMessage(this IEnumerable<ValidationResult> results)
        {
            var sb = new StringBuilder();
            foreach (var result in results)
            {
                sb.AppendLine(result.ErrorMessage);
            }
            // The trim removes the final line break, so "a" and "b" give "a", a newline, then "b".
            // An empty sequence gives an empty string.
            return sb.ToString().Trim();
        }
    }
}
