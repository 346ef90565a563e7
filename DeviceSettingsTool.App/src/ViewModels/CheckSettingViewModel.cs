/*
 * Builds a read-only summary of a device's current settings for display and saving to a file. The
 * constructor walks the model's layout (tabs, then panels, then child panels) and, for each panel,
 * looks up its value in the settings pairs and localized labels through Find. Each row goes into
 * two parallel outputs: the Text string, with tab-separated lines ending in CRLF, and the Settings
 * list of name/value rows. SaveCommand later writes only Text to a path picked through a file
 * dialog, so Text must be fully built in the constructor before a save is run.
 */
using DeviceSettingsTool.App.Models;
using DeviceSettingsTool.App.Models.Configurations;
using DeviceSettingsTool.App.Models.Configurations.UI;
using DeviceSettingsTool.App.ViewModels.Components;
using DeviceSettingsTool.App.ViewModels.DisplayName;
using DeviceSettingsTool.App.ViewModels.Services;
using DeviceSettingsTool.App.Views.Component;
using DeviceSettingsTool.Command;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive;
using ReactiveUI;

namespace DeviceSettingsTool.App.ViewModels
{
    public class CheckSettingViewModel : ReactiveObject
    {
        /// <summary>
        /// One displayed row; tab header rows and the first line of a split reference-point entry
        /// carry an empty Value.
        /// </summary>
        public class Setting
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// Passes a null model description, so the main constructor returns right after creating
        /// the commands and an empty Settings list, and Text stays null.
        /// </summary>
        public CheckSettingViewModel() : this(null, null, null, true)
        {
        }

