/*
 * Runs printer operations and settings-file exports for the application. Each printer operation
 * checks the printer's port against the model's capabilities with CheckPort and then opens two
 * spooler streams for the printer, one with the flag false and one with true. It wraps them in
 * binary readers and a writer, builds a DeviceCommunicator and a ModelInfo, and awaits a single
 * call before disposing everything. Failures either come back as operation-specific exceptions or
 * are shown as error dialogs with a false or null result, depending on the method. The file-export
 * methods never open a printer stream: they write commands with CommandFileWriter, and the BLF
 * variant then converts a temporary .bin file through TrCnv. The only shared state is the spooler
 * service passed to the constructor.
 */
using DeviceSettingsTool.Command;
using DeviceSettingsTool.Command.Exceptions;
using DeviceSettingsTool.App.Exceptions;
using DeviceSettingsTool.App.Models.Services;
using DeviceSettingsTool.App.ViewModels;
using DeviceSettingsTool.App.Views.Component;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DeviceSettingsTool.App.Models.Configurations;
using Exception = System.Exception;

namespace DeviceSettingsTool.App.Models.Components
{
	/// <summary>
	/// DeviceCommunicationComponent
	/// </summary>
	public class DeviceCommunicationComponent : IDeviceCommunicationService
	{
		#region メンバ変数
		/// <summary>
		/// スプーラサービス
		/// </summary>
		private ISpoolerService _spoolerService;
		#endregion


		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="spoolerService">spoolerService</param>
		public DeviceCommunicationComponent(ISpoolerService spoolerService)
		{
			// The injected spooler service is stored as given and is the only source of the
			// streams every printer operation opens.
			this._spoolerService = spoolerService;
		}
		#endregion

		/// <summary>
		/// Values are aggregated and validated, and the port is checked, all before the try.
		/// Exceptions from those steps therefore reach the caller unchanged, for example
		/// InvalidPortException from CheckPort. Only failures while opening streams or talking to
		/// the printer become UpdateSettingsException. The result is the communicator's own bool.
		/// </summary>
		public async Task<bool> UpdateSettingsAsync(Printer printer, IEnumerable<IConfigurationAggregatable> aggregatables, ModelDescription modelDescription)
		{
			var blnResult = false;

			var setValueArray = AggregateConfigurations.KeyValuePair(aggregatables);
			// Validation runs before CheckPort, so invalid values are reported without looking up
			// the printer's port.
			AggregateConfigurations.Validate(setValueArray);
			CheckPort(printer, modelDescription);
			try
			{
				// Both streams come from the same printer, one with the flag false and one with
				// true. The reader and writer share iostream, and the second stream gets only a
				// reader. The using blocks dispose them in reverse order once the awaited call has
				// finished.
				using (var iostream = _spoolerService.CreateStream(printer, false))
				using (var vacuumStream = _spoolerService.CreateStream(printer, true))
				using (var objReader = new BinaryReader(iostream))
				using (var objWriter = new BinaryWriter(iostream))
				using (var vacuumReader = new BinaryReader(vacuumStream))
				{
					// Argument order matters: the reader on the true-flag stream goes first,
					// followed by the reader and writer on the false-flag stream.
					var communicator = new DeviceCommunicator(vacuumReader, objReader, objWriter);
                    var modelInfo = CreateModelInfo(modelDescription);
					// Because the await sits inside the using scope, the streams stay open until
					// the device exchange completes.
					blnResult = await communicator.UpdateSettingsAsync(setValueArray, modelInfo);
					// The forced collection runs only when the call returns normally; a thrown
					// exception skips it and goes straight to the catch.
					GC.Collect();
				}
			}
			catch (Exception)
			{
				// The replacement exception is built without arguments here, so the caught
				// exception is not passed to it.
				throw new UpdateSettingsException();
			}
			return blnResult;
		}

