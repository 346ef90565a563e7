/*
 * Separate exception type with no extra members; inside this namespace, Exception means the local
 * base class, so that class is its parent.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class PrintUnitSettingsException : Exception
    {
        public PrintUnitSettingsException()
        {
        }

        public PrintUnitSettingsException(string message) : base(message)
        {
        }

        /// <summary>
        /// Causes must derive from that local base.
        /// </summary>
        public PrintUnitSettingsException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }

        protected PrintUnitSettingsException(
            SerializationInfo info, 
            StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
