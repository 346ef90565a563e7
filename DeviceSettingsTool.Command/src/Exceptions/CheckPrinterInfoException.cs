/*
 * Carries no state beyond its message and cause; its base is this namespace's Exception, which
 * shadows System.Exception here.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class CheckPrinterInfoException : Exception
    {
        public CheckPrinterInfoException()
        {
        }

        public CheckPrinterInfoException(string message) : base(message)
        {
        }

        /// <summary>
        /// Only causes derived from the namespace's Exception fit this parameter.
        /// </summary>
        public CheckPrinterInfoException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }

        protected CheckPrinterInfoException(
            SerializationInfo info, 
            StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
