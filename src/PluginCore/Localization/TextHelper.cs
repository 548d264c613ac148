using System;
using System.Resources;
using System.Reflection;

namespace PluginCore.Localization
{
    /// <summary>
    /// Looks up localized strings in the embedded resources for the current locale.
    /// </summary>
    public class TextHelper
    {
        private static ResourceManager resourceManager;
        private static LocaleVersion storedLocale;

        public static string GetString(string key)
        {
            String value;

            LocaleVersion locale = LocaleVersion.en_US;
            // Before the settings are loaded, lookups fall back to en_US.
            if (LORBEREX.MainForm.AppSettings != null)
                locale = LORBEREX.MainForm.AppSettings.LocaleVersion;

            // load new resources when needed
            if (resourceManager == null || locale != storedLocale)
            {
                // The manager is rebuilt only when the locale changes. The resource name ends with
                // the locale name, e.g. "LORBEREX.PluginCore.Resources.en_US".
                storedLocale = locale;
                string res_name = "LORBEREX.PluginCore.Resources." + storedLocale;
                resourceManager = new ResourceManager(res_name, Assembly.GetExecutingAssembly());
            }

            // Lookup order: caller-prefixed key, bare key, then three fixed prefixes. The first
            // hit wins, and the result is never null.
            string caller = Assembly.GetCallingAssembly().GetName().Name; // Get calling assembly
            value = resourceManager.GetString(caller + "." + key);    // Look in calling assembly
            if (value == null) value = resourceManager.GetString(key);    // Look in this assembly

            if (value == null) value = resourceManager.GetString("SMS_Database." + key);   // Look in Main
            if (value == null) value = resourceManager.GetString("LORBEREX." + key);   // Look in Main
            if (value == null) value = resourceManager.GetString("ProjectManager." + key);   // Look in ProjectManager
            if (value == null) value = String.Empty;

            return value;
        }

        /// <summary>Treats the string as a key and returns the translated and stripped string</summary>
        public static string GetStrippedLocalizedString(string key)
        {
            // The prefix is added here because, inside GetString, the calling assembly is this
            // one.
            string caller = Assembly.GetCallingAssembly().GetName().Name; // Get calling assembly
            key = caller + "." + key;
            string text = GetString(key);
            // "Open (&O)..." becomes "Open " (the trailing space is kept). "&Save..." becomes
            // "Save".
            int hasMnemonic = text.IndexOf("(&");
            if (hasMnemonic >= 0) text = text.Substring(0, hasMnemonic);
            else text = text.Replace("&", "");
            text = text.Replace("...", "");
            return text;
        }
    }
}
