/*
 * Validation attribute for framework SDK version strings. It parses the value into an SdkVersion
 * and checks it against the Ext minimum or the Touch minimum, depending on the parsed framework.
 * When no Touch minimum is given, any Touch version is rejected as unsupported.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Lannera.VSPlugin.Core.Source.Domain;
using Lannera.VSPlugin.Core.Source.Utils;

namespace Lannera.VSPlugin.Core.Source.Validation
{
    public sealed class SdkMinVersionValidator : ValidationAttribute
    {
        private readonly SdkVersion _extMinVersion;
        /// <summary>
        /// This stays null when the constructor gets a null or empty Touch minimum, and IsValid
        /// reads that null as "Touch not supported".
        /// </summary>
        private readonly SdkVersion _touchMinVersion;

        public SdkMinVersionValidator(string extMinVersion, string touchMinVersion)
        {
            if (extMinVersion == null)
            {
                throw new ArgumentNullException("extMinVersion");
            }
            _extMinVersion = new SdkVersion { Framework = FrameworkType.Ext, Version = extMinVersion };

            if (!touchMinVersion.IsNullOrEmpty())
            {
                _touchMinVersion = new SdkVersion { Framework = FrameworkType.Touch, Version = touchMinVersion };
            }
        }

        public override bool IsValid(object value)
        {
            var str = value as string;
            if (str.IsNullOrEmpty())
            {
                return true;
            }
            var version = new SdkVersion(str);
            if (version.Version == "0.0.0.0")
            {
                return true;
            }
            if (version.Framework == FrameworkType.Ext && !version.IsHigherOrEqualTo(_extMinVersion))
            {
                ErrorMessage = string.Format(Resources.Errors.ExtVersionTooOld, _extMinVersion.Version);
                return false;
            }
            // This check has to come before the Touch comparison below, which would otherwise run
            // against a null minimum.
            if (version.Framework == FrameworkType.Touch && _touchMinVersion == null)
            {
                ErrorMessage = Resources.Errors.TouchNotSupported;
                return false;
            }
            if (version.Framework == FrameworkType.Touch && !version.IsHigherOrEqualTo(_touchMinVersion))
            {
                ErrorMessage = string.Format(Resources.Errors.TouchVersionTooOld, _touchMinVersion.Version);
                return false;
            }
            // A version whose framework is neither Ext nor Touch reaches this point and passes.
            return true;
        }
    }
}
