/*
 * Holds the message dialog service that is registered through SetService and later returned by
 * GetService.
 */
using DeviceSettingsTool.App.ViewModels.Services;

namespace DeviceSettingsTool.App.Views.Component
{
    public class MessageDialogServiceHolder
    {
        /// <summary>
        /// Static, so every holder instance shares one service. GetService returns null until
        /// SetService has been called.
        /// </summary>
        private static IMessageDialogService Service;
        
        public IMessageDialogService GetService()
        {
            return Service;
        }

        public void SetService(IMessageDialogService service)
        {
            Service = service;
        }

    }
}
