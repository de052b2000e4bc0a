using System;
using EnvDTE80;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.TextManager.Interop;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Source.Aspects;

namespace Lannera.VSIX.Source.Navigation
{
    /// <summary>
    /// Help (F1) on JavaScript: navigates to the documentation page Tern gives for the element.
    /// </summary>
    class ExtGoToDocumentation : CommandTargetBase<VSConstants.VSStd97CmdID>
    {
        private readonly DTE2 _dte;

        [Inject]
        private IParserClient _parserClient { get; set; }

        public ExtGoToDocumentation(DTE2 dte, IVsTextView adapter, IWpfTextView textView)
            : base(adapter, textView, VSConstants.VSStd97CmdID.F1Help)
        {
            _dte = dte;
        }

        protected override bool Execute(VSConstants.VSStd97CmdID commandId, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            var fileName = _dte.ActiveDocument.FullName;
            _parserClient.UpdateFile(fileName, TextView.TextBuffer.CurrentSnapshot.GetText());

            var documentation = _parserClient.GetDocumentation(fileName, TextView.Caret.Position.BufferPosition.Position);
            if (documentation == null || string.IsNullOrEmpty(documentation.Url))
            {
                return false;
            }

            _dte.ItemOperations.Navigate(documentation.Url);
            return true;
        }
    }
}
