/*
 * Adds only constructors, each forwarding unchanged; the base is this namespace's Exception rather
 * than System.Exception, because the local name wins lookup.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class FactoryResetException : Exception
    {
        public FactoryResetException()
        {
        }

        public FactoryResetException(string message) : base(message)
        {
        }

        public FactoryResetException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor that [Serializable] deserialization relies on.
        /// </summary>
        protected FactoryResetException(
            SerializationInfo info, 
            StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
