/*
 * Fills a TypeViewModel from a TypeDto. The display name is the namespace, a dot and the name, so
 * "Shop" and "Order" give "Shop.Order". The assembly-qualified name is copied unchanged.
 */
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Source.Infrastructure.Mapping;
using Lannera.VSPlugin.Core.Source.Utils;

namespace Lannera.VSPlugin.Core.Source.ViewModels.ModelGenerator.Mappers
{
    public class TypeViewModelMapper : MapperBase<TypeDto, TypeViewModel>
    {
        public override void MapTo(TypeDto input, TypeViewModel output)
        {
            output.Name = $"{input.Namespace}.{input.Name}";
            output.AssemblyQualifiedName = input.AssemblyQualifiedName;
        }
    }
}
