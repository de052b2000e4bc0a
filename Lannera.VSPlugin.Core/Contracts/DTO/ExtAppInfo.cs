/*
 * Holds an app's settings as plain properties, with data-annotation attributes marking which ones
 * validation checks.
 */
namespace Lannera.VSPlugin.Core.Contracts.DTO
{
    #region

    using System.ComponentModel.DataAnnotations;
    using Source.Validation;

    #endregion

    public class ExtAppInfo : ExtInfoBase
    {
        #region Properties

        [Required]
        public string SdkLocation { get; set; }

        public string WorkspaceLocation { get; set; }

        public double SdkMajorVersion { get; set; }

        public string Theme { get; set; }

        public string Toolkit { get; set; }

        /// <summary>
        /// This type overrides TargetLocation so that it is both required and checked by
        /// AppLocationValidator.
        /// </summary>
        [Required]
        [AppLocationValidator]
        public override string TargetLocation { get; set; }

        #endregion
    }
}