        public CheckSettingViewModel(
            ModelDescription modelDescription,
            IEnumerable<KeyValuePair<string, bool>> disablechecks,
            IEnumerable<KeyValuePair<string, Value>> settings,
            bool isAdminister)
        {
            OKCommand = ReactiveCommand.Create(() => { });
            // The lambda captures the constructor's modelDescription, whose OutputName becomes the
            // suggested file name, and uses a new FileDialogComponent as the dialog service.
            SaveCommand = ReactiveCommand.Create(() => { SaveSettings(modelDescription, new FileDialogComponent()); });

            // A single tab character separates a label from its value in each Text line.
            var separator = new string('\t', 1);
            // Chosen once from the current region; it decides both the unit and the decimal format
            // of every FloatUpDown row.
            var metric = RegionInfo.CurrentRegion.IsMetric;
            Settings = new List<Setting>();
            // The parameterless constructor has no model description, so it lists nothing.
            if (modelDescription == null)
            {
                return;
            }

            foreach (Tab item in modelDescription.Layout.Tabs)
            {
                // FirstOrDefault yields a default pair (Value false) when the tab has no entry, so
                // tabs not listed in disablechecks are kept.
                if (disablechecks.FirstOrDefault(x => x.Key == item.Name).Value)
                {
                    continue;
                }

                // The management tab is listed only when isAdminister is true.
                if ((item.Name == "ManagementTab") && !isAdminister)
                {
                    continue;
                }

                // Text starts as null; C# string concatenation treats null as empty, so the first
                // header begins the string.
                Text = Text + "---" + Find(item.Name) + "------------" + ("\r\n");
                Settings.Add(new Setting() { Name = "---" + Find(item.Name) + "------------", Value = "" });

                foreach (Panel tabChild in item.Children)
                {
                    foreach (Panel child in tabChild.Children)
                    {
                        // Default pair (null key and value) when no setting matches this panel;
                        // the cases below handle that differently.
                        var keyValuePair = settings.FirstOrDefault(x => x.Key == child.Name);

                        switch (child.Type)
                        {
                            // These panel types produce no row.
                            case PanelType.DateTime:
                            case PanelType.TextBlock:
                                break;
                            case PanelType.ComboBoxWithDateTime:
                                {
                                    // Every setting whose key contains the panel name is listed,
                                    // so a panel named "Clock" would also pick up "ClockMode" or
                                    // "Clock_Zone" in the order settings enumerates them. Nothing
                                    // is listed when the matched key is "SetClock".
                                    if (keyValuePair.Key != "SetClock")
                                    {
                                        foreach (var item1 in settings.Where(x => x.Key.Contains(child.Name)).ToList())
                                        {
                                            // The option label is looked up by key, underscore and
                                            // value, e.g. key "Mode" with value 2 looks up
                                            // "Mode_2".
                                            Text = Text + Find(item1.Key) + separator + Find(item1.Key + "_" + item1.Value.ToString()) + ("\r\n");
                                            Settings.Add(new Setting() { Name = Find(item1.Key), Value = Find(item1.Key + "_" + item1.Value.ToString()) });
                                        }
                                    }
                                    break;
                                }
                            case PanelType.CheckBoxList:
                                {
                                    Text = Text + Find(child.Name) + separator;
                                    // Substring matching on the panel name collects each checkbox
                                    // setting of the list.
                                    var objList = settings.Where(x => x.Key.Contains(child.Name)).ToList();
                                    var value = "";
                                    foreach (var item1 in objList)

                                    {
                                        // Only entries whose value prints as "1" are named; the
                                        // others are left out. The value keeps a trailing ", "
                                        // after the last name and is empty when none match.
                                        if (item1.Value.ToString() == "1")
                                        {
                                            Text = Text + Find(item1.Key) + ", ";
                                            value = value + Find(item1.Key) + ", ";
                                        }

                                    }
                                    Text = Text + ("\r\n");
                                    // The row is added even when no checkbox matched.
                                    Settings.Add(new Setting() { Name = Find(child.Name), Value = value });

                                    break;
                                }
                            case PanelType.FloatUpDown:
                                {
                                    // Metric regions show one decimal in millimetres, others two
                                    // decimals in inches; e.g. 2.5 mm is shown as "2.5 (mm)".
                                    var unit = metric ? " (mm)" : " (inch)";
                                    var format = metric ? "F1" : "F2";
                                    float value;
                                    if (keyValuePair.Key == "TearAdjustWidth")
                                    {
                                        // This setting is held in tenths of a millimetre, not in
                                        // dots: a stored 25 becomes 2.5 mm, or in non-metric
                                        // regions 2.5 mm is passed to ConvertMmIntoInch.
                                        value = (float)(metric ? keyValuePair.Value.AsInteger().Value / 10.0 : Calculation.ConvertMmIntoInch((float)(keyValuePair.Value.AsInteger().Value / 10.0)));

                                    }
                                    else
                                    {
                                        // Other float settings are stored in dots and converted
                                        // using the model's Resolution.
                                        value = metric ? Calculation.ConvertDotIntoMm(keyValuePair.Value.AsInteger().Value, modelDescription.Resolution) : Calculation.ConvertDotIntoInch(keyValuePair.Value.AsInteger().Value, modelDescription.Resolution);
                                    }
                                    // The width entry emits a header row with the main label and
                                    // an empty value, then an indented row with its sub-name and
                                    // the value. The length entry below emits only the indented
                                    // row, so when it comes after the width in the layout both sit
                                    // under one header.
                                    if (keyValuePair.Key == "PrintingReferencePointAdjustmentWidth")
                                    {
                                        Text = Text + Find(keyValuePair.Key) + " " + ("\r\n");
                                        Settings.Add(new Setting() { Name = Find(keyValuePair.Key), Value = "" });

                                        // Replace strips the "({0})" placeholder from the
                                        // localized label, since no argument is formatted into it
                                        // here.
                                        Text = Text + " " + Find(keyValuePair.Key + "_SubName").Replace("({0})", "") + separator + value.ToString(format) + unit + ("\r\n");
                                        Settings.Add(new Setting() { Name = " " + Find(keyValuePair.Key + "_SubName").Replace("({0})", ""), Value = value.ToString(format) + unit });

                                    }
                                    else if (keyValuePair.Key == "PrintingReferencePointAdjustmentLength")
                                    {
                                        Text = Text + " " + Find(keyValuePair.Key + "_SubName").Replace("({0})", "") + separator + value.ToString(format) + unit + ("\r\n");
                                        Settings.Add(new Setting() { Name = " " + Find(keyValuePair.Key + "_SubName").Replace("({0})", ""), Value = value.ToString(format) + unit });
                                    }
                                    else
                                    {
                                        Text = Text + Find(keyValuePair.Key).Replace("({0})", "") + separator + value.ToString(format) + unit + ("\r\n");
                                        Settings.Add(new Setting() { Name = Find(keyValuePair.Key).Replace("({0})", ""), Value = value.ToString(format) + unit });
                                    }
                                    break;
                                }
                            case PanelType.FileBrowse:
                                {
                                    // The "ProgramSettings" option also shows the path stored
                                    // under the panel name plus "_FilePath"; the null-conditional
                                    // leaves path null when that entry is missing, which
                                    // concatenates as empty.
                                    if (keyValuePair.Value == "ProgramSettings")
                                    {
                                        var path = settings.FirstOrDefault(x => x.Key == child.Name + "_FilePath").Value?.ToString();
                                        Text = Text + Find(keyValuePair.Key) + separator + Find(keyValuePair.Key + "_" + keyValuePair.Value.ToString());
                                        Text = Text + separator + path + ("\r\n");
                                        Settings.Add(new Setting() { Name = Find(keyValuePair.Key), Value = Find(keyValuePair.Key + "_" + keyValuePair.Value.ToString()) + " " + path });
                                    }
                                    else
                                    {
                                        // The label is padded to 30 characters only in Text; the
                                        // Settings row keeps the unpadded label.
                                        Text = Text + Find(keyValuePair.Key).PadRight(30) + separator + ((Find(keyValuePair.Key + "_" + keyValuePair.Value.ToString()))) + ("\r\n");
                                        Settings.Add(new Setting() { Name = Find(keyValuePair.Key), Value = Find(keyValuePair.Key + "_" + keyValuePair.Value.ToString()) });
                                    }
                                    break;
                                }
                            case PanelType.ComboBox:
                                {
                                    if (keyValuePair.Key != null || keyValuePair.Value != null)
                                    {
                                        // A row is written only when the option label lookup
                                        // returns non-null.
                                        if (Find(keyValuePair.Key + "_" + keyValuePair.Value.ToString()) != null)
                                        {
                                            Text = Text + Find(keyValuePair.Key) + separator + (Find(keyValuePair.Key + "_" + keyValuePair.Value.ToString())) + ("\r\n");
                                            Settings.Add(new Setting() { Name = Find(keyValuePair.Key), Value = Find(keyValuePair.Key + "_" + keyValuePair.Value.ToString()) });
                                        }
                                    }
                                    break;
                                }
                            case PanelType.ComboBoxWithChild:
                                {
                                    if (keyValuePair.Key != null || keyValuePair.Value != null)
                                    {
                                        if (Find(keyValuePair.Key + "_" + keyValuePair.Value.ToString()) != null)
                                        {
                                            Text = Text + Find(keyValuePair.Key) + separator + (Find(keyValuePair.Key + "_" + keyValuePair.Value.ToString())) + ("\r\n");
                                            Settings.Add(new Setting() { Name = Find(keyValuePair.Key), Value = Find(keyValuePair.Key + "_" + keyValuePair.Value.ToString()) });
                                        }

                                        // Only child panels of ComboBox type are listed, each with
                                        // its own setting lookup and the same key_value label
                                        // lookup as the parent.
                                        foreach (var objChildItem in child.Children)
                                        {
                                            if (objChildItem.Type == PanelType.ComboBox)
                                            {
                                                var keyValuePair1 = settings.FirstOrDefault(x => x.Key == objChildItem.Name);
                                                if (keyValuePair1.Key != null || keyValuePair1.Value != null)
                                                {
                                                    if (Find(keyValuePair1.Key + "_" + keyValuePair1.Value.ToString()) != null)
                                                    {
                                                        Text = Text + Find(keyValuePair1.Key) + separator + (Find(keyValuePair1.Key + "_" + keyValuePair1.Value.ToString())) + ("\r\n");
                                                        Settings.Add(new Setting() { Name = Find(keyValuePair1.Key), Value = Find(keyValuePair1.Key + "_" + keyValuePair1.Value.ToString()) });
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    break;
                                }
                            default:
                                {
                                    // Other panel types show the raw value text instead of a
                                    // localized option label.
                                    Text = Text + Find(keyValuePair.Key) + separator + keyValuePair.Value.ToString() + ("\r\n");
                                    Settings.Add(new Setting() { Name = Find(keyValuePair.Key), Value = keyValuePair.Value.ToString() });
                                    break;
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only a property here; the constructor and SaveSettings use their own modelDescription
        /// argument instead.
        /// </summary>
        public ModelDescription ModelDescription { get; set; }

        /// <summary>
        /// Has no change notification, unlike the properties below.
        /// </summary>
        public string Text { get; set; }

        List<Setting> _settings;
        /// <summary>
        /// RaiseAndSetIfChanged notifies only when the list reference is replaced; the
        /// constructor's Add calls on the existing list raise nothing.
        /// </summary>
        public List<Setting> Settings
        {
            get => _settings;
            set => this.RaiseAndSetIfChanged(ref _settings, value);
        }

        ReactiveCommand<Unit, Unit> _okCommand;
        /// <summary>
        /// Created with an empty action.
        /// </summary>
        public ReactiveCommand<Unit, Unit> OKCommand
        {
            get => _okCommand;
            set => this.RaiseAndSetIfChanged(ref _okCommand, value);
        }

        ReactiveCommand<Unit, Unit> _saveCommand;
        public ReactiveCommand<Unit, Unit> SaveCommand
        {
            get => _saveCommand;
            set => this.RaiseAndSetIfChanged(ref _saveCommand, value);
        }

        /// <summary>
        /// Any exception, including the one thrown when the dialog returns no path, is caught and
        /// ignored, so a cancelled dialog ends silently with no message.
        /// </summary>
        public void SaveSettings(ModelDescription modelDescription, IFileDialogService fileDialogService)
        {
            try
            {
                // These filter entries and OutputName are handed to the dialog service as given.
                var filter = new List<string>() { "Save_TextFiles", "Save_AllFiles" };
                var filePath = fileDialogService.GetPathWithDialog(filter, modelDescription.OutputName);
                if (filePath == null)
                {
                    throw new Exception("Failed get file path");
                }
                // Writes the Text string, not the Settings list; the error dialog is shown only
                // when WriteSettings reports failure.
                if (!this.WriteSettings(this.Text, filePath))
                    new MessageDialogServiceHolder().GetService().ShowMessageDialogError("SaveFileError");

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns false when opening or writing the file throws and true otherwise; a StreamWriter
        /// opened on a path overwrites an existing file.
        /// </summary>
        public bool WriteSettings(string text, string filePath)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(filePath))
                {
                    writer.Write(text);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Resolves a display-name id for the current UI culture through DisplayNameRepository;
        /// every label and option text above goes through it.
        /// </summary>
        private static string Find(string id)
        {
            return DisplayNameRepository.Find(id, CultureInfo.CurrentCulture);
        }
    }

}
