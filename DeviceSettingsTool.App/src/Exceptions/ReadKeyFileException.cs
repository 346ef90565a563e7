/*
 * Serializable exception with no extra data, exposing the empty, message and
 * wrapped-inner-exception constructors that forward to Exception.
 */
using System;

namespace DeviceSettingsTool.App.Exceptions
{
    [Serializable]
    public class ReadKeyFileException : Exception
    {
        public ReadKeyFileException() { }
        public ReadKeyFileException(string message) : base(message) { }
        public ReadKeyFileException(string message, Exception inner) : base(message, inner) { }
    }
}
