/*
 * Category attribute whose shown text is looked up through TextHelper, using the constructor
 * argument as the resource key, instead of being shown literally.
 */
using System;
using System.ComponentModel;
using PluginCore.Managers;

namespace PluginCore.Localization
{
    /// <summary>
    /// Localized category attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute(string key) : base(key)
        {

        }

        /// <summary>
        /// TextHelper returns an empty string, not null, for a key it cannot resolve.
        /// </summary>
        protected override string GetLocalizedString(string key)
        {
            return TextHelper.GetString(key);
        }
    }
}
