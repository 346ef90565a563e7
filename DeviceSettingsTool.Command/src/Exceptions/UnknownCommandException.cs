/*
 * Reports a command name that has no matching class; it extends this namespace's Exception.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class UnknownCommandException : Exception
    {
        public UnknownCommandException()
        {
        }

        /// <summary>
        /// The message is appended directly to name, so "Foo" gives "FooCommand not found",
        /// mirroring the suffix that the repositories append.
        /// </summary>
        public UnknownCommandException(string name) : base(name + "Command not found")
        {
        }

        public UnknownCommandException(string name, Exception innerException) : base(name + "Command not found", innerException)
        {
        }

        protected UnknownCommandException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
