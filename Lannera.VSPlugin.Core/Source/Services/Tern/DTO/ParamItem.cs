/*
 * Holds one parameter entry: its name, its type and a Current flag.
 */
namespace Lannera.VSPlugin.Core.Source.Services.Tern.DTO {
    public class ParamItem {
        public string Name { get; set; }
        public string Type { get; set; }
        public bool Current { get; set; }
    }
}
