/*
 * Adds nothing but constructors that forward to this namespace's Exception, which is its base
 * because the local name shadows System.Exception.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class ResetDeviceSettingsException : Exception
    {
        public ResetDeviceSettingsException()
        {
        }

        public ResetDeviceSettingsException(string message) : base(message)
        {
        }

        /// <summary>
        /// innerException accepts only subclasses of that local Exception.
        /// </summary>
        public ResetDeviceSettingsException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Needed for [Serializable] deserialization; the base restores all state.
        /// </summary>
        protected ResetDeviceSettingsException(
            SerializationInfo info, 
            StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
