/*
 * Serializable exception that ModelInitializationComponent.ImportFile throws, without a message,
 * when an import file fails to deserialize or yields null.
 */
using System;

namespace DeviceSettingsTool.App.Exceptions
{
    [Serializable]
    public class InvalidImportFileException : Exception
    {
        public InvalidImportFileException() { }
        public InvalidImportFileException(string message) : base(message) { }
        public InvalidImportFileException(string message, Exception inner) : base(message, inner) { }
    }
}
