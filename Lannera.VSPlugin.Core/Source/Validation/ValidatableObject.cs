using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Lannera.VSPlugin.Core.Source.Validation
{
    public abstract class ValidatableObject
    {
        public void Validate()
        {
            ThrowIfInvalid(GetValidationResults());
        }

        public void Validate(string propertyName)
        {
            ThrowIfInvalid(GetValidationResults(propertyName));
        }

        public bool IsValid()
        {
            return GetValidationResults().Count == 0;
        }

        public List<ValidationResult> GetValidationResults()
        {
            var results = new List<ValidationResult>();
            Validator.TryValidateObject(this, new ValidationContext(this), results, true);
            return results;
        }

        public List<ValidationResult> GetValidationResults(string propertyName)
        {
            var results = new List<ValidationResult>();
            var value = GetType().GetProperty(propertyName).GetValue(this);
            Validator.TryValidateProperty(value, new ValidationContext(this) { MemberName = propertyName }, results);
            return results;
        }

        private static void ThrowIfInvalid(List<ValidationResult> results)
        {
            if (results.Count > 0)
            {
                throw new ValidationException(results.GetErrorMessage(), results);
            }
        }
    }
}
