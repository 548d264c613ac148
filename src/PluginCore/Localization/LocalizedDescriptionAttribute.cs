/*
 * Description attribute that treats its constructor argument as a resource key. It resolves the
 * key through TextHelper on the first read and caches the result.
 */
using System;
using System.ComponentModel;
using PluginCore.Managers;

namespace PluginCore.Localization
{
    /// <summary>
    /// Localized description attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        private bool initialized = false;

        public LocalizedDescriptionAttribute(string key)
            : base(key)
        {
        }

        public override string Description
        {
            get
            {
                // The lookup runs once. Later reads return the cached text even if the locale
                // setting has changed since then.
                if (!this.initialized)
                {
                    string key = base.Description;
                    this.DescriptionValue = TextHelper.GetString(key);
                    // Ensures callers never receive null.
                    if (this.DescriptionValue == null) this.DescriptionValue = String.Empty;
                    this.initialized = true;
                }
                return DescriptionValue;
            }
        }
    }
}
