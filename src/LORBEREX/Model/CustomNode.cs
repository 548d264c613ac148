/*
 * Two tree node types whose captions are trimmed; SMSTreeControlModel creates one of each as the
 * root of its periodic-report and alarm trees.
 */
using System;
using System.Windows.Forms;
using Aga.Controls.Tree;

namespace LORBEREX.Model
{
    public class SMS_CRPTGroupNode : Node
    {
        public SMS_CRPTGroupNode(string text)
            : base(text.Trim())
        {
        }
    }

    public class SMS_AlarmGroupNode : Node
    {
        public SMS_AlarmGroupNode(string text)
            : base(text.Trim())
        {
        }
    }
}
