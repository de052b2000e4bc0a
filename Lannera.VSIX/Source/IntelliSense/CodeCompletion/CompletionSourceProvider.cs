/*
 * Registers with the editor, through MEF export, a completion source provider for JavaScript and
 * SCSS buffers. Each request yields a new CompletionSource that holds this provider to reach the
 * imported service provider, unless the license check fails.
 */
using Microsoft.VisualStudio.Editor;
using Microsoft.VisualStudio.Language.Intellisense;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Utilities;
using System;
using System.ComponentModel.Composition;
using Microsoft.VisualStudio.Shell.Interop;
using Lannera.VSIX.Source.Utils;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Contracts.Services;

namespace Lannera.VSIX.Source.IntelliSense.CodeCompletion
{
    /// <summary>
    /// The content types limit which buffers the editor asks this provider about.
    /// </summary>
    [Export(typeof(ICompletionSourceProvider))]
    [ContentType("JavaScript")]
    [ContentType("SCSS")]
    [Name("tern")]
    class CompletionSourceProvider : ICompletionSourceProvider
    {
        #region Properties
        [Inject]
        private ILicenseService _licenseService
        {
            get;
            set;
        }
        /// <summary>
        /// Supplied by MEF import; CompletionSource uses it to get DTE and to look up text buffers.
        /// </summary>
        [Import(typeof(SVsServiceProvider))]
         internal IServiceProvider ServiceProvider { get; set; }
        #endregion
        [LogExceptions]
        public ICompletionSource TryCreateCompletionSource(ITextBuffer textBuffer)
        {
            // Returning null means no completions are offered for this buffer.
            if (!_licenseService.IsValid())
                return null;

            return new CompletionSource(this, textBuffer);
        }
    }
}
