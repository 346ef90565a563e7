/*
 * Serializable exception whose only members are the three standard constructors, each forwarding
 * any message and inner exception to the base.
 */
using System;

namespace DeviceSettingsTool.App.Exceptions
{
    [Serializable]
    public class NoTabsAreEnabledException : Exception
    {
        public NoTabsAreEnabledException() { }
        public NoTabsAreEnabledException(string message) : base(message) { }
        public NoTabsAreEnabledException(string message, Exception inner) : base(message, inner) { }
    }
}
