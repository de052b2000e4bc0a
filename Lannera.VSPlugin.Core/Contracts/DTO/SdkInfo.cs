namespace Lannera.VSPlugin.Core.Contracts.DTO
{
    #region

    using Source.Validation;

    #endregion

    public class SdkInfo
    {
        #region Properties

        public string Path { get; set; }

        public string Name { get; set; }

        public string Version { get; set; }

        public string CompatVersion { get; set; }

        public double MajorVersion
        {
            get
            {
                double major;
                return double.TryParse(Version?.Split('.')[0], out major) ? major : 0;
            }
        }

        #endregion

        public bool IsValid()
        {
            return new SdkLocationValidator().IsValid(Path);
        }
    }
}
