// Stand-in for Visual Studio (the host program): the editor over the documents of the solution — text
// buffers and snapshots of a document's text, the word navigator, the caret, the command chain of a text
// view that types characters into the document, and the IntelliSense sessions and signature help broker
// that call the plug-in's sources.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Language.Intellisense;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Operations;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Utilities;
using System.Runtime.InteropServices;

namespace VisualStudioHost
{
    public class HostEditor
    {
        private readonly Host _host;
        private readonly Dictionary<string, ITextBuffer> _buffers = new Dictionary<string, ITextBuffer>(StringComparer.OrdinalIgnoreCase);

        public HostEditor(Host host)
        {
            _host = host;
            NavigatorService = new StandIn<ITextStructureNavigatorSelectorService>()
                .On("GetTextStructureNavigator", args => Navigator)
                .Object;
        }

        /// <summary>The caret's position in the active document.</summary>
        public int Caret { get; set; }

        public ITextStructureNavigatorSelectorService NavigatorService { get; }

        /// <summary>The signature help sources the broker asks, as Visual Studio finds them by their exports.</summary>
        public List<ISignatureHelpSourceProvider> SignatureHelpSources { get; } = new List<ISignatureHelpSourceProvider>();

        public ISignatureHelpBroker SignatureHelpBroker => new StandIn<ISignatureHelpBroker>()
            .On("TriggerSignatureHelp", args => SignatureHelpSession(((ITextView)args[0]).TextBuffer))
            .Object;

        public ITextBuffer Buffer(string path)
        {
            if (!_buffers.TryGetValue(path, out var buffer))
            {
                var stand = new StandIn<ITextBuffer>();
                buffer = _buffers[path] = stand.Object;
                var properties = new PropertyCollection();
                properties.AddProperty(typeof(ITextDocument), new StandIn<ITextDocument>().Returns("get_FilePath", () => path).Object);
                stand.Returns("get_CurrentSnapshot", () => Snapshot(buffer, _host.Items.TextOf(path)))
                    .Returns("get_Properties", () => properties);
            }
            return buffer;
        }

        /// <summary>The text view of a document; the characters typed in it go through the command filters added to its adapter.</summary>
        public ITextView TextView(string path)
        {
            return new StandIn<ITextView>()
                .Returns("get_TextBuffer", () => Buffer(path))
                .Returns("get_Properties", () => new PropertyCollection())
                .Object;
        }

        public IVsTextView TextViewAdapter(string path, List<IOleCommandTarget> filters)
        {
            return new StandIn<IVsTextView>()
                .On("AddCommandFilter", args =>
                {
                    args[1] = filters.Count > 0 ? filters[filters.Count - 1] : Typing(path);
                    filters.Add((IOleCommandTarget)args[0]);
                    return VSConstants.S_OK;
                })
                .Object;
        }

        /// <summary>Types a character into the active document through a command filter.</summary>
        public int Type(IOleCommandTarget filter, char character)
        {
            var variant = Marshal.AllocHGlobal(32);
            try
            {
                Marshal.GetNativeVariantForObject((ushort)character, variant);
                var group = VSConstants.VSStd2K;
                return filter.Exec(ref group, (uint)VSConstants.VSStd2KCmdID.TYPECHAR, 0, variant, IntPtr.Zero);
            }
            finally
            {
                Marshal.FreeHGlobal(variant);
            }
        }

        public IQuickInfoSession QuickInfoSession(ITextBuffer buffer)
        {
            return new StandIn<IQuickInfoSession>()
                .On("GetTriggerPoint", args => args[0] is ITextSnapshot snapshot ? (object)new SnapshotPoint(snapshot, Caret) : TrackingPoint(Caret))
                .Object;
        }

        private ISignatureHelpSession SignatureHelpSession(ITextBuffer buffer)
        {
            var signatures = new ObservableCollection<ISignature>();
            var session = new StandIn<ISignatureHelpSession>()
                .On("GetTriggerPoint", args => TrackingPoint(Caret))
                .Returns("get_Signatures", () => new ReadOnlyObservableCollection<ISignature>(signatures))
                .On("Dismiss", args => { _host.Log.WriteLine("[signature help] dismissed"); return null; })
                .Object;
            foreach (var provider in SignatureHelpSources)
            {
                var list = new List<ISignature>();
                provider.TryCreateSignatureHelpSource(buffer)?.AugmentSignatureHelpSession(session, list);
                list.ForEach(signature => { signatures.Add(signature); _host.Log.WriteLine("[signature help] " + signature.Content); });
            }
            return session;
        }

        private IOleCommandTarget Typing(string path)
        {
            return new StandIn<IOleCommandTarget>()
                .On("Exec", args =>
                {
                    var character = (char)(ushort)Marshal.GetObjectForNativeVariant((IntPtr)args[3]);
                    _host.Items.Insert(path, Caret, character.ToString());
                    Caret++;
                    return VSConstants.S_OK;
                })
                .Object;
        }

        private ITextStructureNavigator Navigator => new StandIn<ITextStructureNavigator>()
            .On("GetExtentOfWord", args =>
            {
                var point = (SnapshotPoint)args[0];
                var text = point.Snapshot.GetText();
                int start = point.Position, end = point.Position;
                while (start > 0 && IsWordChar(text[start - 1])) start--;
                while (end < text.Length && IsWordChar(text[end])) end++;
                return new TextExtent(new SnapshotSpan(point.Snapshot, start, end - start), end > start);
            })
            .Object;

        private static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '$';

        private static ITrackingPoint TrackingPoint(int position)
        {
            return new StandIn<ITrackingPoint>().On("GetPosition", args => position).Object;
        }

        private static ITextSnapshot Snapshot(ITextBuffer buffer, string text)
        {
            return new StandIn<ITextSnapshot>()
                .Returns("get_Length", () => text.Length)
                .Returns("get_TextBuffer", () => buffer)
                .On("get_Item", args => text[(int)args[0]])
                .On("GetText", args =>
                {
                    if (args.Length == 0) return text;
                    var span = args.Length == 2 ? new Span((int)args[0], (int)args[1]) : (Span)args[0];
                    return text.Substring(span.Start, span.Length);
                })
                .On("CreateTrackingSpan", args =>
                {
                    var span = args[0] is Span s ? s : new Span((int)args[0], (int)args[1]);
                    return new StandIn<ITrackingSpan>()
                        .On("GetText", a => text.Substring(span.Start, span.Length))
                        .On("GetSpan", a => new SnapshotSpan((ITextSnapshot)a[0], span))
                        .Object;
                })
                .Object;
        }
    }
}
