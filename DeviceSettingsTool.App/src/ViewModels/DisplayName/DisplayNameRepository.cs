/*
 * Supplies localized strings from the assembly's embedded Strings resources through one shared
 * ResourceManager, which the static constructor builds once before any lookup.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Reflection;
using DeviceSettingsTool.App.Models;

namespace DeviceSettingsTool.App.ViewModels.DisplayName
{
    public class DisplayNameRepository
    {
        static readonly ResourceManager _resourceManager;

        static DisplayNameRepository()
        {
            _resourceManager = new ResourceManager(
                "DeviceSettingsTool.App.Resources.Strings.Strings",
                Assembly.GetExecutingAssembly());
        }

        public static string Find(string id, CultureInfo culture)
        {
            // The system locale and then en-us are tried only when a lookup throws. A missing key
            // returns null without any fallback, and an exception from the en-us attempt reaches
            // the caller.
            try
            {
                return _resourceManager.GetString(id, culture);
            }
            catch (Exception)
            {
                try
                {
                    return _resourceManager.GetString(id, GetLocale.GetSystemLocale());
                }
                catch (Exception)
                {
                    return _resourceManager.GetString(id, new CultureInfo("en-us"));
                }
            }
        }

        /// <summary>
        /// Without a culture argument, ResourceManager uses the current UI culture, and the
        /// fallback chain does not apply.
        /// </summary>
        public static string Find(string id) => _resourceManager.GetString(id);
    }
}
