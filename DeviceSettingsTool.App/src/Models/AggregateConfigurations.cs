/*
 * Flattens the key/value settings of a set of IConfigurationAggregatable sources into one
 * sequence, checks that sequence before use, and picks the warning message keys for export or
 * save. The KeyValuePair overloads skip sources whose IsApplySettings is false, while
 * AllKeyValuePair and Key take every source with its full output. Validate runs its checks in a
 * fixed order and reports the first failure by throwing. ExportMessages and the validators find
 * entries by key text, so they depend on the key names the sources emit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using DeviceSettingsTool.Command;
using DeviceSettingsTool.App.ViewModels;
using DeviceSettingsTool.App.ViewModels.Components;
using DeviceSettingsTool.App.Exceptions;
using DeviceSettingsTool.App.Models.Configurations;
using System.IO;
using WpfMessageBox = System.Windows.MessageBox;

namespace DeviceSettingsTool.App.Models
{
    /// <summary>
    /// 設定データ集約
    /// </summary>
    public static class AggregateConfigurations
    {

        /// <summary>
        /// 設定データコンバータ （表示用/設定取得用）
        /// </summary>
        /// <param name="aggregatables"></param>
        /// <returns></returns>
        public static IEnumerable<KeyValuePair<string, Value>> KeyValuePair(IEnumerable<IConfigurationAggregatable> aggregatables)
        {
            // Each applied source gives its partial set (argument false), and the pairs are joined
            // in source order; the query is deferred, so AggregateConfigurations runs again each
            // time the result is enumerated.
            return aggregatables.Where(a => a.IsApplySettings()).SelectMany(a => a.AggregateConfigurations(false), (a,keyvalue) => keyvalue);
        }

        public static IEnumerable<KeyValuePair<string, Value>> KeyValuePair(IEnumerable<IConfigurationAggregatable> aggregatables,bool isAllSettings)
        {
            // The caller chooses whether each applied source returns all its settings; passing
            // false gives the same result as the one-argument overload.
            return aggregatables.Where(a => a.IsApplySettings()).SelectMany(a => a.AggregateConfigurations(isAllSettings), (a, keyvalue) => keyvalue);
        }

        /// <summary>
        /// 設定データコンバータ （すべての設定取得用）
        /// </summary>
        /// <param name="aggregatables"></param>
        /// <returns></returns>
        public static IEnumerable<KeyValuePair<string, Value>> AllKeyValuePair(IEnumerable<IConfigurationAggregatable> aggregatables)
        {
            // IsApplySettings is not checked here, so every source adds its full set.
            return aggregatables.SelectMany(a => a.AggregateConfigurations(true), (a, keyvalue) => keyvalue);
        }

        /// <summary>
        /// キーのみ
        /// </summary>
        /// <param name="aggregatables"></param>
        /// <returns></returns>
        public static IEnumerable<string> Key(IEnumerable<IConfigurationAggregatable> aggregatables)
        {
            // Keys come from the full set of every source without the IsApplySettings filter, and
            // a key repeated across sources appears more than once.
            return aggregatables.SelectMany(a => a.AggregateConfigurations(true),(a,keyvalue) => keyvalue.Key);
        }


        /// <summary>
        /// 設定個別制御ステータスコンバータ
        /// </summary>
        /// <param name="aggregatables"></param>
        /// <returns></returns>
        public static IEnumerable<KeyValuePair<string, bool>> DisableCheck(IEnumerable<IConfigurationAggregatable> aggregatables)
        {
            // A null input gives null rather than an empty sequence; otherwise each source yields
            // exactly one pair.
            if (aggregatables != null)
            {
                return aggregatables.Select(a => a.AggregateDisableCheck());
            }
            return null;
        }

        public static bool Validate(IEnumerable<KeyValuePair<string, Value>> configurations)
        {
            // Each check throws on failure, so a missing tab stops validation before the password
            // or any key file is looked at.
            ValidateTabEnabled(configurations);
            ValidateAdminPassword(configurations);
            ValidateFeedKeyFile(configurations);
            ValideteFunctionKeyFile(configurations);
            ValidateMenuKeyFile(configurations);

            return true;

        }

        private static void ValidateTabEnabled(IEnumerable<KeyValuePair<string, Value>> configurations)
        {
            if (configurations != null)
            {
                // Throws when the sequence holds no entries, e.g. when the IsApplySettings filter
                // left out every source; a null sequence passes this check.
                if (configurations.Count() == 0) throw new NoTabsAreEnabledException();
            }
        }

        private static void ValidateAdminPassword(IEnumerable<KeyValuePair<string, Value>> configurations)
        {
            // If the key repeats, FirstOrDefault takes the first match; if it is absent, it gives
            // the default pair.
            var enablePassword = configurations.FirstOrDefault(x => x.Key == "AdminPassword");

            if (enablePassword.Value == "ON")
            {
                //入力あり
                var password = configurations.FirstOrDefault(x => x.Key == "AdminPassword_Password").Value;

                // The password must be exactly 4 characters: a missing entry, a null from
                // AsString, or a length such as 3 or 5 all throw.
                if (password == null || password.AsString()?.Length != 4)
                {
                    throw new InvalidPasswordException();
                }
            }
        }

        private static void ValideteFunctionKeyFile(IEnumerable<KeyValuePair<string, Value>> configurations)
        {
            var functionKey = configurations.FirstOrDefault(x => x.Key == "FunctionKeyFunction");

            // The key file is needed only when this function is set to ProgramSettings; any other
            // value skips every check below.
            if (functionKey.Value == "ProgramSettings")
            {
                string? path = configurations.FirstOrDefault(x => x.Key == "FunctionKeyFunction_FilePath").Value?.ToString();
                // A missing entry and an empty string both give the Empty error, before any file
                // is touched.
                if (path == null || path == "")
                {
                    throw new ReadKeyFileException("FunctionKeyFunction_Empty");
                }

                byte[] b = null;
                try
                {
                    // The whole file is read just to learn its size; any exception is replaced by
                    // the CannotRead error and the original one is dropped.
                    b = System.IO.File.ReadAllBytes(path);
                }
                catch
                {
                    throw new ReadKeyFileException("FunctionKeyFunction_CannotRead");
                }

                // The file itself may be at most 128 bytes; for example a 129-byte file is
                // rejected.
                if (b.Length > Constants.MaxFunctionKeyFileSize)
                {
                    throw new ReadKeyFileException("FunctionKeyFunction_SizeOver");
                }
            }


        }

        private static void ValidateFeedKeyFile(IEnumerable<KeyValuePair<string, Value>> configurations)
        {
            var feedKey = configurations.FirstOrDefault(x => x.Key == "FeedKeyFunction");

            if (feedKey.Value == "ProgramSettings")
            {
                string? path = configurations.FirstOrDefault(x => x.Key == "FeedKeyFunction_FilePath").Value?.ToString();
                if (path == null || path == "")
                {
                    throw new ReadKeyFileException("FeedKeyFunction_Empty");
                }

                byte[] b = null;
                try
                {
                    b = System.IO.File.ReadAllBytes(path);
                }
                catch
                {
                    throw new ReadKeyFileException("FeedKeyFunction_CannotRead");
                }

                // The feed key has a larger limit than the function and menu keys: files up to 256
                // bytes pass, and 257 bytes are rejected.
                if (b.Length > Constants.MaxFeedKeyFileSize)
                {
                    throw new ReadKeyFileException("FeedKeyFunction_SizeOver");
                }
            }


        }

        /// <summary>
        /// Follows the same steps as the other two key file checks, with MenuKeyFunction-prefixed
        /// error codes that tell which key failed.
        /// </summary>
        private static void ValidateMenuKeyFile(IEnumerable<KeyValuePair<string, Value>> configurations)
        {
            var menuKey = configurations.FirstOrDefault(x => x.Key == "MenuKeyFunction");

            if (menuKey.Value == "ProgramSettings")
            {
                string? path = configurations.FirstOrDefault(x => x.Key == "MenuKeyFunction_FilePath").Value?.ToString();
                if (path == null || path == "")
                {
                    throw new ReadKeyFileException("MenuKeyFunction_Empty");
                }

                byte[] b = null;
                try
                {
                    b = System.IO.File.ReadAllBytes(path);
                }
                catch
                {
                    throw new ReadKeyFileException("MenuKeyFunction_CannotRead");
                }

                // A file exactly at Constants.MaxMenuKeyFileSize passes; one byte more throws.
                if (b.Length > Constants.MaxMenuKeyFileSize)
                {
                    throw new ReadKeyFileException("MenuKeyFunction_SizeOver");
                }
            }
        }


        /// <summary>
        /// Message keys are added at most once each, in the order SetClock, Adjustment, Password;
        /// an empty list means there is nothing to warn about.
        /// </summary>
        public static IList<string> ExportMessages(IEnumerable<KeyValuePair<string, Value>> configurations, FunctionName function)
        {
            const string ContainSetClock = "ContainSetClock";
            const string ContainAdjustment = "ContainAdjustment";
            const string ContainPassword = "ContainPassword";

            List<string> messages = new List<string>();
            // Matching is by substring, so any key that contains SetClock counts, not only an
            // exact match.
            if (configurations.Where(x => x.Key.Contains("SetClock")).Count() > 0)
            {
                messages.Add(ContainSetClock);
            }

            // Only the save command can get the adjustment message; other functions never get it,
            // even when adjustment keys are present.
            if (function == FunctionName.SaveCommand)
            {
                if (IsIncludedAdjustmentSettings(configurations))
                {
                    messages.Add(ContainAdjustment);
                }
            }

            // Either AdminPassword or AdminPassword_Password matches, whatever its value.
            if (configurations.Where(x => x.Key.Contains("AdminPassword")).Count() > 0)
            {
                messages.Add(ContainPassword);
            }

            return messages;

        }

        /// <summary>
        /// True when any key contains LengthAdjustment, FullCutAdjustment or HalfCutAdjustment; one
        /// such key is enough.
        /// </summary>
        private static bool IsIncludedAdjustmentSettings(IEnumerable<KeyValuePair<string, Value>> configurations)
        {
            //設定に調整機能が含まれているか
            if (configurations.Where(x => x.Key.Contains("LengthAdjustment")).Count() > 0 || configurations.Where(x => x.Key.Contains("FullCutAdjustment")).Count() > 0 || configurations.Where(x => x.Key.Contains("HalfCutAdjustment")).Count() > 0)
            {
                return true;
            }

            return false;
        }
    }
}
