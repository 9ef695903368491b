using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core {
    ///<summary>
    /// Provides the ability to get/set configuration settings for the
    /// API. The configuration settings that are available are:
    /// AHFSXMLRootDirectory, PEMXMLRootDirectory, DBConnectionString,
    /// DBConnectionProvider, DBParameterSymbol, DBSQLTraceFile, 
    /// DBSQLTraceOn, GALRITIX_DISPENSING_COST_ITEM. GALRITIX_DISPENSING_COST_ACCESSING, 
    /// GALRITIX_DISPENSING_COST_SPLIT
    /// </summary>
    public static class Config {

        private static readonly string InvalidSettingMessage =
            Utilities.GetResourceMessageString("Config_InvalidSettingName");

        static IDictionary settings = new Hashtable();

        /// <summary>
        /// Only names listed here can be set through SetSetting. Their values are the defaults used
        /// when no other source supplies one.
        /// </summary>
        static IDictionary validSettings = new Hashtable() {
            {"AHFSXMLRootDirectory", "" }, 
            {"PEMXMLRootDirectory", "" }, 
            {"DBParameterSymbol", "@"}, 
            {"DBSQLTraceFile", "" }, 
            {"DBSQLTraceOn", "false" },
            {"GALRITIX_DISPENSING_COST_ITEM", "1" },
            {"GALRITIX_DISPENSING_COST_ACCESSING", "2" },
            {"GALRITIX_DISPENSING_COST_SPLIT", "3" },
            {"DosingFrequencyInterval_QShiftValue", "3" },
        };

        /// <summary>
        /// Returns whether a setting exists or not.
        /// </summary>
        /// <param name="settingName">
        /// The name of the setting to retrieve.
        /// </param>
        /// <returns>
        /// Boolean - True if setting exists, False otherwise
        /// </returns>
        public static bool HasSetting(string settingName) {
            return GetAllSettings().ContainsKey(settingName);
        }

        /// <summary>
        /// Return setting specified by name.
        /// </summary>
        /// <param name="settingName">
        /// The name of the setting to retrieve.
        /// </param>
        /// <returns>
        /// The string value of the setting.
        /// </returns>
        public static string GetSetting(string settingName) {

            // Lookup order: a value set through SetSetting, then the DBConnection connection
            // string for the two DB names, then appSettings, then the default. An empty string
            // counts as missing at each stage.
            string settingValue = null;
            settingValue = GetPropertySetting(settingName);

            if (!String.IsNullOrEmpty(settingValue)) {
                return settingValue;
            }

            if ("DBConnectionString".Equals(settingName)) {
                if (ConfigurationManager.ConnectionStrings["DBConnection"] != null) {
                    settingValue = ConfigurationManager.ConnectionStrings["DBConnection"].ConnectionString;
                }
            } else if ("DBConnectionProvider".Equals(settingName)) {
                if (System.Configuration.ConfigurationManager.ConnectionStrings["DBConnection"] != null) {
                    settingValue = System.Configuration.ConfigurationManager.ConnectionStrings["DBConnection"].ProviderName;
                }
            } else {
                settingValue = ConfigurationManager.AppSettings[settingName];
            }

            // An unlisted name with no configured value returns null.
            if (String.IsNullOrEmpty(settingValue) && validSettings.Contains(settingName)) {
                settingValue = validSettings[settingName] as string;
            }

            return settingValue;
        }

        /// <summary>
        /// Return setting specified by name. The object is guaranteed not null.
        /// </summary>
        /// <param name="settingName">
        /// The name of the setting to retrieve.
        /// </param>
        /// <exception cref="System.ArgumentException">
        /// If the setting specified by the setting name is not found.
        /// </exception>
        /// <returns>
        /// The string value of the setting.
        /// </returns>
        public static string GetSettingX(string settingName) {
            string settingValue = GetSetting(settingName);
            // Only null throws. A listed setting whose default is empty, such as
            // AHFSXMLRootDirectory, returns "" without an exception.
            if (settingValue == null) {
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, InvalidSettingMessage, settingName));
            }

            return settingValue;
        }

        /// <summary>
        /// Sets the setting specified by name and value.
        /// </summary>
        /// <param name="settingName">
        /// The name of the setting to set.
        /// </param>
        /// <param name="settingValue">
        /// The value to set.
        /// </param>
        public static void SetSetting(string settingName, string settingValue) {
            // Unlisted names, including DBConnectionString and DBConnectionProvider, are ignored
            // without an error.
            if (!validSettings.Contains(settingName)) {
                return;
            }

            if (settings.Contains(settingName)) {
                settings[settingName] = settingValue;
            } else {
                settings.Add(settingName, settingValue);
            }
        }

        /// <summary>
        /// Gets the setting from the API class settings
        /// </summary>
        /// <param name="settingName"></param>
        /// <returns></returns>
        private static string GetPropertySetting(string settingName) {
            if (!settings.Contains(settingName)) {
                return null;
            }

            return (string)settings[settingName];
        }

        /// <summary>
        /// Returns all settings used by APIBasic and their values. May be null.
        /// </summary>
        /// <returns>
        /// Dictionary of settings and values.
        /// </returns>
        public static Dictionary<string, string> GetAllSettings() {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            // Values set in code come first. appSettings keys are added only when they are listed
            // in validSettings and not already present.
            dictionary = settings.Cast<DictionaryEntry>().ToDictionary(kvp => (string)kvp.Key, kvp => (string)kvp.Value);
            
            foreach (string key in System.Configuration.ConfigurationManager.AppSettings.AllKeys) {
                if (!dictionary.ContainsKey(key) && validSettings.Contains(key)) {
                    dictionary.Add(key, ConfigurationManager.AppSettings[key]);
                }
            }

            // The connection string held by the data connection takes precedence over the one in
            // the configuration file.
            if (DataConnectionDIF4.DbConnectionString != null && !string.IsNullOrEmpty(DataConnectionDIF4.DbConnectionString)) {
                dictionary.Add("DBConnection", DataConnectionDIF4.DbConnectionString);
            } else {
                if (ConfigurationManager.ConnectionStrings["DBConnection"] != null) {
                dictionary.Add("DBConnection", ConfigurationManager.ConnectionStrings["DBConnection"].ToString());
                }
            }

            // Defaults are added last, so they never replace a value found above.
            foreach (DictionaryEntry de in validSettings) {
                if (!dictionary.ContainsKey(de.Key.ToString()))
                    dictionary.Add((string)de.Key, (string)de.Value);
            }
            return dictionary;
        }
    }
}
