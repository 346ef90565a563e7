/*
 * Signals failure under its own type while adding nothing to the namespace's Exception, which it
 * inherits because that name hides System.Exception.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class DeletePrintLogException : Exception
    {
        public DeletePrintLogException()
        {
        }

        public DeletePrintLogException(string message) : base(message)
        {
        }

        /// <summary>
        /// A plain System.Exception can't be passed as the cause here.
        /// </summary>
        public DeletePrintLogException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }

        protected DeletePrintLogException(
            SerializationInfo info, 
            StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
