/*
 * Supplies editor completion entries from a parser client. When a completion session opens,
 * AugmentCompletionSession sends the active document's full current text to the client and works
 * out the partial word before the trigger point. It then asks the client for completions at the
 * caret offset and turns each returned item into a Completion under a single tab.
 * CompletionSourceProvider creates one instance per text buffer and supplies the service provider
 * used to find the active document.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Language.Intellisense;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Editor;
using Lannera.VSPlugin.Core.Source.Services.Tern.DTO;
using System.Windows.Media.Imaging;
using Lannera.VSIX.Source.Utils;
using Lannera.VSPlugin.Core.Resources;
using Lannera.VSPlugin.Core.Source.Aspects;
using Microsoft.VisualStudio.Shell.Interop;
using Lannera.VSPlugin.Core.Contracts.Services;

namespace Lannera.VSIX.Source.IntelliSense.CodeCompletion
{
    class CompletionSource : ICompletionSource
    {
         #region Properties
        /// <summary>
        /// Filled by injection, not by the constructor, so it must be set before a session is
        /// augmented.
        /// </summary>
        [Inject]
        private IParserClient _parserClient
        {
            get;
            set;
        }
        #endregion

        #region Private variables
        /// <summary>
        /// Icon shown only beside items whose Lannera flag is set; other items get no icon.
        /// </summary>
        private readonly BitmapImage _lanneraIcon = new BitmapImage(new Uri(@"pack://application:,,,/SeltaVio;component/Resources/SeltaVio_small.png"));
        private readonly CompletionSourceProvider _sourceProvider;
        private readonly ITextBuffer _textBuffer;
        private bool _isDisposed;
        #endregion
        [LogExceptions]
        public CompletionSource(CompletionSourceProvider sourceProvider, ITextBuffer textBuffer)
        {
            _sourceProvider = sourceProvider;
            _textBuffer = textBuffer;
        }

        [LogExceptions]
        public void AugmentCompletionSession(ICompletionSession session, IList<CompletionSet> completionSets)
        {
            // The document sent to the parser is the IDE's active document, located through DTE,
            // rather than the buffer this source was created for.
            var dte = (EnvDTE80.DTE2)_sourceProvider.ServiceProvider.GetService(typeof(EnvDTE.DTE));
            var activeDocumentPath = dte.ActiveDocument.FullName;
            var activeTextBuffer = VsixUtils.GetBufferAt(_sourceProvider.ServiceProvider, activeDocumentPath);
            // Runs before the span check, so the parser receives the latest text even when the
            // session is then dismissed.
            _parserClient.UpdateFile(activeDocumentPath, activeTextBuffer.CurrentSnapshot.GetText());


            var applicableTo = FindApplicableSpan(session);

            if (applicableTo != null)
            {
                // Absolute character offset of the caret in the view's buffer, which is the
                // position the parser is asked to complete at.
                var position = session.TextView.Caret.Position.BufferPosition.Position;
                var ternCompletions = this._parserClient.GetCompletions(activeDocumentPath, position);


                var completions = BuildCompletionsFromResponse(ternCompletions);

                // Clearing first leaves this single tab as the session's only completion set.
                completionSets.Clear();
                completionSets.Add(new CompletionSet(
                    Texts.LanneraExtJS,    //the non-localized title of the tab
                    Texts.LanneraExtJS,    //the display title of the tab
                    applicableTo,
                    completions,
                    null));

            }
        }
        [LogExceptions]
        private List<Completion> BuildCompletionsFromResponse(IEnumerable<CompletionItem> ternCompletions)
        {
            var completions = new List<Completion>();

            foreach (var completionItem in ternCompletions)
            {
                // Starts as null so an item with neither a type nor a description gets no
                // description. Appending to null yields just the appended text, so a type of
                // "fn()" and a description of "Returns x" give "[fn()]", a newline, then "Returns
                // x".
                string descriptionDetail = null;
                if (!string.IsNullOrEmpty(completionItem.Type))
                    descriptionDetail += $"[{completionItem.Type}]";
                if (!string.IsNullOrEmpty(completionItem.Description))
                    descriptionDetail += $"{Environment.NewLine}{completionItem.Description}";

                // Falls back to the display name when the parser supplies no separate insertion
                // text.
                var insertionText = completionItem.InsertionText ?? completionItem.Name;

                completions.Add(new Completion(completionItem.Name, insertionText, descriptionDetail, completionItem.Lannera ? _lanneraIcon : null, null));
            }

            return completions;
        }
        [LogExceptions]
        private ITrackingSpan FindApplicableSpan(ICompletionSession session)
        {
            var currentSnapshot = _textBuffer.CurrentSnapshot;
            var triggerPoint = session.GetTriggerPoint(currentSnapshot);
            if (triggerPoint == null)
            {
                session.Dismiss();
                return null;
            }

            // Walks back from the trigger point within its line, stopping at whitespace,
            // punctuation or the line start. For "foo.ba" with the trigger after "ba", the walk
            // stops at '.', so the span covers "ba", which completion will replace.
            var line = triggerPoint.Value.GetContainingLine();
            var start = triggerPoint.Value;
            while (start > line.Start && !char.IsWhiteSpace((start - 1).GetChar()) && !char.IsPunctuation((start - 1).GetChar()))
            {
                start = start - 1;
            }

            // Edge-inclusive tracking lets the span grow as the user keeps typing at either end.
            return currentSnapshot.CreateTrackingSpan(new SnapshotSpan(start, triggerPoint.Value),
                SpanTrackingMode.EdgeInclusive);
        }
        [LogExceptions]
        public void Dispose()
        {
            // The flag makes repeated calls do nothing after the first.
            if (!_isDisposed)
            {
                {
                    System.GC.SuppressFinalize(this);
                }
                _isDisposed = true;
            }
        }
    }
}
