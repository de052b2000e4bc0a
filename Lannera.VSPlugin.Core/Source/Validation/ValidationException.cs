/*
 * Exception that carries a list of DataAnnotations validation results. Constructors that receive
 * results also copy each member's first error message into Exception.Data, keyed by member name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Lannera.VSPlugin.Core.Source.Utils;

namespace Lannera.VSPlugin.Core.Source.Validation
{
    [Serializable]
    public class ValidationException : Exception
    {
        /// <summary>
        /// The list is created with the instance, so ValidationResults is never null, even for
        /// constructors without results.
        /// </summary>
        private readonly List<ValidationResult> _validationResults = new List<ValidationResult>();

        public ValidationException()
        {
        }

        public ValidationException(string message)
            : base(message)
        {
        }

        public ValidationException(IEnumerable<ValidationResult> validationResults)
            : this()
        {
            // AddRange throws if the results argument is null.
            _validationResults.AddRange(validationResults);
            CopyValidationResultToData();
        }

        public ValidationException(string message, IEnumerable<ValidationResult> validationResults)
            : this(message)
        {
            _validationResults.AddRange(validationResults);
            CopyValidationResultToData();
        }

        public ValidationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        public ValidationException(string message, Exception inner, IEnumerable<ValidationResult> validationResults)
            : this(message, inner)
        {
            _validationResults.AddRange(validationResults);
            CopyValidationResultToData();
        }

        protected ValidationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Exposes the list itself, not a copy.
        /// </summary>
        public IEnumerable<ValidationResult> ValidationResults => _validationResults;

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            // The results are written under the key "validationResults" before the base exception
            // data.
            info.AddValue("validationResults", _validationResults, typeof(List<ValidationResult>));
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Results without member names add nothing to Data. A result naming several members adds
        /// an entry to each one. Example: results A:"x" and then A,B:"y" give Data A="x" and B="y".
        /// </summary>
        private void CopyValidationResultToData()
        {
            // a member keeps the message of its first failed rule, as the view models show it
            _validationResults.ForEach(vr => vr.MemberNames.ForEach(mn => { if (!Data.Contains(mn)) Data.Add(mn, vr.ErrorMessage); }));
        }
    }
}
