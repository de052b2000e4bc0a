using System;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.TextManager.Interop;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Source.Aspects;

namespace Lannera.VSIX.Source.Navigation
{
    /// <summary>
    /// Go To Definition (F12) on JavaScript: opens the file where Tern finds the definition and selects it.
    /// </summary>
    class ExtGoToDefinition : CommandTargetBase<VSConstants.VSStd97CmdID>
    {
        private readonly DTE2 _dte;

        [Inject]
        private IParserClient _parserClient { get; set; }

        public ExtGoToDefinition(DTE2 dte, IVsTextView adapter, IWpfTextView textView)
            : base(adapter, textView, VSConstants.VSStd97CmdID.GotoDefn)
        {
            _dte = dte;
        }

        protected override bool Execute(VSConstants.VSStd97CmdID commandId, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            var fileName = _dte.ActiveDocument.FullName;
            _parserClient.UpdateFile(fileName, TextView.TextBuffer.CurrentSnapshot.GetText());

            var definition = _parserClient.GetDefinition(fileName, TextView.Caret.Position.BufferPosition.Position);
            if (definition == null || definition.File == null || definition.Start == null)
            {
                return false;
            }

            _dte.ItemOperations.OpenFile(definition.File, EnvDTE.Constants.vsViewKindCode);
            var selection = (TextSelection)_dte.ActiveDocument.Selection;
            selection.MoveToLineAndOffset(definition.Start.Line + 1, definition.Start.Ch + 1);
            if (definition.End != null)
            {
                selection.MoveToLineAndOffset(definition.End.Line + 1, definition.End.Ch + 1, true);
            }
            return true;
        }
    }
}
