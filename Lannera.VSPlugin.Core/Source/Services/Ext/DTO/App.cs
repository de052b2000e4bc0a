/*
 * Data holder for one application: its name, path, toolkit and the Sdk it uses.
 */
namespace Lannera.VSPlugin.Core.Source.Services.Ext.DTO
{
    public class App
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public string Toolkit { get; set; }

        public Sdk Sdk { get; set; }
    }
}
