/*
 * Lets dynamic member access return localized text, and returns the member name itself when the
 * resource has no entry.
 */
using System.Dynamic;
using System.Globalization;

namespace DeviceSettingsTool.App.ViewModels.DisplayName
{
    class DisplayNameResolver : DynamicObject
    {
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = DisplayNameRepository.Find(binder.Name, CultureInfo.CurrentCulture) ?? binder.Name;
            return true;
        }
    }
}