		/// <summary>
		/// Only the setting keys are aggregated, because values are read back from the printer.
		/// CheckPort runs outside the try, so a bad port surfaces as InvalidPortException rather
		/// than FetchSettingsException.
		/// </summary>
		public async Task<List<KeyValuePair<string, Value>>> FetchSettingsAsync(Printer printer, IEnumerable<IConfigurationAggregatable> aggregatables, ModelDescription modelDescription)
		{
			CheckPort(printer, modelDescription);
			// Stays null only if the try throws, and then the method throws instead of returning
			// it.
			List<KeyValuePair<string, Value>> settings = null;
			var settingsKeys = AggregateConfigurations.Key(aggregatables);
			try
			{
				using (var iostream = _spoolerService.CreateStream(printer, false))
				using (var vacuumStream = _spoolerService.CreateStream(printer, true))
				using (var objReader = new BinaryReader(iostream))
				using (var objWriter = new BinaryWriter(iostream))
				using (var vacuumReader = new BinaryReader(vacuumStream))
				{
					var communicator = new DeviceCommunicator(vacuumReader, objReader, objWriter);
                    var modelInfo = CreateModelInfo(modelDescription);
					settings = await communicator.FetchSettingsAsync(settingsKeys, modelInfo);
					GC.Collect();
				}
			}
			catch (Exception)
			{
				throw new FetchSettingsException();
			}
			return settings;
		}

		/// <summary>
		/// Unlike FetchSettingsAsync, this method neither checks the port nor catches anything, so
		/// stream or communication errors reach the caller as raised. The empty list created first
		/// is replaced by whatever the communicator returns.
		/// </summary>
		public async Task<List<KeyValuePair<string, Value>>> FetchSettingsAtStartUpAsync(Printer printer, IEnumerable<IConfigurationAggregatable> aggregatables, ModelDescription modelDescription)
		{
			var settings = new List<KeyValuePair<string, Value>>();
			var settingsKeys = AggregateConfigurations.Key(aggregatables);

			using (var iostream = _spoolerService.CreateStream(printer, false))
			using (var vacuumStream = _spoolerService.CreateStream(printer, true))
			using (var objReader = new BinaryReader(iostream))
			using (var objWriter = new BinaryWriter(iostream))
			using (var vacuumReader = new BinaryReader(vacuumStream))
			{
				var communicator = new DeviceCommunicator(vacuumReader, objReader, objWriter);
                var modelInfo = CreateModelInfo(modelDescription);
				settings = await communicator.FetchSettingsAsync(settingsKeys, modelInfo);
				GC.Collect();
			}

			return settings;
		}

