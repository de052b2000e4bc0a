/*
 * Exports a JavaScript signature help source provider, ordered before the default one.
 */
using System;
using System.ComponentModel.Composition;
using Microsoft.VisualStudio.Language.Intellisense;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Utilities;

namespace Lannera.VSIX.Source.IntelliSense.SignatureHelp
{
	[Export(typeof(ISignatureHelpSourceProvider))]
	[ContentType("JavaScript")]
	[Name("SignatureHelpSource")]
	[Order(Before = "Default")]
	internal class SignatureHelpSourceProvider : ISignatureHelpSourceProvider
	{
		public ISignatureHelpSource TryCreateSignatureHelpSource(ITextBuffer textBuffer)
		{
			// Each call returns a new source bound to the given buffer; the provider keeps no
			// per-buffer state.
			return new SignatureHelpSource(this, textBuffer);
		}

		[Import(typeof(SVsServiceProvider))]
		internal IServiceProvider ServiceProvider { get; set; }
	}
}
