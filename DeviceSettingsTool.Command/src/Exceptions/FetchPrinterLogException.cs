/*
 * Has no members of its own and derives from the namespace's Exception, because within this
 * namespace that type hides System.Exception.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class FetchPrinterLogException : Exception
    {
        public FetchPrinterLogException()
        {
        }

        public FetchPrinterLogException(string message) : base(message)
        {
        }

        /// <summary>
        /// The cause must be that namespace Exception or a subclass of it.
        /// </summary>
        public FetchPrinterLogException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }

        protected FetchPrinterLogException(
            SerializationInfo info, 
            StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
