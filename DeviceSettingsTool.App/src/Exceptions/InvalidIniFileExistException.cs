/*
 * Serializable exception carrying nothing beyond Exception's own data; it supplies the
 * conventional parameterless, message and inner-exception constructors.
 */
using System;

namespace DeviceSettingsTool.App.Exceptions
{
    [Serializable]
    public class InvalidIniFileExistException : Exception
    {
        public InvalidIniFileExistException() { }
        public InvalidIniFileExistException(string message) : base(message) { }
        public InvalidIniFileExistException(string message, Exception inner) : base(message, inner) { }
    }
}
