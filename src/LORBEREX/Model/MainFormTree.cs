/*
 * Two tree-node types for SMS reports. One holds a device status message: its semicolon-separated
 * text is split into up to six fields. The other holds an alarm message as raw text. Both store
 * the report time as "yyyy/MM/dd  HH:mm:ss", or as an empty string when given DateTime.MinValue.
 * Set1st_CRPTMsg and Insert_AlarmMsg edit the children of a per-device parent node in
 * Globals.MainForm.SMSTree.Tree, and each puts the newest node at index 0. Both expect the
 * DeviceID key to be present already in CRPT_DIDMap or ALARM_DIDMap.
 */
using System;
using System.Windows.Forms;
using System.Timers;

using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

using PluginCore;
using PluginCore.Managers;
using PluginCore.Localization;
using ProjectManager.Controls;

namespace LORBEREX.Model
{
    public class SMS_CRPTNode : Node
    {
        // CRPT Message from Device Status
        private string _di0;
        private string _di1;
        private string _di2;
        private string _di3;
        private string _di4;
        private string _di5;
        private string _dateTime;
        private string _phoneNo;

        /// <summary>
        /// The display text is trimmed, and the message is parsed at once through Set_CRPTMsg, so a
        /// new node's fields are set before it is added to any tree.
        /// </summary>
        public SMS_CRPTNode(string text, string msg, DateTime dt, string phoneNo)
            : base(text.Trim())
        {
            Set_CRPTMsg(msg, dt, phoneNo);
        }


