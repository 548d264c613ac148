using System;
using System.Reflection;
using PluginCore.Managers;

namespace FlashDevelop.Settings
{
    public class SettingObject
    {
        /// <summary>
        /// Sets the value by property as string
        /// </summary>
        /// <param name="name">Property name</param>
        public void SetValue(String name, Object value)
        {
            try
            {
                // GetType gives the runtime type, so properties declared in derived classes are
                // found too.
                Type type = this.GetType();
                // Public name, matched case-sensitively; an unknown name yields null, the next
                // line then throws, and the catch reports it.
                PropertyInfo pi = type.GetProperty(name);
                pi.SetValue(this, value, null);
            }
            catch (Exception ex)
            {
                ErrorManager.ShowError(ex);
            }
        }
        /// <summary>
        /// Gets the value by property as string
        /// </summary>
        /// <param name="name">Property name</param>
        public Object GetValue(String name)
        {
            try
            {
                Type type = this.GetType();
                PropertyInfo pi = type.GetProperty(name);
                return pi.GetValue(this, null);
            }
            catch (Exception ex)
            {
                ErrorManager.ShowError(ex);
                // A property whose value is null also returns null, so callers cannot tell it from
                // a failure.
                return null;
            }
        }
    }
}
