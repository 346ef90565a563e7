/*
 * Common base for the library's exceptions: inside this namespace its name hides System.Exception,
 * so siblings that declare Exception as their base derive from this class.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class Exception : System.Exception
    {
        public Exception()
        {

        }

        public Exception(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Takes System.Exception explicitly, so any cause can be wrapped.
        /// </summary>
        public Exception(string message, System.Exception inner)
            : base(message, inner)
        {

        }

        protected Exception(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {

        }
    }
}
