using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Microsoft.VisualStudio.Language.Intellisense;
using Microsoft.VisualStudio.Text;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Source.Aspects;

namespace Lannera.VSIX.Source.IntelliSense.SignatureHelp
{
    /// <summary>
    /// Builds the signature of the function called at a position from the type Tern infers for it.
    /// </summary>
    internal class SignatureFactory
    {
        [Inject]
        private IParserClient _parserClient { get; set; }

        public ISignature CreateSignature(int position, ITrackingSpan applicableToSpan)
        {
            var type = _parserClient.GetType(VSIXPackage.CurrentFileName, position, true);
            if (type == null || type.Params == null)
            {
                return null;
            }

            var signature = new Signature(null, type.Doc, null) { ApplicableToSpan = applicableToSpan };
            var parameters = new List<IParameter>();
            var content = new StringBuilder(type.ExprName ?? type.Name).Append('(');
            foreach (var param in type.Params)
            {
                if (parameters.Count > 0)
                {
                    content.Append(", ");
                }

                var start = content.Length;
                content.Append(param.Name).Append(": ").Append(param.Type);
                parameters.Add(new Parameter(null, new Span(start, content.Length - start), param.Name, signature));
            }
            content.Append(')');
            if (type.Return != null)
            {
                content.Append(" -> ").Append(type.Return.Type);
            }

            signature.Content = content.ToString();
            signature.Parameters = new ReadOnlyCollection<IParameter>(parameters);
            var current = type.Params.ToList().FindIndex(p => p.Current);
            signature.CurrentParameter = parameters.Count == 0 ? null : parameters[current < 0 ? 0 : current];
            return signature;
        }
    }
}
