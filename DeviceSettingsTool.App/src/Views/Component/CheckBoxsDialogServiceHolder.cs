/*
 * Holds the checkbox-list dialog service that is registered through SetService and later returned
 * by GetService.
 */
using DeviceSettingsTool.App.ViewModels.Services;

namespace DeviceSettingsTool.App.Views.Component
{
    public class CheckBoxsDialogServiceHolder
    {
        /// <summary>
        /// Static, so every holder instance shares one service, and the last SetService call wins.
        /// </summary>
        private static ICheckBoxListDialogService Service;
        public ICheckBoxListDialogService GetService()
        {
            return Service;
        }

        public void SetService(ICheckBoxListDialogService service)
        {
            Service = service;
        }

    }
}
