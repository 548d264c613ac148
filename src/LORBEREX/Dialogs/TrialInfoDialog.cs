/*
 * Shows a small dialog saying the program is a trial version: the constructor builds the controls,
 * swaps the title and OK caption for localized strings, and sets a system exclamation icon. The OK
 * button closes the form.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace LORBEREX.Dialogs
{
    public partial class TrialInfoDialog : Form
    {

        public TrialInfoDialog()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the localized strings replace the designer's
            // English defaults; the label keeps its designer text.
            InitializeLocalization();
            infoPictureBox.Image = SystemIcons.Exclamation.ToBitmap();
        }

        private void InitializeLocalization()
        {
            this.Text = PluginCore.Localization.TextHelper.GetString("Label.TrialVersionInfo");
            buttonOK.Text = PluginCore.Localization.TextHelper.GetString("Label.Ok");
        }

        #region button events

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion        

    }
}
