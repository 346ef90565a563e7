/*
 * Shows Windows open and save dialogs whose filters are built from localized display names. Each
 * method reads InitialSettings afresh, so a dialog starts in the folder that was last stored.
 * After the user confirms a file, its folder is written back through InitialSettingsComponent.
 * SaveFileWithDialog first shows any export notices from AggregateConfigurations, then writes the
 * driver name, per-tab disable flags and setting values to the chosen file as indented text lines.
 */
using DeviceSettingsTool.App.Models;
using DeviceSettingsTool.App.Models.Components;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.App.Models.Services;
using DeviceSettingsTool.App.ViewModels.DisplayName;
using DeviceSettingsTool.App.ViewModels.Services;
using DeviceSettingsTool.App.Views;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace DeviceSettingsTool.App.ViewModels.Components
{
	public class FileDialogComponent : IFileDialogService
	{
		public FileDialogComponent()
		{
		}

		public string PickFileWithDialog(IReadOnlyList<string> fileTypeOptions)
		{
			var dialog = new OpenFileDialog();
			InitialSettings s = new InitialSettingsServiceHolder().GetService().GetInitialSettings();
			foreach (var s1 in fileTypeOptions)
			{
				// Filter starts empty, so the first option is added without a separator and each
				// later one is joined with "|": two options A and B give "A|B".
				dialog.Filter = dialog.Filter == "" ? dialog.Filter + Find(s1) : dialog.Filter + "|" + Find(s1);
			}
			dialog.InitialDirectory = s.FileDialogPath;
			if (dialog.ShowDialog() == true)
			{
				var Ins = new InitialSettingsComponent();
				// Only the folder of the picked file is stored; the current
				// DoNotShowFetchErrorAtStartup value is passed back unchanged so that flag keeps
				// its value.
				Ins.WriteConfig(s.DoNotShowFetchErrorAtStartup, Path.GetDirectoryName(dialog.FileName), AppDataDirectory());
				return dialog.FileName;
			}
			// An empty string means the dialog was cancelled, unlike GetPathWithDialog, which
			// returns null.
			return "";
		}
		public bool SaveFileWithDialog(IReadOnlyList<string> fileTypeOptions, string outputName, string driverName, IEnumerable<KeyValuePair<string, bool>> disableChecks, IEnumerable<KeyValuePair<string, Command.Value>> settings)
		{

			var mWindow = Application.Current.MainWindow;
			// The notices appear before the dialog opens, so they are shown even if the user then
			// cancels.
			ShowInfoAboutSettings(settings, mWindow, FunctionName.Export);

			var dialog = new SaveFileDialog();
			InitialSettings s = new InitialSettingsServiceHolder().GetService().GetInitialSettings();
			foreach (var s1 in fileTypeOptions)
			{
				dialog.Filter = dialog.Filter == "" ?
					dialog.Filter + DisplayNameRepository.Find(s1, System.Globalization.CultureInfo.CurrentCulture) :
					dialog.Filter + "|" + DisplayNameRepository.Find(s1, System.Globalization.CultureInfo.CurrentCulture);
			}
			dialog.InitialDirectory = s.FileDialogPath;
			dialog.FileName = outputName;
			if (dialog.ShowDialog() == false)
			{
				return false;
			}

			var Ins = new InitialSettingsComponent();
			Ins.WriteConfig(s.DoNotShowFetchErrorAtStartup, Path.GetDirectoryName(dialog.FileName), AppDataDirectory());

			Stream stream = null;
			try
			{
				stream = dialog.OpenFile();
				using (StreamWriter sr = new StreamWriter(stream))
				{
					// Once the StreamWriter owns the stream, the local reference is cleared so
					// finally does not dispose it a second time. If the StreamWriter constructor
					// throws, stream is still set and finally disposes it.
					stream = null;
					ExportSettings(driverName, disableChecks, settings, sr);
				}
				return true;
			}
			catch (System.Exception)
			{
				// Any exception while opening or writing the file ends here with a localized error
				// box and a false result.
				MessageBoxEx.Show(mWindow, Find("SaveFileError"), Find("DeviceSettings"), MessageBoxButton.OK, MessageBoxImage.Error);
				return false;
			}
			finally
			{
				stream?.Dispose();
			}
		}

		public static void ShowInfoAboutSettings(IEnumerable<KeyValuePair<string, Command.Value>> settings, Window owner, FunctionName function)
		{
			var messages = AggregateConfigurations.ExportMessages(settings, function);
			if (messages.Count() > 0)
			{
				// Starting from null is fine because string concatenation treats null as empty;
				// each message is followed by a blank line.
				string apText = null;
				foreach (var command in messages)
				{
					apText += Find(command) + "\r\n\r\n";
				}
				MessageBoxEx.Show(owner, apText, Find("DeviceSettings"), MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}

		private static void ExportSettings(string driverName, IEnumerable<KeyValuePair<string, bool>> disableChecks, IEnumerable<KeyValuePair<string, Command.Value>> settings, StreamWriter sr)
		{
			// Example output: "Name: X", "DisableChecks:", "  Tabs:", "  - Name: T", "
			// DisableCheck: True", then "Settings:", "  Options:" and one Name/Value pair per
			// setting.
			sr.Write("Name: " + driverName + "\r\n");
			sr.Write("DisableChecks: \r\n");
			sr.Write("  Tabs:" + "\r\n");
			foreach (var disableCheck in disableChecks)
			{
				sr.Write("  - Name: " + disableCheck.Key + "\r\n");
				sr.Write("    DisableCheck: " + disableCheck.Value.ToString() + "\r\n");
			}
			sr.Write("Settings:" + "\r\n");
			sr.Write("  Options:" + "\r\n");
			foreach (var setting in settings)
			{
				// SetClock entries are never written to the export.
				if (setting.Key == "SetClock")
				{
					continue;
				}

				sr.Write("  - Name: " + setting.Key + "\r\n");
				sr.Write("    Value: " + setting.Value.ToString() + "\r\n");
			}
		}

		public string GetPathWithDialog(IReadOnlyList<string> fileTypeOptions, string outputName)
		{
			var mWindow = Application.Current.MainWindow;
			var dialog = new SaveFileDialog();
			InitialSettings s = new InitialSettingsServiceHolder().GetService().GetInitialSettings();
			foreach (var s1 in fileTypeOptions)
			{
				dialog.Filter = dialog.Filter == "" ?
					dialog.Filter + DisplayNameRepository.Find(s1, System.Globalization.CultureInfo.CurrentCulture) :
					dialog.Filter + "|" + DisplayNameRepository.Find(s1, System.Globalization.CultureInfo.CurrentCulture);
			}
			dialog.InitialDirectory = s.FileDialogPath;
			dialog.FileName = outputName;
			if (dialog.ShowDialog() == true)
			{
				var Ins = new InitialSettingsComponent();
				Ins.WriteConfig(s.DoNotShowFetchErrorAtStartup, Path.GetDirectoryName(dialog.FileName), AppDataDirectory());
				return dialog.FileName;
			}
			// Null on cancel; callers must check for it before using the path.
			return null;
		}

		private static string Find(string id)
		{
			return DisplayNameRepository.Find(id, System.Globalization.CultureInfo.CurrentCulture);
		}

		// app data folder path
		private static string AppDataDirectory()
		{
			return Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "ExampleVendor\\DeviceSettingsTool");
		}
	}
}
