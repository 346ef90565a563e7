/*
 * Declares checking whether a printer is supported and looking up its ModelDescription.
 */
using DeviceSettingsTool.App.Models.Configurations;

namespace DeviceSettingsTool.App.Models.Services
{
    public interface IModelDescriptionService
    {
        bool IsSuppotedPrinter(Printer printer);

        ModelDescription FindModelDescription(Printer printer);
    }
}
