/*
 * Declares a serializable exception type deriving from Exception, whose constructors pass the
 * message, the inner exception or serialization data straight to the base class.
 */
using System;

namespace BrBltComSharp
{
    [Serializable]
    public class BrBltComException : Exception
    {
        public BrBltComException() { }
        public BrBltComException(string message) : base(message) { }
        public BrBltComException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Runtime serialization calls this constructor to rebuild an instance, which the
        /// Serializable attribute above depends on.
        /// </summary>
        protected BrBltComException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
