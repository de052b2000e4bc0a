using System.ComponentModel.Composition;
using Microsoft.VisualStudio.Utilities;

namespace Lannera.VSIX.Source.IntelliSense
{
    /// <summary>
    /// The "extjs" content type the editor extensions are registered for.
    /// </summary>
    internal static class ExtJsContentType
    {
        [Export]
        [Name("extjs")]
        [BaseDefinition("code")]
        internal static ContentTypeDefinition ExtJsContentTypeDefinition;
    }
}
