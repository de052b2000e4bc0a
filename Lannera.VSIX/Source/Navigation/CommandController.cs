/*
 * A MEF-exported listener that Visual Studio calls whenever a document text view opens for extjs
 * or JavaScript content. For each such view it turns the legacy view adapter into a WPF view. It
 * then attaches one go-to-definition handler and one go-to-documentation handler, both given the
 * DTE automation object.
 */
using System.ComponentModel.Composition;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Editor;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Operations;
using Microsoft.VisualStudio.Text.Projection;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Utilities;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Source.Aspects;

using IVsTextView = Microsoft.VisualStudio.TextManager.Interop.IVsTextView;
using IOleServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace Lannera.VSIX.Source.Navigation
{ 
    [Export(typeof(Microsoft.VisualStudio.Editor.IVsTextViewCreationListener))]
    [ContentType("extjs")]
    [ContentType("JavaScript")]
    [TextViewRole(PredefinedTextViewRoles.Document)]
    public class CommandController : Microsoft.VisualStudio.Editor.IVsTextViewCreationListener
    {
        [Import]
        public IVsEditorAdaptersFactoryService EditorAdaptersFactoryService { get; set; }

        [Import(typeof(ITextStructureNavigatorSelectorService))]
        public ITextStructureNavigatorSelectorService Navigator { get; set; }

        [Import]
        public ITextDocumentFactoryService TextDocumentFactoryService { get; set; }

        /// <summary>
        /// The global Visual Studio service provider, used here to fetch the DTE object.
        /// </summary>
        [Import(typeof(SVsServiceProvider))]
        public System.IServiceProvider ServiceProvider { get; set; }

        [CheckLicense]
        public void VsTextViewCreated(IVsTextView textViewAdapter)
        {
            // The service is registered under the DTE type, but the returned object is cast to
            // DTE2 for its extended API.
            var dte = (DTE2)ServiceProvider.GetService(typeof(DTE));
            var textView = EditorAdaptersFactoryService.GetWpfTextView(textViewAdapter);

            // GetOrCreateSingletonProperty keys the value by its type, so each view gets at most
            // one ExtGoToDefinition even if this runs again for the same view.
            textView.Properties.GetOrCreateSingletonProperty(() => new ExtGoToDefinition(dte, textViewAdapter, textView));

            textView.Properties.GetOrCreateSingletonProperty(() => new ExtGoToDocumentation(dte, textViewAdapter, textView));
        }        
    }
}
