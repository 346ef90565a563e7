/*
 * Adds no fields and extends this namespace's Exception, which hides System.Exception within the
 * namespace.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class InvalidResponseException : Exception
    {
        public InvalidResponseException()
        {
        }

        public InvalidResponseException(string message) : base(message)
        {
        }

        /// <summary>
        /// Wraps only causes derived from that local Exception, not arbitrary System exceptions.
        /// </summary>
        public InvalidResponseException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidResponseException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
