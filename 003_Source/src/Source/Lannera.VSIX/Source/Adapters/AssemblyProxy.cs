using System;
using System.Reflection;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;

namespace Lannera.VSIX.Source.Adapters
{
    public class AssemblyProxy : MarshalByRefObject
    {
        private readonly IMapper<TypeInfo, TypeDto> _typeDtoMapper;
        private readonly string _assemblyPath;

        public AssemblyProxy(string assemblyPath)
        {
            _assemblyPath = assemblyPath;
            _typeDtoMapper = new TypeDtoMapper();
        }
    }
}
