using System;
using System.ComponentModel.DataAnnotations;
using Lannera.VSPlugin.Core.Source.Domain;
using Lannera.VSPlugin.Core.Source.Utils;

namespace Lannera.VSPlugin.Core.Source.Validation
{
    public sealed class CmdMinVersionValidator : ValidationAttribute
    {
        private readonly CmdVersion _minVersion;

        public CmdMinVersionValidator(string minVersion)
        {
            if (minVersion == null)
            {
                throw new ArgumentNullException("minVersion");
            }
            // The minimum is built with an object initializer, while the value being checked goes
            // through the string constructor.
            _minVersion = new CmdVersion { Version = minVersion };
        }

        public override bool IsValid(object value)
        {
            // Values that are not strings become null through "as" and pass as empty.
            var str = value as string;
            if (str.IsNullOrEmpty())
            {
                return true;
            }
            var version = new CmdVersion(str);
            if (version.Version == "0.0.0.0")
            {
                return true;
            }
            // When validation fails, the message includes the minimum version, so a minimum of
            // "6.0" reports "6.0".
            if (!version.IsHigherOrEqualTo(_minVersion))
            {
                ErrorMessage = string.Format(Resources.Errors.CmdVersionTooOld, _minVersion.Version);
                return false;
            }
            return true;
        }
    }
}
