/*
 * Attaches one SignatureHelpCommandHandler to each editable JavaScript view that Visual Studio
 * creates. It converts the view adapter to a WPF text view and passes the imported broker and
 * service provider to the handler.
 */
using System;
using System.ComponentModel.Composition;
using Microsoft.VisualStudio.Editor;
using Microsoft.VisualStudio.Language.Intellisense;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Operations;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Utilities;

namespace Lannera.VSIX.Source.IntelliSense.SignatureHelp
{
	[Export(typeof(IVsTextViewCreationListener))]
	[ContentType("JavaScript")]
	[TextViewRole(PredefinedTextViewRoles.Editable)]
	[Name("SignatureHelpController")]
	internal class SignatureHelpCommandProvider : IVsTextViewCreationListener
	{
		[Import] internal IVsEditorAdaptersFactoryService AdapterService = null;
		[Import] internal ISignatureHelpBroker SignatureHelpBroker = null;

		public void VsTextViewCreated(IVsTextView textViewAdapter)
		{
			IWpfTextView textView = AdapterService.GetWpfTextView(textViewAdapter);
			// An adapter with no WPF view gets no handler.
			if (textView == null)
				return;

			// The handler is stored as a singleton in the view's property bag, so a repeated call
			// for the same view reuses it rather than adding a second one.
			textView.Properties.GetOrCreateSingletonProperty(() => new SignatureHelpCommandHandler(textViewAdapter, textView, SignatureHelpBroker, ServiceProvider));
		}

		[Import]
		internal ITextStructureNavigatorSelectorService NavigatorService { get; set; }

		[Import(typeof (SVsServiceProvider))]
		internal IServiceProvider ServiceProvider{ get; set; }
	}
}
