/*
 * Declares the asynchronous operations the app performs against a printer, each taking the target
 * Printer and its ModelDescription. Settings-related calls also take the
 * IConfigurationAggregatable sources whose settings are sent, fetched, saved to a command file or
 * used for test prints. Fetch calls return settings as name/Value pairs, while the others report
 * their outcome as a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.App.ViewModels;
using DeviceSettingsTool.Command;

namespace DeviceSettingsTool.App.Models.Services
{
    public interface IDeviceCommunicationService
    {
        /// <summary>
        /// The bool result reports whether the settings were sent.
        /// </summary>
        Task<bool> UpdateSettingsAsync(Printer printer, IEnumerable<IConfigurationAggregatable> configrations, ModelDescription modelDescription);
        /// <summary>
        /// Results come back as a list of name/Value pairs rather than a dictionary, so the same
        /// name may appear more than once and order is kept.
        /// </summary>
        Task<List<KeyValuePair<string, Value>>> FetchSettingsAsync(Printer printer, IEnumerable<IConfigurationAggregatable> configrations, ModelDescription modelDescription);
        /// <summary>
        /// Same inputs and result shape as FetchSettingsAsync, but a separate entry point for the
        /// fetch made when the app starts.
        /// </summary>
        Task<List<KeyValuePair<string, Value>>> FetchSettingsAtStartUpAsync(Printer printer, IEnumerable<IConfigurationAggregatable> configrations, ModelDescription modelDescription);
        Task<bool> SaveCommandFileAsync(Printer printer, IEnumerable<IConfigurationAggregatable> aggregatables, ModelDescription modelDescription, string filePath);
        Task<bool> SaveCommandFileBLFAsync(Printer pPrinter, IEnumerable<IConfigurationAggregatable> pAggregatables, ModelDescription pModelDescription, string pFilePath);
        Task<bool> CheckPrintHeadStatusAsync(Printer printer, ModelDescription modelDescription);
        Task<bool> DeletePrintLogAsync(Printer printer, ModelDescription modelDescription);
        /// <summary>
        /// Unlike the other bool-returning printer calls, this one also takes a destination
        /// filePath for the fetched log.
        /// </summary>
        Task<bool> FetchPrintLogAsync(Printer printer, string filePath, ModelDescription modelDescription);
        Task<bool> ResetFactoryDefaultAsync(Printer printer, ModelDescription modelDescription);
        Task<bool> ResetDeviceSettingsAsync(Printer printer, ModelDescription modelDescription);
        Task<bool> DeleteTemplateAndDatabaseAsync(Printer printer, ModelDescription modelDescription);
        Task<bool> PrintUnitSettingsAsync(Printer printer, ModelDescription modelDescription);
        Task<bool> TestPrintForLengthAdjustmentAsync(Printer printer, IEnumerable<IConfigurationAggregatable> configrations, ModelDescription modelDescription);
        Task<bool> TestPrintForFullCutAdjustmentAsync(Printer printer, IEnumerable<IConfigurationAggregatable> configrations, ModelDescription modelDescription);
        Task<bool> TestPrintForHalfCutAdjustmentAsync(Printer printer, IEnumerable<IConfigurationAggregatable> configrations, ModelDescription modelDescription);
        Task<bool> SwitchToDumpMode(Printer pObjPrinter, ModelDescription pObjModelDescription);
        /// <summary>
        /// Takes the names of the items to check and returns what was found as name/Value pairs.
        /// </summary>
        Task<List<KeyValuePair<string, Value>>> CheckPrinterInfo(Printer pObjPrinter, IEnumerable<string> pCheckingOptions, ModelDescription pObjModelDescription);
        Task<bool> CheckIsLot6Model(Printer printer,ModelDescription modelDescription);
        
    }
}
