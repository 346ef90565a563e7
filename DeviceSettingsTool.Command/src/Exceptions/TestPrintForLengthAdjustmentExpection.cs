/*
 * Carries only a message and a cause; it extends this namespace's Exception, since that local name
 * takes precedence over System.Exception.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class TestPrintForLengthAdjustmentExpection: Exception
    {
        public TestPrintForLengthAdjustmentExpection()
        {

        }

        public TestPrintForLengthAdjustmentExpection(string message) : base(message)
        {

        }

        /// <summary>
        /// innerException must derive from that local Exception.
        /// </summary>
        public TestPrintForLengthAdjustmentExpection(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Used on deserialization; there is nothing beyond base state to restore.
        /// </summary>
        protected TestPrintForLengthAdjustmentExpection(
            SerializationInfo info, 
            StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
