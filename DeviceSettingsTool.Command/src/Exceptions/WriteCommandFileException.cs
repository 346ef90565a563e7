/*
 * Typed exception with forwarding constructors only; its base is the namespace's own Exception,
 * which shadows System.Exception here.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class WriteCommandFileException : Exception
    {
        public WriteCommandFileException()
        {
        }

        public WriteCommandFileException(string message) : base(message)
        {
        }

        /// <summary>
        /// Only subclasses of that local Exception can be passed as the cause.
        /// </summary>
        public WriteCommandFileException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }

        protected WriteCommandFileException(
            SerializationInfo info, 
            StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
