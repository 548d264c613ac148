// Stand-in for the IPTextBox control library, which is not available here: a box for a dotted
// IPv4 address. An empty box reads "..." as the four-field original does.
namespace IPTextBox
{
    using System.Globalization;
    using System.Windows.Forms;

    public class IPTextBox : UserControl
    {
        private readonly TextBox box = new TextBox();
        private ToolTip toolTip;

        public IPTextBox()
        {
            this.box.Dock = DockStyle.Fill;
            this.Controls.Add(this.box);
        }

        public override string Text
        {
            get { return this.box.Text.Trim().Length == 0 ? "..." : this.box.Text; }
            set { this.box.Text = value == "..." ? string.Empty : value; }
        }

        public string ToolTipText
        {
            get { return this.toolTip == null ? string.Empty : this.toolTip.GetToolTip(this.box); }
            set
            {
                if (this.toolTip == null)
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        return;
                    }
                    this.toolTip = new ToolTip();
                }
                this.toolTip.SetToolTip(this.box, value);
            }
        }

        /// <summary>
        /// True when the text is four dot-separated decimal numbers from 0 to 255.
        /// </summary>
        public bool IsValid()
        {
            string[] parts = this.Text.Trim().Split('.');
            if (parts.Length != 4)
            {
                return false;
            }
            foreach (string part in parts)
            {
                int number;
                if (part.Length == 0 || part.Length > 3 ||
                    !int.TryParse(part, NumberStyles.None, CultureInfo.InvariantCulture, out number) || number > 255)
                {
                    return false;
                }
            }
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.toolTip != null)
            {
                this.toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