        public void Set_CRPTMsg(string msg, DateTime dt, string phoneNo)
        {
            _phoneNo = phoneNo;
            if (dt != DateTime.MinValue)
            {
                _dateTime = dt.ToString("yyyy/MM/dd  HH:mm:ss");
            }
            else
            {
                _dateTime = string.Empty;
            }
            string[] sArray = msg.Split(';');

            // Report CRPT Info; fields a short message lacks stay empty, not the previous values
            _di0 = _di1 = _di2 = _di3 = _di4 = _di5 = null;
            // Assignment stops at the first index past the end of the split array, so a three-part
            // message fills DI0 to DI2 and leaves DI3 to DI5 null. Parts after the sixth are
            // ignored.
            try
            {
                _di0 = sArray[0];
                _di1 = sArray[1];
                _di2 = sArray[2];
                _di3 = sArray[3];
                _di4 = sArray[4];
                _di5 = sArray[5];
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds a new node for this message at the top of the device's list. If a child already has
        /// text mId, that child (or this node, if this node is in the list) is replaced and the
        /// method returns at once, so the foreach never continues after the collection changes. In
        /// either path, this node's own fields are overwritten last.
        /// </summary>
        public void Set1st_CRPTMsg(string DeviceID, string mId, string msg, DateTime dt, string phoneNo)
        {
            SMS_CRPTNode node = new SMS_CRPTNode(mId, msg, dt, phoneNo);
            foreach (SMS_CRPTNode item in Globals.MainForm.SMSTree.Tree.CRPT_DIDMap[DeviceID].Nodes)
            {
                if (item.Text == mId) 
                {
                    Console.WriteLine("------------ tn.Text == mId ------------");

                    if (Globals.MainForm.SMSTree.Tree.CRPT_DIDMap[DeviceID].Nodes.Contains(this))
                        Globals.MainForm.SMSTree.Tree.CRPT_DIDMap[DeviceID].Nodes.Remove(this);
                    else
                        Globals.MainForm.SMSTree.Tree.CRPT_DIDMap[DeviceID].Nodes.Remove(item);

                    Globals.MainForm.SMSTree.Tree.CRPT_DIDMap[DeviceID].Nodes.Insert(0, node);
                    Set_CRPTMsg(msg, dt, phoneNo);
                    return;
                }
            }
            Console.WriteLine("------------ tn.Text != mId ------------");

            // Remove old node and create new one
            if (Globals.MainForm.SMSTree.Tree.CRPT_DIDMap[DeviceID].Nodes.Contains(this))
            {
                // Rebuilds a message string from the six fields so that the constructor's split
                // gives the same values back. The empty date string goes back to MinValue, which
                // the constructor again stores as empty. The copy takes this node's old place at
                // the top, and the new node is then inserted above it.
                SMS_CRPTNode mNode = new SMS_CRPTNode(this.Text, string.Join(";", _di0, _di1, _di2, _di3, _di4, _di5), _dateTime == string.Empty ? DateTime.MinValue : DateTime.Parse(_dateTime), _phoneNo);
                Globals.MainForm.SMSTree.Tree.CRPT_DIDMap[DeviceID].Nodes.Remove(this);
                Globals.MainForm.SMSTree.Tree.CRPT_DIDMap[DeviceID].Nodes.Insert(0, mNode);
            }

            Globals.MainForm.SMSTree.Tree.CRPT_DIDMap[DeviceID].Nodes.Insert(0, node);
            Set_CRPTMsg(msg, dt, phoneNo);
        }
        #region Property
        public string DI0 { get { return _di0; } set { _di0 = value; } }
        public string DI1 { get { return _di1; } set { _di1 = value; } }
        public string DI2 { get { return _di2; } set { _di2 = value; } }
        public string DI3 { get { return _di3; } set { _di3 = value; } }
        public string DI4 { get { return _di4; } set { _di4 = value; } }
        public string DI5 { get { return _di5; } set { _di5 = value; } }
        public string ReportDateTime { get { return _dateTime; } set { _dateTime = value; } }
        public string PhoneNo { get { return _phoneNo; } set { _phoneNo = value; } }
        /// <summary>
        /// Status nodes never expand in the tree.
        /// </summary>
        public override bool IsLeaf { get { return true; } }
        #endregion Property
    }

    public class SMS_AlarmNode : Node
    {
        // Alarm Message from Device
        private string _msg;
        private string _dateTime;
        private string _phoneNo;

        public SMS_AlarmNode(string text, string msg, DateTime dt, string phoneNo)
            : base(text.Trim())
        {
            Set_AlarmMsg(msg, dt, phoneNo);
        }

        public void Set_AlarmMsg(string msg, DateTime dt, string phoneNo)
        {
            _msg = msg;
            if (dt != DateTime.MinValue)
            {
                _dateTime = dt.ToString("yyyy/MM/dd  HH:mm:ss");
            }
            else
            {
                _dateTime = string.Empty;
            }
            _phoneNo = phoneNo;
        }

        /// <summary>
        /// The method runs only when the stored date string is not null. When the list holds
        /// exactly one node, a copy of this node is added first. The method then removes this node
        /// and trims the list to 9 entries before inserting the new alarm at index 0, so at most 10
        /// remain. Example: 12 children after the removal, so the loop removes index 9 three times
        /// (count 12, 11, 10), leaving 9, and the insert makes 10.
        /// </summary>
        public void Insert_AlarmMsg(string DeviceID, string mid, string msg, DateTime dt, string phoneNo)
        {
            if (_dateTime != null)
            {
                if (Globals.MainForm.SMSTree.Tree.ALARM_DIDMap[DeviceID].Nodes.Count == 1)
                {
                    SMS_AlarmNode mNode = new SMS_AlarmNode(
                        this.Text, this.Message, _dateTime == string.Empty ? DateTime.MinValue : DateTime.Parse(_dateTime), _phoneNo);
                    Globals.MainForm.SMSTree.Tree.ALARM_DIDMap[DeviceID].Nodes.Insert(0, mNode);
                }

                Globals.MainForm.SMSTree.Tree.ALARM_DIDMap[DeviceID].Nodes.Remove(this);
                for (int count = Globals.MainForm.SMSTree.Tree.ALARM_DIDMap[DeviceID].Nodes.Count; count > 9; count--)
                {
                    Globals.MainForm.SMSTree.Tree.ALARM_DIDMap[DeviceID].Nodes.RemoveAt(9);
                }

                SMS_AlarmNode node = new SMS_AlarmNode(mid, msg, dt, phoneNo);
                Globals.MainForm.SMSTree.Tree.ALARM_DIDMap[DeviceID].Nodes.Insert(0, node);
            }
            Set_AlarmMsg(msg, dt, phoneNo);
        }

        #region Property
        public string Message { get { return _msg; } set { _msg = value; } }
        public string ReportDateTime { get { return _dateTime; } set { _dateTime = value; } }
        public string PhoneNo { get { return _phoneNo; } set { _phoneNo = value; } }
        /// <summary>
        /// An alarm node counts as a leaf only while it has no children.
        /// </summary>
        public override bool IsLeaf
        {
            get
            {
                if (Nodes.Count == 0)
                    return true;
                else
                    return false;
            }
        }
        #endregion Property
    }
}
