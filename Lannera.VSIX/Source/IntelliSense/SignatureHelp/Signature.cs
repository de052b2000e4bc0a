/*
 * Holds the data a signature-help popup displays. Parameter is a fixed record of one argument's
 * name, doc text, span within the signature and owning signature. Signature carries the signature
 * text, its doc and its parameter list. Its only behavior is CurrentParameter, which raises
 * CurrentParameterChanged with the old and new values whenever a different parameter is set, so
 * listeners can follow the highlighted argument.
 */
using Microsoft.VisualStudio.Language.Intellisense;
using Microsoft.VisualStudio.Text;
using System.Collections.ObjectModel;

namespace Lannera.VSIX.Source.IntelliSense.SignatureHelp
{
    internal class Parameter : IParameter
    {
        /// <summary>
        /// All values are set once here and cannot be changed from outside the class afterwards.
        /// </summary>
        public Parameter(string documentation, Span locus, string name,
            ISignature signature)
        {
            this.Documentation = documentation;
            this.Locus = locus;
            this.Name = name;
            this.Signature = signature;
        }

        public string Documentation { get; private set; }

        public Span Locus { get; private set; }

        public string Name { get; private set; }

        public ISignature Signature { get; private set; }

        public Span PrettyPrintedLocus { get; private set; }
    }

    internal class Signature : ISignature
    {
        public event System.EventHandler<CurrentParameterChangedEventArgs> CurrentParameterChanged;

        internal Signature(string content, string doc, ReadOnlyCollection<IParameter> parameters)
        {
            this.Content = content;
            this.Documentation = doc;
            this.Parameters = parameters;
        }
        IParameter _currentParameter;

        public ITrackingSpan ApplicableToSpan { get; internal set; }

        public string Content { get; internal set; }

        public string Documentation { get; internal set; }

        public ReadOnlyCollection<IParameter> Parameters { get; internal set; }

        public string PrettyPrintedContent { get; internal set; }

        public IParameter CurrentParameter
        {
            get { return _currentParameter; }
            internal set
            {
                // Setting the same parameter again is a no-op and fires no event.
                if (_currentParameter == value)
                    return;

                IParameter prevCurrentParameter = _currentParameter;
                _currentParameter = value;
                this.RaiseCurrentParameterChanged(prevCurrentParameter, _currentParameter);
            }
        }

        #region private members
        private void RaiseCurrentParameterChanged(IParameter prevCurrentParameter, IParameter newCurrentParameter)
        {
            // Copying the handler first means a listener removed between the null check and the
            // call cannot cause a null reference.
            var tempHandler = CurrentParameterChanged;
            if (tempHandler != null)
                tempHandler(this, new CurrentParameterChangedEventArgs(prevCurrentParameter, newCurrentParameter));
        }

        #endregion private members
    }
}
