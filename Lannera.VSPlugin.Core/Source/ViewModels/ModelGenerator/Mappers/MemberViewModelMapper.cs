/*
 * Fills a MemberViewModel from a MemberDto. It copies the name and type, adds a camel-cased name
 * and a script-side type label, and marks the member selected, so every mapped member starts
 * checked.
 */
using System;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Source.Infrastructure.Mapping;
using Lannera.VSPlugin.Core.Source.Utils;

namespace Lannera.VSPlugin.Core.Source.ViewModels.ModelGenerator.Mappers
{
    public class MemberViewModelMapper : MapperBase<MemberDto, MemberViewModel>
    {
        public override void MapTo(MemberDto input, MemberViewModel output)
        {
            output.Name = input.Name;
            output.NameJs = input.Name.ToCamelcase();

            output.Type = input.Type;
            output.TypeJs = TranslateType(input.Type);

            output.Selected = true;
        }

        /// <summary>
        /// Matches .NET short type names exactly and case-sensitively. "Int32" gives "int", but
        /// "int", "System.Int32" or "Guid" fall through to "auto", as does any type not listed.
        /// </summary>
        private static string TranslateType(string type)
        {
            switch (type)
            {
                case "Boolean":
                    return "boolean";
                case "Byte":
                case "SByte":
                case "Int16":
                case "UInt16":
                case "Int32":
                case "UInt32":
                case "Int64":
                case "UInt64":
                    return "int";
                case "Char":
                case "String":
                    return "string";
                case "Decimal":
                case "Single":
                case "Double":
                    return "float";
                case "DateTime":
                    return "date";
                default:
                    return "auto";
            }
        }
    }
}
