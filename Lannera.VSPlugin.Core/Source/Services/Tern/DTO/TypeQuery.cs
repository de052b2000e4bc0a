/*
 * Query payload whose Type defaults to "type" in the constructor. File, End, PreferFunction and
 * Depth keep their defaults until set.
 */
namespace Lannera.VSPlugin.Core.Source.Services.Tern.DTO {
    public class TypeQuery {

        public TypeQuery() {
            Type = "type";
        }

        public string Type { get; set; }
        public string File { get; set; }
        public int End { get; set; }
        public bool PreferFunction { get; set; }
        public int Depth { get; set; }
    }
}
