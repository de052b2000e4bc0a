/*
 * Fills a TypeDto from reflected type data: its names, plus a member list of public properties
 * followed by public fields, each with its type's short name.
 */
using System.Linq;
using System.Reflection;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Source.Infrastructure.Mapping;

namespace Lannera.VSIX.Source.Adapters
{
    public class TypeDtoMapper : MapperBase<TypeInfo, TypeDto>
    {
        public override void MapTo(TypeInfo input, TypeDto output)
        {
            output.Name = input.Name;
            output.Namespace = input.Namespace;
            output.AssemblyQualifiedName = input.AssemblyQualifiedName;
            // Type uses Name, not the full name, so a List<int> property is listed as "List`1".
            output.PublicMembers = input.GetProperties()
                .Select(p => new MemberDto { Name = p.Name, Type = p.PropertyType.Name })
                .Concat(input.GetFields().Select(x => new MemberDto() { Name = x.Name, Type = x.FieldType.Name }))
                .ToList();
        }
    }
}
