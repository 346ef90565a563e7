/*
 * Extends this namespace's Exception, which shadows System.Exception here, and adds no state.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class PrinterIOException : Exception
    {
        public PrinterIOException()
        {
        }

        public PrinterIOException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Unlike most of its siblings, this constructor types the cause as System.Exception, so
        /// any exception, such as an IOException, can be wrapped.
        /// </summary>
        public PrinterIOException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        protected PrinterIOException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {

        }
    }
}
