/*
 * Serializable exception ImportFile throws when a parsed import file's Name differs from the
 * requested driver name, so it is not merged.
 */
using System;

namespace DeviceSettingsTool.App.Exceptions
{
    [Serializable]
    public class WrongImportFileException : Exception
    {
        public WrongImportFileException() { }
        public WrongImportFileException(string message) : base(message) { }
        public WrongImportFileException(string message, Exception inner) : base(message, inner) { }
    }
}