		/// <summary>
		/// Writes the aggregated commands to filePath without opening any printer stream. A false
		/// result from the writer and any exception both show the same "WriteCommandFileError"
		/// dialog and return false. The aggregation step sits outside the try, so its exceptions
		/// propagate.
		/// </summary>
		public async Task<bool> SaveCommandFileAsync(Printer printer,
			IEnumerable<IConfigurationAggregatable> aggregatables, ModelDescription modelDescription, string filePath)
		{
			//Get all form element data
			var setValueArray = AggregateConfigurations.KeyValuePair(aggregatables);

			try
			{
				var commandFileWriter = new CommandFileWriter(filePath);
                var modelInfo = CreateModelInfo(modelDescription);
				if (await commandFileWriter.WriteCommandFileAsync(setValueArray, modelInfo) == false)
				{
					new MessageDialogServiceHolder().GetService().ShowMessageDialogError("WriteCommandFileError");
					return false;
				}
			}
			catch (Exception)
			{
				new MessageDialogServiceHolder().GetService().ShowMessageDialogError("WriteCommandFileError");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Writes the commands to a temporary .bin file and converts it into the BLF file at
		/// pFilePath. A conversion failure shows either the key set by the converter step or the
		/// default write error. Every failure path shows one dialog and returns false.
		/// </summary>
		public async Task<bool> SaveCommandFileBLFAsync(Printer pPrinter, IEnumerable<IConfigurationAggregatable> pAggregatables,
			ModelDescription pModelDescription, string pFilePath)
		{
			//Get all form element data
			var setValueArray = AggregateConfigurations.KeyValuePair(pAggregatables);

			var fileName = Path.GetFileNameWithoutExtension(pFilePath);
			// The temporary name reuses the destination's file name. For example, a pFilePath
			// ending in "label.blf" gives "label.bin" in the user's temp folder, so two exports
			// with the same file name use the same temporary path.
			var strBinFile = Path.Combine(Path.GetTempPath(), fileName + ".bin");

			try
			{
				var objCommandFileWriter = new CommandFileWriter(strBinFile);
                var modelInfo = CreateModelInfo(pModelDescription);
				if (await objCommandFileWriter.WriteCommandFileAsync(setValueArray, modelInfo) == false)
				{
					new MessageDialogServiceHolder().GetService().ShowMessageDialogError("WriteCommandFileError");
					return false;
				}
				// The key is set only when the converter cannot be initialized. Otherwise it stays
				// null, and the ?? below falls back to "WriteCommandFileError".
				var strSpecialError = (string)null;
				var blnSuccess = ConvertBinFileToBLFFile(strBinFile, pFilePath, pModelDescription, ref strSpecialError);
				if (blnSuccess == false)
				{
					var strFailureMessage = strSpecialError ?? "WriteCommandFileError";
					new MessageDialogServiceHolder().GetService().ShowMessageDialogError(strFailureMessage);
					return false;
				}
			}
			catch (Exception)
			{
				new MessageDialogServiceHolder().GetService().ShowMessageDialogError("WriteCommandFileError");
				return false;
			}
			finally
			{
				// The temporary .bin file is deleted whatever the result.
				File.Delete(strBinFile);
			}

			return true;
		}

		/// <summary>
		/// Follows the same open, call and dispose pattern as the settings methods. CheckPort
		/// failures propagate as InvalidPortException, and anything thrown afterwards becomes
		/// CheckPrintHeadStatusException.
		/// </summary>
		public async Task<bool> CheckPrintHeadStatusAsync(Printer printer, ModelDescription modelDescription)
		{
			CheckPort(printer, modelDescription);
			var blnResult = false;
			try
			{
				using (var iostream = _spoolerService.CreateStream(printer, false))
				using (var vacuumStream = _spoolerService.CreateStream(printer, true))
				using (var objReader = new BinaryReader(iostream))
				using (var objWriter = new BinaryWriter(iostream))
				using (var vacuumReader = new BinaryReader(vacuumStream))
				{
					var communicator = new DeviceCommunicator(vacuumReader, objReader, objWriter);
                    var modelInfo = CreateModelInfo(modelDescription);
					blnResult = await communicator.CheckPrintHeadStatusAsync(modelInfo);
					GC.Collect();
				}
			}
			catch (Exception)
			{
				throw new CheckPrintHeadStatusException();
			}
			return blnResult;
		}
		/// <summary>
		/// Same pattern. Errors after the port check are replaced by a new DeletePrintLogException,
		/// and the communicator's bool is returned on success.
		/// </summary>
		public async Task<bool> DeletePrintLogAsync(Printer printer, ModelDescription modelDescription)
		{
			CheckPort(printer, modelDescription);
			var blnResult = false;
			try
			{
				using (var iostream = _spoolerService.CreateStream(printer, false))
				using (var vacuumStream = _spoolerService.CreateStream(printer, true))
				using (var objReader = new BinaryReader(iostream))
				using (var objWriter = new BinaryWriter(iostream))
				using (var vacuumReader = new BinaryReader(vacuumStream))
				{
					var communicator = new DeviceCommunicator(vacuumReader, objReader, objWriter);
                    var modelInfo = CreateModelInfo(modelDescription);
					blnResult = await communicator.DeletePrintLogAsync(modelInfo);
					GC.Collect();
				}
			}
			catch (Exception)
			{
				throw new DeletePrintLogException();
			}
			return blnResult;
		}

		/// <summary>
		/// Same pattern. Any failure during the exchange becomes FactoryResetException, while port
		/// problems stay InvalidPortException.
		/// </summary>
		public async Task<bool> ResetFactoryDefaultAsync(Printer printer, ModelDescription modelDescription)
		{
			CheckPort(printer, modelDescription);
			var blnResult = false;

			try
			{
				using (var iostream = _spoolerService.CreateStream(printer, false))
				using (var vacuumStream = _spoolerService.CreateStream(printer, true))
				using (var objReader = new BinaryReader(iostream))
				using (var objWriter = new BinaryWriter(iostream))
				using (var vacuumReader = new BinaryReader(vacuumStream))
				{
					var communicator = new DeviceCommunicator(vacuumReader, objReader, objWriter);
                    var modelInfo = CreateModelInfo(modelDescription);
					blnResult = await communicator.ResetFactoryDefaultAsync(modelInfo);
					GC.Collect();
				}
			}
			catch (Exception)
			{
				throw new FactoryResetException();
			}
			return blnResult;
		}

		/// <summary>
		/// Same pattern, with failures during the exchange replaced by
		/// ResetDeviceSettingsException.
		/// </summary>
		public async Task<bool> ResetDeviceSettingsAsync(Printer printer, ModelDescription modelDescription)
		{
			CheckPort(printer, modelDescription);
			var blnResult = false;

			try
			{
				using (var iostream = _spoolerService.CreateStream(printer, false))
				using (var vacuumStream = _spoolerService.CreateStream(printer, true))
				using (var objReader = new BinaryReader(iostream))
				using (var objWriter = new BinaryWriter(iostream))
				using (var vacuumReader = new BinaryReader(vacuumStream))
				{
					var communicator = new DeviceCommunicator(vacuumReader, objReader, objWriter);
                    var modelInfo = CreateModelInfo(modelDescription);
					blnResult = await communicator.ResetDeviceSettingsAsync(modelInfo);
					GC.Collect();
				}
			}
			catch (Exception)
			{
				throw new ResetDeviceSettingsException();
			}
			return blnResult;
		}

		/// <summary>
		/// Same pattern, with failures during the exchange replaced by
		/// DeleteTemplateAndDatabaseException.
		/// </summary>
		public async Task<bool> DeleteTemplateAndDatabaseAsync(Printer printer, ModelDescription modelDescription)
		{
			CheckPort(printer, modelDescription);
			var blnResult = false;

			try
			{
				using (var iostream = _spoolerService.CreateStream(printer, false))
				using (var vacuumStream = _spoolerService.CreateStream(printer, true))
				using (var objReader = new BinaryReader(iostream))
				using (var objWriter = new BinaryWriter(iostream))
				using (var vacuumReader = new BinaryReader(vacuumStream))
				{
					var communicator = new DeviceCommunicator(vacuumReader, objReader, objWriter);
                    var modelInfo = CreateModelInfo(modelDescription);
					blnResult = await communicator.DeleteTemplateAndDatabaseAsync(modelInfo);
					GC.Collect();
				}
			}
			catch (Exception)
			{
				throw new DeleteTemplateAndDatabaseException();
			}
			return blnResult;
		}

		/// <summary>
		/// The log is written to filePath by the communicator. The catch blocks sort failures into
		/// three exception types so callers can tell them apart.
		/// </summary>
		public async Task<bool> FetchPrintLogAsync(Printer printer, string filePath, ModelDescription modelDescription)
		{
			CheckPort(printer, modelDescription);
			var blnResult = false;
			try
			{
				using (var iostream = _spoolerService.CreateStream(printer, false))
				using (var vacuumStream = _spoolerService.CreateStream(printer, true))
				using (var objReader = new BinaryReader(iostream))
				using (var objWriter = new BinaryWriter(iostream))
				using (var vacuumReader = new BinaryReader(vacuumStream))
				{
					var communicator = new DeviceCommunicator(vacuumReader, objReader, objWriter);
                    var modelInfo = CreateModelInfo(modelDescription);
					blnResult = await communicator.FetchPrintLogAsync(filePath, modelInfo);
					GC.Collect();
				}
			}
			catch (SavePrinterLogIsDisableException)
			{
				throw new SavePrinterLogIsDisableException("Fetch printer log is failed");
			}
			catch (ReadingDataException)
			{
				throw new ReadingDataException("Fetch printer log is failed");
			}
			catch (Exception)
			{
				throw new FetchPrinterLogException("Fetch printer log is failed");
			}
			return blnResult;
		}

		/// <summary>
		/// The user is asked to confirm before the port is checked, so a cancel never touches the
		/// spooler. Port failure, a thrown error and a false result each show an error dialog and
		/// return false. Only a true result shows the success dialog.
		/// </summary>
		public async Task<bool> PrintUnitSettingsAsync(Printer printer, ModelDescription modelDescription)
		{
			var strMessage = "ConfirmPrintUnitSettings";
			// A series code equal to the character '0' selects the alternative confirmation
			// message key. Every other code uses the default key.
			if (modelDescription.SeriesCode == '0')
			{
				strMessage = "ConfirmPrintUnitSettingsForPTSeries";
			}

			var blnResult = new MessageDialogServiceHolder().GetService().ShowMessageDialogOKCancel(strMessage);
			// Only Cancel aborts; any other dialog result continues to the port check.
			if (blnResult == MessageBoxResult.Cancel) return false;

			try
			{
				// CheckPort's InvalidPortException is caught here and turned into a dialog, so
				// this method does not throw for a bad port.
				CheckPort(printer, modelDescription);

			}
			catch (Exception)
			{
				new MessageDialogServiceHolder().GetService().ShowMessageDialogError("InvalidPortError");
				return false;
			}

			var blnSuccess = false;

			try
			{
				using (var iostream = _spoolerService.CreateStream(printer, false))
				using (var vacuumStream = _spoolerService.CreateStream(printer, true))
				using (var objReader = new BinaryReader(iostream))
				using (var objWriter = new BinaryWriter(iostream))
				using (var vacuumReader = new BinaryReader(vacuumStream))
				{
					var communicator = new DeviceCommunicator(vacuumReader, objReader, objWriter);
                    var modelInfo = CreateModelInfo(modelDescription);
					blnSuccess = await communicator.PrintUnitSettingsAsync(modelInfo);
					GC.Collect();
				}
			}
			catch (Exception)
			{
                new MessageDialogServiceHolder().GetService().ShowMessageDialogError("SendFunctionCommandError");
				return false;
			}

			// A false result from the device gets the same error dialog as a thrown exception.
			if (blnSuccess == false)
			{
				new MessageDialogServiceHolder().GetService().ShowMessageDialogError("SendFunctionCommandError");
				return false;
			}
			new MessageDialogServiceHolder().GetService().ShowMessageDialogAsterisk("SendFunctionCommandSuccess");
			return true;
		}

		/// <summary>
		/// Takes the "LengthAdjustment" entry from the full aggregated list and shows it in the
		/// confirmation dialog. The same entry is then sent to the test print.
		/// </summary>
		public async Task<bool> TestPrintForLengthAdjustmentAsync(Printer printer, IEnumerable<IConfigurationAggregatable> aggregatables, ModelDescription modelDescription)
		{
			// If no entry has this key, FirstOrDefault yields the default element of the
			// sequence's type, which is passed on to the dialog and the communicator unchanged.
			var adjustments = AggregateConfigurations.AllKeyValuePair(aggregatables).FirstOrDefault(x => x.Key == "LengthAdjustment");
			var blnResult = new MessageDialogServiceHolder().GetService().ShowMessageDialogForTestPrint("ConfirmTestPrintForAdjustment", adjustments);
			if (blnResult == MessageBoxResult.Cancel) return false;

			try
			{
				// A port problem is reported by dialog and false, matching the other confirmed
				// test-print flows.
				CheckPort(printer, modelDescription);
			}
			catch (Exception)
			{
				new MessageDialogServiceHolder().GetService().ShowMessageDialogError("InvalidPortError");
				return false;
			}

			var blnSuccess = false;

			try
			{
				using (var iostream = _spoolerService.CreateStream(printer, false))
				using (var vacuumStream = _spoolerService.CreateStream(printer, true))
				using (var objReader = new BinaryReader(iostream))
				using (var objWriter = new BinaryWriter(iostream))
				using (var vacuumReader = new BinaryReader(vacuumStream))
				{
					var communicator = new DeviceCommunicator(vacuumReader, objReader, objWriter);
                    var modelInfo = CreateModelInfo(modelDescription);
					blnSuccess = await communicator.TestPrintForLengthAdjustmentAsync(modelInfo, adjustments);
					GC.Collect();
				}
			}
			catch (Exception)
			{
				new MessageDialogServiceHolder().GetService().ShowMessageDialogError("SendFunctionCommandError");
				return false;
			}
			if (blnSuccess == false)
			{
				new MessageDialogServiceHolder().GetService().ShowMessageDialogError("SendFunctionCommandError");
				return false;
			}
			new MessageDialogServiceHolder().GetService().ShowMessageDialogAsterisk("SendFunctionCommandSuccess");
			return true;
		}

		/// <summary>
		/// Identical flow to the length-adjustment test print, but it selects the
		/// "FullCutAdjustment" entry and calls the full-cut communicator method.
		/// </summary>
		public async Task<bool> TestPrintForFullCutAdjustmentAsync(Printer printer, IEnumerable<IConfigurationAggregatable> aggregatables, ModelDescription modelDescription)
		{
			var adjustments = AggregateConfigurations.AllKeyValuePair(aggregatables).FirstOrDefault(x => x.Key == "FullCutAdjustment");
			var blnResult = new MessageDialogServiceHolder().GetService().ShowMessageDialogForTestPrint("ConfirmTestPrintForAdjustment", adjustments);
			if (blnResult == MessageBoxResult.Cancel) return false;

			try
			{
				CheckPort(printer, modelDescription);
			}
			catch (Exception)
			{
				new MessageDialogServiceHolder().GetService().ShowMessageDialogError("InvalidPortError");
				return false;
			}

			var blnSuccess = false;

			try
			{
				using (var iostream = _spoolerService.CreateStream(printer, false))
				using (var vacuumStream = _spoolerService.CreateStream(printer, true))
				using (var objReader = new BinaryReader(iostream))
				using (var objWriter = new BinaryWriter(iostream))
				using (var vacuumReader = new BinaryReader(vacuumStream))
				{
					var communicator = new DeviceCommunicator(vacuumReader, objReader, objWriter);
                    var modelInfo = CreateModelInfo(modelDescription);
					blnSuccess = await communicator.TestPrintForFullCutAdjustmentAsync(modelInfo, adjustments);
					GC.Collect();
				}
			}
			catch (Exception)
			{
				new MessageDialogServiceHolder().GetService().ShowMessageDialogError("SendFunctionCommandError");
				return false;
			}

			if (blnSuccess == false)
			{
				new MessageDialogServiceHolder().GetService().ShowMessageDialogError("SendFunctionCommandError");
				return false;
			}
			new MessageDialogServiceHolder().GetService().ShowMessageDialogAsterisk("SendFunctionCommandSuccess");
			return true;
		}

		/// <summary>
		/// Identical flow again, selecting the "HalfCutAdjustment" entry for the half-cut test
		/// print.
		/// </summary>
		public async Task<bool> TestPrintForHalfCutAdjustmentAsync(Printer printer, IEnumerable<IConfigurationAggregatable> aggregatables, ModelDescription modelDescription)
		{
			var adjustments = AggregateConfigurations.AllKeyValuePair(aggregatables).FirstOrDefault(x => x.Key == "HalfCutAdjustment");
			var blnResult = new MessageDialogServiceHolder().GetService().ShowMessageDialogForTestPrint("ConfirmTestPrintForAdjustment", adjustments);
			if (blnResult == MessageBoxResult.Cancel) return false;
			try
			{
				CheckPort(printer, modelDescription);
			}
			catch (Exception)
			{
				new MessageDialogServiceHolder().GetService().ShowMessageDialogError("InvalidPortError");
				return false;
			}

			var blnSuccess = false;

			try
			{
				using (var iostream = _spoolerService.CreateStream(printer, false))
				using (var vacuumStream = _spoolerService.CreateStream(printer, true))
				using (var objReader = new BinaryReader(iostream))
				using (var objWriter = new BinaryWriter(iostream))
				using (var vacuumReader = new BinaryReader(vacuumStream))
				{
					var communicator = new DeviceCommunicator(vacuumReader, objReader, objWriter);
                    var modelInfo = CreateModelInfo(modelDescription);
					blnSuccess = await communicator.TestPrintForHalfCutAdjustmentAsync(modelInfo, adjustments);
					GC.Collect();
				}
			}
			catch (Exception)
			{
				new MessageDialogServiceHolder().GetService().ShowMessageDialogError("SendFunctionCommandError");
				return false;
			}

			if (blnSuccess == false)
			{
				new MessageDialogServiceHolder().GetService().ShowMessageDialogError("SendFunctionCommandError");
				return false;
			}
			new MessageDialogServiceHolder().GetService().ShowMessageDialogAsterisk("SendFunctionCommandSuccess");
			return true;
		}

		#region private methods

		/// <summary>
		/// Reduces the model's communication flags to one CommunicationType. BTH and WLAN together
		/// give BTHWLAN, BTH alone gives BTH, WLAN alone gives WLAN, and anything else gives
		/// USBOnly. The USB flag is not consulted. For example, BTH false and WLAN true yields
		/// WLAN.
		/// </summary>
		private static ModelInfo CreateModelInfo(ModelDescription modelDescription)
		{
			// The options of the "PrintSpeed" feature become a list. When no feature has that
			// name, the ?. makes printSpeeds null, and null is passed to ModelInfo.
			var printSpeeds = modelDescription.Capabilities.Features.FirstOrDefault(x => x.Name == "PrintSpeed")?.Options.ToList();
			var modelName = modelDescription.Name;
			var communicationType = modelDescription.Communication;
			var resolution = modelDescription.Resolution;
            var seriesCode = modelDescription.SeriesCode;
			var modelCode = modelDescription.ModelCode;
			if (communicationType.BTH && communicationType.WLAN)
			{
				return new ModelInfo(modelName, CommunicationType.BTHWLAN, resolution, seriesCode, modelCode, printSpeeds);
			}
			else if (communicationType.BTH)
			{
				return new ModelInfo(modelName, CommunicationType.BTH, resolution, seriesCode, modelCode, printSpeeds);
			}
			else if (communicationType.WLAN)
			{
				return new ModelInfo(modelName, CommunicationType.WLAN, resolution, seriesCode, modelCode, printSpeeds);
			}
			return new ModelInfo(modelName, CommunicationType.USBOnly, resolution, seriesCode, modelCode, printSpeeds);
		}

		/// <summary>
		/// Check port
		/// </summary>
		/// <param name="printer">selected printer</param>
		/// <param name="modelDescription">modelDescription</param>
		public static void CheckPort(Printer printer, ModelDescription modelDescription)
		{
			// Looks up the port by printer name and accepts only two cases: a Bluetooth port on a
			// model with BTH, or a USB port on a model with USB. A port that is neither is
			// rejected. Any exception inside, including the lookup itself, is replaced by a fresh
			// InvalidPortException. For example, a USB port on a model with USB false throws.
			try
			{
				var strportName = WindowsSpoolerComponent.GetPortName(printer.Name);
				if (WindowsSpoolerComponent.IsBluetoothPort(strportName) &&
					!modelDescription.Communication.BTH)
				{
					throw new InvalidPortException();
				}
				else if (WindowsSpoolerComponent.IsUSBPort(strportName) &&
					!modelDescription.Communication.USB)
				{
					throw new InvalidPortException();
				}
				else if (!(WindowsSpoolerComponent.IsUSBPort(strportName)) &&
						!(WindowsSpoolerComponent.IsBluetoothPort(strportName)))
				{
					throw new InvalidPortException();
				}
			}
			catch (Exception)
			{
				throw new InvalidPortException();
			}
		}

		/// <summary>
		/// Switch to dump mode.
		/// </summary>
		/// <param name="pObjPrinter">Selected printer.</param>
		/// <param name="pObjModelDescription">Model description.</param>
		/// <returns>Result.</returns>
		public async Task<bool> SwitchToDumpMode(Printer pObjPrinter, ModelDescription pObjModelDescription)
		{
			// Unlike the using-based methods, this method creates its streams in the try and
			// disposes them in finally. Communication errors therefore show a dialog and return
			// false rather than throwing. CheckPort sits outside the try, so a bad port still
			// throws.
			CheckPort(pObjPrinter, pObjModelDescription);
			var blnResult = false;
			// Declared null up front so that finally disposes only what was created before any
			// failure; the ?. calls skip the rest.
			Stream objIOstream = null;
			Stream objVacuumStream = null;
			BinaryReader objReader = null;
			BinaryReader objVacuumReader = null;
			BinaryWriter objWriter = null;
			try
			{
				objIOstream = _spoolerService.CreateStream(pObjPrinter, false);
				objVacuumStream = _spoolerService.CreateStream(pObjPrinter, true);
				objVacuumReader = new BinaryReader(objVacuumStream);
				objReader = new BinaryReader(objIOstream);
				objWriter = new BinaryWriter(objIOstream);

				var objDeviceCommunicator = new DeviceCommunicator(objVacuumReader, objReader, objWriter);
				var modelInfo = CreateModelInfo(pObjModelDescription);
				blnResult = await objDeviceCommunicator.SwitchToDumpModeAsync(modelInfo);
				// A false result and a thrown exception both show the same error dialog, and the
				// method returns false in both cases.
				if (blnResult == false)
				{
					new MessageDialogServiceHolder().GetService().ShowMessageDialogError("SendFunctionCommandError");
				}
			}
			catch (Exception)
			{
				new MessageDialogServiceHolder().GetService().ShowMessageDialogError("SendFunctionCommandError");
			}
			finally
			{
				objIOstream?.Dispose();
				objVacuumStream?.Dispose();
				objReader?.Dispose();
				objVacuumReader?.Dispose();
				objWriter?.Dispose();
				// Here the forced collection runs on every path, after all streams, readers and
				// the writer are disposed.
				GC.Collect();
			}
			return blnResult;
		}

		/// <summary>
		/// Check printer information.
		/// </summary>
		/// <param name="pObjPrinter">Selected printer.</param>
		/// <param name="pCheckingOptions">Checking options.</param>
		/// <param name="pObjModelDescription">Model description.</param>
		/// <returns>Printer Information.</returns>
		public async Task<List<KeyValuePair<string, Value>>> CheckPrinterInfo(Printer pObjPrinter, IEnumerable<string> pCheckingOptions, ModelDescription pObjModelDescription)
		{
			// Returns the communicator's list of values for the requested options, or null on any
			// failure after the port check. The error dialog is shown only after cleanup in
			// finally. A null list returned by the communicator gets the same dialog.
			CheckPort(pObjPrinter, pObjModelDescription);

			List<KeyValuePair<string, Value>> objSettingsList = null;
			Stream objIOstream = null;
			Stream objVacuumStream = null;
			BinaryReader objReader = null;
			BinaryReader objVacuumReader = null;
			BinaryWriter objWriter = null;
			try
			{
				objIOstream = _spoolerService.CreateStream(pObjPrinter, false);
				objVacuumStream = _spoolerService.CreateStream(pObjPrinter, true);
				objVacuumReader = new BinaryReader(objVacuumStream);
				objReader = new BinaryReader(objIOstream);
				objWriter = new BinaryWriter(objIOstream);

				var objDeviceCommunicator = new DeviceCommunicator(objVacuumReader, objReader, objWriter);
				var modelInfo = CreateModelInfo(pObjModelDescription);
				objSettingsList = await objDeviceCommunicator.CheckPrinterInfoAsync(pCheckingOptions, modelInfo);
			}
			catch (Exception)
			{
				// Resetting to null is how the catch signals failure to the dialog check below.
				objSettingsList = null;
			}
			finally
			{
				objIOstream?.Dispose();
				objVacuumStream?.Dispose();
				objReader?.Dispose();
				objVacuumReader?.Dispose();
				objWriter?.Dispose();
				GC.Collect();
			}
			if (objSettingsList == null)
			{
				new MessageDialogServiceHolder().GetService().ShowMessageDialogError("SendFunctionCommandError");
			}
			return objSettingsList;
		}
		/// <summary>
		/// Neither checks the port nor reports errors. Any exception, including stream creation,
		/// returns false, so false covers both a negative answer and a failed exchange.
		/// </summary>
		public async Task<bool> CheckIsLot6Model(Printer printer, ModelDescription modelDescription)
		{
			bool result = false;
			try
			{
				using (var iostream = _spoolerService.CreateStream(printer, false))
				using (var vacuumStream = _spoolerService.CreateStream(printer, true))
				using (var objReader = new BinaryReader(iostream))
				using (var objWriter = new BinaryWriter(iostream))
				using (var vacuumReader = new BinaryReader(vacuumStream))
				{
					var communicator = new DeviceCommunicator(vacuumReader, objReader, objWriter);
                    var modelInfo = CreateModelInfo(modelDescription);
					result = await communicator.CheckIsLot6ModelAsync(modelInfo);
					GC.Collect();
				}
			}
			catch (Exception)
			{
				return false;
			}
			return result;
		}

		/// <summary>
		/// Function handle convert bin file to blf file
		/// </summary>
		/// <param name="pStrBinFile">Path the source bin file</param>
		/// <param name="pStrFilePath">Path the destination blf file</param>
		/// <param name="pModelDescription">Model description of the printer</param>
		/// <param name="pStrSpecialError">Special error message key</param>
		/// <returns>Result</returns>
		private static bool ConvertBinFileToBLFFile(string pStrBinFile,
			string pStrFilePath,
			ModelDescription pModelDescription, ref string pStrSpecialError)
		{
			// Converts in two steps, from .bin to pd3 and from pd3 to BLF, using a temporary pd3
			// file. It sets pStrSpecialError only when the converter rejects the model string.
			var blnResult = false;
			// The model code and series code are each converted to int and formatted as two
			// uppercase hex digits, model code first. For example, a series code of '0' converts
			// to 48 and gives "30", so a model code converting to 10 yields "0A30".
			var model = $"{Convert.ToInt32(pModelDescription.ModelCode):X2}{Convert.ToInt32(pModelDescription.SeriesCode):X2}";

			using (var converter = new TrCnv())
			{
				// When initialization fails, no temporary file is created and the result stays
				// false with the special error key set.
				if (converter.Initialize(model))
				{
					// Path.GetTempFileName creates an empty file on disk. It is deleted below
					// whether either conversion step succeeded or not.
					string strPd3File = Path.GetTempFileName();
					if (converter.CnvBinToPd3(pStrBinFile, strPd3File))
					{
						// The BLF step runs only if the pd3 step succeeded, and the result becomes
						// true only when both succeed.
						if (converter.CnvPd3ToBlf(strPd3File, pStrFilePath))
						{
							blnResult = true;
						}
					}
					File.Delete(strPd3File);
				}
				else
				{
					pStrSpecialError = "GeneralSaveFileError";
				}
			}

			return blnResult;
		}
		#endregion
	}
}
