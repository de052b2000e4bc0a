namespace Lannera.VSPlugin.Core.Contracts.DTO
{
    #region

    using System.ComponentModel.DataAnnotations;
    using Source.Validation;

    #endregion

    public abstract class ExtInfoBase : ValidatableObject
    {
        #region Properties

        [Required]
        public string ProjectName { get; set; }

        public string SolutionLocation { get; set; }

        public string ProjectLocation { get; set; }

        [Required]
        public string CmdLocation { get; set; }

        public virtual string TargetLocation { get; set; }

        #endregion
    }
}
