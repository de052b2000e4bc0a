/*
 * Property validation attribute that makes its property required only while another property of
 * the same object equals a given value. It reads that other property by reflection through the
 * ValidationContext.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Reflection;

namespace Lannera.VSPlugin.Core.Source.Validation
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RequiredIfAttribute : ValidationAttribute
    {
        private readonly string _otherProperty;
        private readonly object _otherPropertyValue;

        /// <summary>
        /// Example: with otherProperty "UseSdk" and otherPropertyValue true, the attributed
        /// property is checked only while UseSdk is true.
        /// </summary>
        public RequiredIfAttribute(string otherProperty, object otherPropertyValue)
            : base("The {0} field is required.")
        {
            _otherProperty = otherProperty;
            _otherPropertyValue = otherPropertyValue;
        }

        /// <summary>
        /// Returning true tells the framework that this attribute needs a context. The override
        /// below does all the work and throws if the context is null.
        /// </summary>
        public override bool RequiresValidationContext
        {
            get { return true; }
        }

        public override string FormatErrorMessage(string name)
        {
            // ErrorMessageString resolves to the base message unless it is overridden, so "{0}"
            // becomes the display name, as in "The Path field is required.".
            return string.Format(CultureInfo.CurrentCulture, ErrorMessageString, name);
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (validationContext == null)
            {
                throw new ArgumentNullException("validationContext");
            }
            // The property is looked up by name on the runtime type. A missing name returns a
            // failure result instead of throwing.
            PropertyInfo otherPropertyInfo = validationContext.ObjectType.GetProperty(_otherProperty);
            if (otherPropertyInfo == null)
            {
                return new ValidationResult(string.Format(CultureInfo.CurrentCulture, "Could not find a property named '{0}'.", _otherProperty));
            }
            object otherValue = otherPropertyInfo.GetValue(validationContext.ObjectInstance);
            // The static Equals compares boxed values by value and treats two nulls as equal, so a
            // null trigger value matches a null property.
            if (!Equals(otherValue, _otherPropertyValue))
            {
                return ValidationResult.Success;
            }
            if (value == null)
            {
                return new ValidationResult(FormatErrorMessage(validationContext.DisplayName));
            }
            var str = value as string;
            // Null, empty and whitespace-only strings fail. Any other non-null value, such as 0 or
            // false, passes.
            if (str != null && string.IsNullOrWhiteSpace(str))
            {
                return new ValidationResult(FormatErrorMessage(validationContext.DisplayName));
            }

            return ValidationResult.Success;
        }
    }
}
