namespace Lannera.VSPlugin.Core.Contracts.DTO
{
    #region

    using System.ComponentModel.DataAnnotations;
    using System.IO;
    using Source;
    using Source.Domain;
    using Source.Validation;

    #endregion

    public class ExtPackageInfo : ExtInfoBase
    {
        #region Properties

        [Required]
        public string Name { get; set; }

        public PackageType Type { get; set; }

        [PackageLocationValidator]
        public string SelectedLocation { get; set; }

        [PackagePathValidator]
        public string PackagePath
        {
            get
            {
                return TargetLocation == null || Name == null
                    ? null
                    : Path.Combine(TargetLocation, Constants.LocalPackagesDirectory, Name);
            }
        }

        #endregion
    }
}
