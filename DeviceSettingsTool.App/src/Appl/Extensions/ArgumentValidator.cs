/*
 * Extension that throws ArgumentNullException with the given parameter name when a reference-type
 * value is null.
 */
using System;

namespace DeviceSettingsTool.App.Appl.Extensions
{
    static class ArgumentValidator
    {
        public static void ThrowIfNullArgument<T>(this T input, string name) where T : class
        {
            if (input == null)
            {
                throw new ArgumentNullException(name);
            }
        }
    }
}
