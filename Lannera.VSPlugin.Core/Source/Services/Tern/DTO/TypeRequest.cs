/*
 * Wraps a TypeQuery under Query, which stays null until assigned.
 */
namespace Lannera.VSPlugin.Core.Source.Services.Tern.DTO {
    public class TypeRequest {
        public TypeQuery Query { get; set; }
    }
}
