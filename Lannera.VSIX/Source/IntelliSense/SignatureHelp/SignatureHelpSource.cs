using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Lannera.VSPlugin.Core.Annotations;
using Microsoft.VisualStudio.Language.Intellisense;
using Microsoft.VisualStudio.Text;
using Microsoft.VisualStudio.Utilities;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Source.Utils;
using Lannera.VSPlugin.Core.Source.Aspects;

namespace Lannera.VSIX.Source.IntelliSense.SignatureHelp
{
	internal class SignatureHelpSource : ISignatureHelpSource
	{
		[Inject]
		private IParserClient _parserClient { get; set; } // using [Inject] rather than constructor-injection due to the MEF export used by the factory

		private readonly SignatureHelpSourceProvider _provider;
		private readonly ITextBuffer _textBuffer;
		private bool _isDisposed;

		public SignatureHelpSource([NotNull] SignatureHelpSourceProvider provider, [NotNull] ITextBuffer textBuffer)
		{
			_provider = provider;
			_textBuffer = textBuffer;
		}

		/// <summary>
		/// Augment the signatures with additional dynamically fetched signatures.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="signatures">The signatures.</param>
		public void AugmentSignatureHelpSession([NotNull] ISignatureHelpSession session, [NotNull] IList<ISignature> signatures)
		{
			ITextSnapshot snapshot = _textBuffer.CurrentSnapshot;
			var position = session.GetTriggerPoint(_textBuffer).GetPosition(snapshot);
			string s = snapshot.GetText(position - 1, 1);
			int i = s == "(" ? 1 : 0;

			ITrackingSpan applicableToSpan = _textBuffer.CurrentSnapshot.CreateTrackingSpan(CreateMethodSpan(position, snapshot), SpanTrackingMode.EdgeInclusive, TrackingFidelityMode.Forward);
			_parserClient.UpdateFile(VSIXPackage.CurrentFileName, _textBuffer.CurrentSnapshot.GetText());

			ISignature signature = new SignatureFactory().CreateSignature(position - i, applicableToSpan);
			signatures.Clear();
			if (signature != null)
				signatures.Add(signature);
		}

		public ISignature GetBestMatch([NotNull] ISignatureHelpSession session)
		{
			if (session.Signatures == null || session.Signatures.Count <= 0)
				return null;

			return session.Signatures[0];
		}

		/// <summary>
		/// Implements <see cref="IDisposable.Dispose()" />.
		/// </summary>
		public void Dispose()
		{
			if (! _isDisposed)
			{
				GC.SuppressFinalize(this);
				_isDisposed = true;
			}
		}

		/// <summary>
		/// Creates the method span for a given position.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="snapshot">The snapshot.</param>
		/// <returns>The span for the encompassing method invocation.</returns>
		private static Span CreateMethodSpan(int position, ITextSnapshot snapshot)
		{
			int start = FindMethodStart(position - 1, snapshot);
			int end = FindMethodEnd(position, snapshot);

			return new Span(start + 1, end - start - 1);
		}

		/// <summary>
		/// Finds the end of the method invocation.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="snapshot">The snapshot.</param>
		/// <returns>The method invocation end.</returns>
		private static int FindMethodEnd(int position, ITextSnapshot snapshot)
		{
			int balance = 0;
			string s = null;

			while ((balance != 0 || (s != ")" && s != "\n")) && position < snapshot.Length)
			{
				s = snapshot.GetText(position, 1);
				if (s == "(")
					balance++;
				else if (s == ")" && balance > 0)
				{
					// the end of a nested call, not of the method
					balance--;
					s = null;
				}

				position++;
			}

			return --position;
		}

		/// <summary>
		/// Finds the method start.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <param name="snapshot">The snapshot.</param>
		/// <returns>The start of the method invocation.</returns>
		private static int FindMethodStart(int position, ITextSnapshot snapshot)
		{
			int balance = 0;
			string s = null;

			while ((balance != 0 || s != "(") && position > 0)
			{
				s = snapshot.GetText(position, 1);
				if (s == ")")
					balance++;
				else if (s == "(" && balance > 0)
				{
					// the start of a nested call, not of the method
					balance--;
					s = null;
				}
				position--;
			}

			return ++position;
		}
	}
}
