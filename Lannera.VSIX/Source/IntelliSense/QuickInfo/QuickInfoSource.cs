/*
 * Supplies hover tooltips for JavaScript buffers. When a quick-info session starts, it finds the
 * word under the pointer, sends the buffer's full current text to the parser client under the
 * document's file path, and then asks the client for the type at the hover position. The reply
 * becomes one string: either the type followed by its doc text, or a fn(...) signature. That
 * string is added to the session content and tied to the hovered word's span. The update comes
 * before the query so the parser answers against the text being hovered.
 */
using Microsoft.VisualStudio.Language.Intellisense;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Operations;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Source.Aspects;
using Lannera.VSPlugin.Core.Source.Services.Tern.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lannera.VSIX.Source.IntelliSense.QuickInfo
{
    internal class QuickInfoSource : IQuickInfoSource
    {
        /// <summary>
        /// Owning provider, used here only to reach the navigator service for this buffer.
        /// </summary>
        private readonly QuickInfoSourceProvider _provider;
        private readonly ITextBuffer _subjectBuffer;
        private bool _isDisposed;

        public QuickInfoSource(QuickInfoSourceProvider provider, ITextBuffer subjectBuffer)
        {
            _provider = provider;
            _subjectBuffer = subjectBuffer;
        }

        [Inject]
        private IParserClient _parserClient { get; set; }

        private ITextStructureNavigator Navigator
        {
            get { return _provider.NavigatorService.GetTextStructureNavigator(_subjectBuffer); }
        }

        private string CurrentFileName
        {
            get
            {
                // the document of the hovered buffer, which need not be the active one
                return _subjectBuffer.Properties.GetProperty<ITextDocument>(typeof(ITextDocument)).FilePath;
            }
        }

        public void AugmentQuickInfoSession(IQuickInfoSession session, IList<object> qiContent, out ITrackingSpan applicableToSpan)
        {
            applicableToSpan = null;

            // This is null when the session's trigger cannot be mapped into this buffer's current
            // snapshot, and then no tooltip is offered.
            SnapshotPoint? triggerPoint = session.GetTriggerPoint(_subjectBuffer.CurrentSnapshot);

            if (!triggerPoint.HasValue)
                return;

            ITextSnapshot currentSnapshot = triggerPoint.Value.Snapshot;
            TextExtent extent = Navigator.GetExtentOfWord(triggerPoint.Value);

            // Hovering over whitespace gives no word, so the parser is never contacted in that
            // case.
            if (string.IsNullOrWhiteSpace(extent.Span.GetText()))
                return;

            _parserClient.UpdateFile(CurrentFileName,
                           _subjectBuffer.CurrentSnapshot.GetText());

            var type = GetType(triggerPoint.Value.Position);
            if (type == null)
                return;

            // The span is set only once a type was found, so a session with no result leaves it
            // null. EdgeInclusive lets the span grow when text is typed at its ends.
            applicableToSpan = currentSnapshot.CreateTrackingSpan(extent.Span, SpanTrackingMode.EdgeInclusive);
            qiContent.Add(type);
        }
        public void Dispose()
        {
            // Calls after the first do nothing.
            if (!_isDisposed)
            {
                GC.SuppressFinalize(this);
                _isDisposed = true;
            }
        }

        /// <summary>
        /// Example: Type "number" with Doc "Count" gives "number", a newline, then "Count". With
        /// Doc null, both trailing format arguments are null, so the result is just "number". A
        /// "function()" result with params a:number and b:string and a return of type string gives
        /// "fn(a: number, b: string) -&gt; string".
        /// </summary>
        private string GetType(int position)
        {
            var type = _parserClient.GetType(CurrentFileName, position, false);
            if (type == null)
                return null;
            if (type.Type != "function()")
                return string.Format("{0}{1}{2}",
                                     type.Type,
                                     type.Doc != null ? Environment.NewLine : null,
                                     type.Doc);
            var sb = new StringBuilder("fn(");
            foreach (ParamItem item in type.Params)
            {
                sb.AppendFormat("{0}: {1}", item.Name, item.Type);
                // The separator goes only between items, never after the last one.
                if (item != type.Params.Last())
                    sb.Append(", ");
            }
            sb.Append(")");
            if (type.Return != null)
                sb.AppendFormat(" -> {0}", type.Return.Type);
            return sb.ToString();
        }
    }
}
