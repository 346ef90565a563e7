/*
 * Adds no members; its base is this namespace's Exception rather than System.Exception, because
 * the local type wins name lookup.
 */
using System;
using System.Runtime.Serialization;

namespace DeviceSettingsTool.Command.Exceptions
{
    [Serializable]
    public class TestPrintForFullCutAdjustmentExpection: Exception
    {
        public TestPrintForFullCutAdjustmentExpection()
        {

        }

        public TestPrintForFullCutAdjustmentExpection(string message) : base(message)
        {

        }

        /// <summary>
        /// The cause parameter takes only subclasses of that local Exception.
        /// </summary>
        public TestPrintForFullCutAdjustmentExpection(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected TestPrintForFullCutAdjustmentExpection(
            SerializationInfo info, 
            StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
