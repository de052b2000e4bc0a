/*
 * Holds response type, name, doc, expression name and origin strings, plus the nested Url, Return
 * and Params, which stay null unless filled.
 */
namespace Lannera.VSPlugin.Core.Source.Services.Tern.DTO {
    public class TypeResponse {
        public string Type { get; set; }
        public string Name { get; set; }
        public string Doc { get; set; }
        public string ExprName { get; set; }
        public Url Url { get; set; }
        public string Origin { get; set; }
        public ReturnItem Return { get; set; }
        public ParamItem[] Params { get; set; }
    }

}
