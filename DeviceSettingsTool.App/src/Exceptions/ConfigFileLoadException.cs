/*
 * Serializable exception the config loaders throw when configuration files yield no usable data;
 * it offers the three standard exception constructors.
 */
using System;

namespace DeviceSettingsTool.App.Exceptions
{
    [Serializable]
    public class ConfigFileLoadException : Exception
    {
        public ConfigFileLoadException() { }
        public ConfigFileLoadException(string message) : base(message) { }
        public ConfigFileLoadException(string message, Exception inner) : base(message, inner) { }
    }
}
