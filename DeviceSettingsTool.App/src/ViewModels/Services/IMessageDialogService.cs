/*
 * Declares message boxes keyed by a display name ID, in asterisk, error and warning styles, an
 * OK/Cancel prompt returning the MessageBoxResult, and a test-print prompt that also receives one
 * name/Value setting.
 */
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Windows;
using DeviceSettingsTool.App.Models.Services;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.App.ViewModels.Services
{
    public interface IMessageDialogService
    {
        void ShowMessageDialogAsterisk(string displayNameID);

        void ShowMessageDialogError(string displayNameID);

        void ShowMessageDialogWarning(string displayNameID, int size);

        MessageBoxResult ShowMessageDialogOKCancel(string displayNameID);

        MessageBoxResult ShowMessageDialogForTestPrint(string displayNameID, KeyValuePair<string, Value> item);
    }
}
