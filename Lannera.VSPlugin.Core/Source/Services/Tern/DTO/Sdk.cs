/*
 * Holds path, framework and version strings for one SDK.
 */
namespace Lannera.VSPlugin.Core.Source.Services.Tern.DTO {
    public class Sdk {
        public string Path { get; set; }
        public string Framework { get; set; }
        public string Version { get; set; }
    }
}
