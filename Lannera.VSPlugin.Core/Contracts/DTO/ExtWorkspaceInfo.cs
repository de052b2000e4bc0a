namespace Lannera.VSPlugin.Core.Contracts.DTO
{
    #region

    using System.ComponentModel.DataAnnotations;
    using Source.Validation;

    #endregion

    public class ExtWorkspaceInfo : ExtInfoBase
    {
        #region Properties

        public bool AddSdkToWorkspace { get; set; }

        [RequiredIf("AddSdkToWorkspace", true)]
        public string SdkLocation { get; set; }

        [Required]
        [WorkspaceLocationValidator]
        public override string TargetLocation { get; set; }

        #endregion
    }
}
