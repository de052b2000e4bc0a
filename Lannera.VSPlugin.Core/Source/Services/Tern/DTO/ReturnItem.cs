/*
 * Holds a single type string describing a return value.
 */
namespace Lannera.VSPlugin.Core.Source.Services.Tern.DTO {
    
    public class ReturnItem {
        public string Type { get; set; }
    }
}
