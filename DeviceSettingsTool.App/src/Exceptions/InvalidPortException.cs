/*
 * Serializable exception adding no state; the three constructors simply pass an optional message
 * and inner exception to Exception.
 */
using System;

namespace DeviceSettingsTool.App.Exceptions
{
    [Serializable]
    public class InvalidPortException : Exception
    {
        public InvalidPortException() { }
        public InvalidPortException(string message) : base(message) { }
        public InvalidPortException(string message, Exception inner) : base(message, inner) { }
    }
}
