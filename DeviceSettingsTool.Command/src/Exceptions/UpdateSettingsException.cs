/*
 * Holds no state beyond a message and a cause; the base it names resolves to this namespace's
 * Exception, not System.Exception.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class UpdateSettingsException : Exception
    {
        public UpdateSettingsException()
        {
        }

        public UpdateSettingsException(string message) : base(message)
        {
        }

        /// <summary>
        /// Causes must derive from that local Exception.
        /// </summary>
        public UpdateSettingsException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor; the base restores everything.
        /// </summary>
        protected UpdateSettingsException(
            SerializationInfo info, 
            StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
