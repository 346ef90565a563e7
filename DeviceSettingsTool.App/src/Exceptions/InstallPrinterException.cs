/*
 * Serializable exception type with only the standard empty, message and
 * message-with-inner-exception constructors, adding no fields of its own.
 */
using System;

namespace DeviceSettingsTool.App.Exceptions
{
    [Serializable]
    public class InstallPrinterException : Exception
    {
        public InstallPrinterException() { }
        public InstallPrinterException(string message) : base(message) { }
        public InstallPrinterException(string message, Exception inner) : base(message, inner) { }
    }
}
