/*
 * Marker exception with only forwarding constructors; its parent is this namespace's Exception,
 * which hides System.Exception within the namespace.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class TestPrintForHalfCutAdjustmentExpection: Exception
    {
        public TestPrintForHalfCutAdjustmentExpection()
        {

        }

        public TestPrintForHalfCutAdjustmentExpection(string message) : base(message)
        {

        }

        public TestPrintForHalfCutAdjustmentExpection(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor that [Serializable] requires; with no added fields, the base
        /// restores all state.
        /// </summary>
        protected TestPrintForHalfCutAdjustmentExpection(
            SerializationInfo info, 
            StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
