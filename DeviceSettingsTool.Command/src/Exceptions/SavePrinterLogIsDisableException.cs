/*
 * Exception with no state of its own; its base is this namespace's Exception, which takes
 * precedence over System.Exception here.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class SavePrinterLogIsDisableException : Exception
    {
        public SavePrinterLogIsDisableException()
        {
        }

        public SavePrinterLogIsDisableException(string message) : base(message)
        {
        }

        /// <summary>
        /// The cause is typed System.Exception, so any exception can be wrapped, unlike in most
        /// sibling classes.
        /// </summary>
        public SavePrinterLogIsDisableException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        protected SavePrinterLogIsDisableException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {

        }
    }
}
