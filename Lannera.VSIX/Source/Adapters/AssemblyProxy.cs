using System;
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// Lists the classes declared in the assembly; runs in the AppDomain the proxy was created in.
        /// </summary>
        public List<TypeDto> GetDeclaredTypes()
        {
            return Assembly.LoadFrom(_assemblyPath).DefinedTypes
                .Where(t => t.IsClass)
                .Select(_typeDtoMapper.Map)
                .ToList();
        }
    }
}
