/*
 * Typed failure that adds no members; the Exception it extends is this namespace's class, which
 * hides System.Exception.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class SwitchToDumpModeException : Exception
    {
        public SwitchToDumpModeException()
        {
        }

        public SwitchToDumpModeException(string message) : base(message)
        {
        }

        /// <summary>
        /// Only causes derived from that namespace Exception fit here.
        /// </summary>
        public SwitchToDumpModeException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }

        protected SwitchToDumpModeException(
            SerializationInfo info, 
            StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
