/*
 * An exception type that carries two extra strings, TernMessage and TernVersion. Both are kept in
 * the inherited Data dictionary, so they travel with the exception through the serialization
 * constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Lannera.VSPlugin.Core.Source.Services.Tern
{
    [Serializable]
    public class TernException : Exception
    {
        public TernException()
        {
        }

        public TernException(string message)
            : base(message)
        {
        }

        public TernException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected TernException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public string TernMessage
        {
            // Returns null when the entry is unset or holds something other than a string.
            get { return Data["TernMessage"] as string; }
            set { Data["TernMessage"] = value; }
        }

        public string TernVersion
        {
            get { return Data["TernVersion"] as string; }
            set { Data["TernVersion"] = value; }
        }
    }
}
