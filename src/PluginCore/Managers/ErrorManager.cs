using System;
using System.Windows.Forms;
using PluginCore.Localization;

namespace PluginCore.Managers
{
    /// <summary>
    /// Reports a caught exception to the user.
    /// </summary>
    public static class ErrorManager
    {
        /// <summary>
        /// Shows the exception's message in an error box.
        /// </summary>
        public static void ShowError(Exception ex)
        {
            string caption = TextHelper.GetString("Title.ErrorDialog");
            MessageBox.Show(ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
