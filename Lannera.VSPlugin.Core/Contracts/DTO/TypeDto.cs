namespace Lannera.VSPlugin.Core.Contracts.DTO
{
    #region

    using System;
    using System.Collections.Generic;

    #endregion

    [Serializable]
    public class TypeDto
    {
        public string Name { get; set; }

        public string Namespace { get; set; }

        public string AssemblyQualifiedName { get; set; }

        public List<MemberDto> PublicMembers { get; set; }
    }

    [Serializable]
    public class MemberDto
    {
        public string Name { get; set; }

        public string Type { get; set; }
    }
}
