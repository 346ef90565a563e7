/*
 * Marker exception with no fields; its base here is this namespace's Exception rather than
 * System.Exception, so a catch for that base also catches it.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class CheckPrintHeadStatusException : Exception
    {
        public CheckPrintHeadStatusException()
        {
        }

        public CheckPrintHeadStatusException(string message) : base(message)
        {
        }

        public CheckPrintHeadStatusException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Used when deserializing; because no fields are added, the base restores everything.
        /// </summary>
        protected CheckPrintHeadStatusException(
            SerializationInfo info, 
            StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
