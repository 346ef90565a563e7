/*
 * Serializable exception type defining nothing but the customary parameterless, message, and
 * message-with-cause constructors, all forwarding to Exception.
 */
using System;

namespace DeviceSettingsTool.App.Exceptions
{
    [Serializable]
    public class NoSettingsDataException : Exception
    {
        public NoSettingsDataException() { }
        public NoSettingsDataException(string message) : base(message) { }
        public NoSettingsDataException(string message, Exception inner) : base(message, inner) { }
    }
}
