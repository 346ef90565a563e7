/*
 * Typed failure with no added data; its base resolves to this namespace's Exception, so a handler
 * for that base also catches it.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class FetchSettingsException : Exception
    {
        public FetchSettingsException()
        {

        }

        public FetchSettingsException(string message) : base(message)
        {

        }

        public FetchSettingsException(string message, Exception innerException)
           : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor; there are no added fields to restore.
        /// </summary>
        protected FetchSettingsException(
            SerializationInfo info, 
            StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
