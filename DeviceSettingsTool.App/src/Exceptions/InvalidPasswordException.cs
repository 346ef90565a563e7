/*
 * Serializable exception with no members of its own, built through the usual empty, message, or
 * message plus inner exception constructors.
 */
using System;

namespace DeviceSettingsTool.App.Exceptions
{
    [Serializable]
    public class InvalidPasswordException : Exception
    {
        public InvalidPasswordException() { }
        public InvalidPasswordException(string message) : base(message) { }
        public InvalidPasswordException(string message, Exception inner) : base(message, inner) { }
    }
}
