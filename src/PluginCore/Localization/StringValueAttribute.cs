using System;

namespace PluginCore.Localization
{
    /**
     * Enum value string
     * Simple enum holding a string value (used for i.e. resource identifiers)
     */
    [AttributeUsage(AttributeTargets.All)]
    public class StringValueAttribute : Attribute
    {
        private string value;

        /// <summary>
        /// Attaches a fixed string, such as a resource key, to a member or enum value. It is read
        /// back through Value.
        /// </summary>
        public StringValueAttribute(string value)
        {
            this.value = value;
        }

        public string Value
        {
            get { return this.value; }
        }
    }
}
