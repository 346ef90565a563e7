/*
 * Derives from this namespace's Exception, which hides System.Exception here, and keeps only a
 * message and a cause.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class ReadingDataException : Exception
    {
        public ReadingDataException()
        {

        }

        public ReadingDataException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// The cause is typed System.Exception, so any exception can be wrapped.
        /// </summary>
        public ReadingDataException(string message, System.Exception inner)
            : base(message, inner)
        {

        }

        protected ReadingDataException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {

        }
    }
}
