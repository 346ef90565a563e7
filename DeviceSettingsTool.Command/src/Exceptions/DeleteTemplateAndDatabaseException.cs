/*
 * Typed exception with no extra members; inside this namespace, Exception resolves to the local
 * base class, so that is what it extends.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class DeleteTemplateAndDatabaseException : Exception
    {
        public DeleteTemplateAndDatabaseException()
        {
        }

        public DeleteTemplateAndDatabaseException(string message) : base(message)
        {
        }

        /// <summary>
        /// innerException is typed as that local base, so causes must derive from it.
        /// </summary>
        public DeleteTemplateAndDatabaseException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }

        protected DeleteTemplateAndDatabaseException(
            SerializationInfo info, 
            StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
