/*
 * Defines a serializable exception type with the usual constructors: no arguments, a message, a
 * message plus the inner exception that caused it, and serialization.
 */
using System;

namespace PtFiloSharp
{
    [Serializable]
    public class PtFiloException : Exception
    {
        public PtFiloException()
        {
        }

        public PtFiloException(string message) : base(message)
        {
        }

        public PtFiloException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Used when deserializing; the base constructor restores the message and the inner
        /// exception from the serialized data.
        /// </summary>
        protected PtFiloException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
