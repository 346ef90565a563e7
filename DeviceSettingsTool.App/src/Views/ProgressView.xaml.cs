/*
 * Shows a modal progress window for a task the caller has already started, and closes it when that
 * task ends. The wait begins on Loaded. A fault is turned into a message ID by matching its
 * exception type, and that message is shown through the message dialog service unless the caller
 * asked for no error.
 */
using System.Threading.Tasks;
using System.Windows;
using DeviceSettingsTool.App.Exceptions;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.App.Views.Component;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.App.Views
{
    /// <summary>
    /// Modal window shown while a device task runs. It closes when the task ends; a failed task
    /// is reported by its error message unless doNotShowError is set.
    /// </summary>
    public partial class ProgressView : Window
    {
        private readonly Task _task;
        private readonly bool _doNotShowError;

        public ProgressView(Task task, string message, string title, bool doNotShowError = false)
        {
            InitializeComponent();
            _task = task;
            _doNotShowError = doNotShowError;
            Title = title;
            this.message.Text = message;
            // Waiting starts only once the window has loaded, so Close acts on a loaded window; a
            // task that has already finished closes it right away.
            Loaded += async (sender, e) => await WaitAndClose();
        }

        private async Task WaitAndClose()
        {
            try
            {
                // Awaiting a faulted task rethrows its first inner exception, not an
                // AggregateException, which lets ErrorId match the concrete type.
                await _task;
            }
            catch (System.Exception e)
            {
                if (!_doNotShowError)
                {
                    new MessageDialogServiceHolder().GetService().ShowMessageDialogError(ErrorId(e));
                }
            }
            // Reached on success and on failure alike, after any error message, so the window
            // closes whenever the task has ended.
            Close();
        }

        /// <summary>
        /// The display name of the message for a failed task.
        /// </summary>
        private static string ErrorId(System.Exception e)
        {
            // Cases are tried from top to bottom and the first match wins; any type not listed,
            // cancellation included, falls through to UnExpextedError.
            switch (e)
            {
                case InvalidPortException _: return ID.InvalidPortError;
                case UpdateSettingsException _: return ID.UpdateSettingsError;
                case FetchSettingsException _: return ID.FetchSettingsError;
                case SavePrinterLogIsDisableException _: return ID.SavePrinterLogIsDisableError;
                case ReadingDataException _: return ID.ReadingDataError;
                case WriteCommandFileException _: return ID.WriteCommandFileError;
                case PrinterIOException _: return ID.FailFetchSettingsAndReadIniFile;
                case InvalidIniFileExistException _: return ID.FailFetchSettingsAndFailReadIniFile;
                case NoSettingsDataException _: return ID.FailFetchSettingsAndNoIniFile;
                case CheckPrintHeadStatusException _: return ID.FailCheckPrintHeadStatus;
                case DeleteTemplateAndDatabaseException _: return ID.FailDeleteTemplateAndDatabase;
                case FactoryResetException _:
                case ResetDeviceSettingsException _:
                case DeletePrintLogException _: return ID.SendFunctionCommandError;
                default: return ID.UnExpextedError;
            }
        }
    }
}
