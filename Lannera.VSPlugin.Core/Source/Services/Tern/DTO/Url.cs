/*
 * Holds class, member name, type, static flag and toolkit, plus a nested Sdk.
 */
namespace Lannera.VSPlugin.Core.Source.Services.Tern.DTO {
    public class Url {
        public string ClassName { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public bool IsStatic { get; set; }
        public string Toolkit { get; set; }
        public Sdk Sdk { get; set; }
    }
}
