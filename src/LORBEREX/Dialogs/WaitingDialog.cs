/*
 * Shows a small wait-cursor box with an information icon; the label starts with a localized
 * waiting message, and callers can read or replace it through WaitingMsg.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace LORBEREX.Dialogs
{
    public partial class WaitingDialog : Form
    {
        public WaitingDialog()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates waitingLabel and sets its designer
            // text.
            InitializeLocalization();
            infoPictureBox.Image = SystemIcons.Information.ToBitmap();
        }

        private void InitializeLocalization()
        {
            waitingLabel.Text = PluginCore.Localization.TextHelper.GetString("Label.WaitingProcess");
        }

        public string WaitingMsg
        {
            get { return waitingLabel.Text; }
            set { waitingLabel.Text = value; }
        }
    }
}
