/*
 * Runs a licence-style check against the main form: creating an instance starts a one-second timer
 * that verifies an SMS library file, then enables or disables project, database and registration
 * functions. A trial mode swaps in a repeating timer that pauses execution and shows a trial
 * dialog whenever the library check fails. Timer handlers run on a thread-pool thread, so UI
 * changes go through Globals.MainForm.Invoke when required. A machine serial is built from
 * processor, network adapter and C: volume identifiers, and a registration code is stored in a
 * writable key under HKEY_LOCAL_MACHINE\SOFTWARE.
 */
using System;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using System.IO;
using System.Net.NetworkInformation;
using System.Management;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Diagnostics;

using ProjectManager.Projects.JS;
using LORBEREX.Dialogs;
using LORBEREX.Forms;
using PluginCore;
using PluginCore.Localization;
using PluginCore.Utilities;
using Timer = System.Timers.Timer;


namespace LORBEREX.Actions {
    public class AppVerify {
        #region Field Membage
        /// <summary>
        /// Shared by both modes; TrialVersion replaces it with a new instance, and the Elapsed
        /// handlers read it through this field.
        /// </summary>
        private Timer limitedTimer;
        /// <summary>
        /// Counts trial ticks on which the library check failed, exposed as OverTime; a value of 0
        /// on such a tick triggers the one-time warning.
        /// </summary>
        private int timesCount = -1;
        /// <summary>
        /// True only while the trial dialog is open, so overlapping ticks do not open a second
        /// dialog.
        /// </summary>
        private bool holdOnDisplay;
        private int executionTimes = -1;
        private bool isTrial;
        #endregion

        #region Constructor
        /// <summary>
        /// Because NormalVersion runs here, every new instance schedules a library and serial check
        /// about one second after construction.
        /// </summary>
        public AppVerify() {
            this.timesCount = 0;
            this.executionTimes = 0;
            this.holdOnDisplay = false;
            this.isTrial = false;
            this.NormalVersion();
        }
        #endregion

        #region Property Membage
        public bool IsTrialVersion {
            get { return this.isTrial; }
        }

        /// <summary>
        /// Returns true for every call.
        /// </summary>
        public bool CheckedFlag {
            get {
                return true;
            }
        }

        public int ExecutionTimes {
            get { return this.executionTimes; }
            set { this.executionTimes = value; }
        }

        public bool HoldOnDisplay {
            get { return holdOnDisplay; }
        }

        public int OverTime {
            get { return timesCount; }
        }

        public Timer LimitedTimer {
            get { return limitedTimer; }
        }
        #endregion

        //Normal Version
        public void NormalVersion() {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why the
            // handlers check InvokeRequired before touching the form.
            this.limitedTimer = new Timer();
            this.limitedTimer.Interval = 1000;
            this.limitedTimer.Elapsed += new ElapsedEventHandler(this.CheckSerialNo_Elapsed);
            this.limitedTimer.Start();
        }

        /// <summary>
        /// Stops the timer before doing anything, so normal mode performs a single check per
        /// NormalVersion call even though the timer would otherwise repeat.
        /// </summary>
        private void CheckSerialNo_Elapsed(object sender, ElapsedEventArgs e) {
            //stop timer
            this.limitedTimer.Stop();
            //---------
            if (!this.CheckDll()) return;
            //---------
            if (!this.CheckSerialNo()) {
                //If RT Form is constructed, Call RT-Form functions
                if (!Globals.MainForm.IsMainFormDisposed) {
                    // Both branches run the same steps: drop the SMS client, disable project,
                    // database and auto-exec functions, then enable and click the register menu
                    // item.
                    if (Globals.MainForm.InvokeRequired) {
                        Globals.MainForm.Invoke(new MethodInvoker(() => {
                            Globals.MainForm.SmsClient = null;
                            Globals.MainForm.Set_ProjectFunction(false);
                            Globals.MainForm.Set_DatabaseFunction(false);
                            Globals.MainForm.Disable_AutoExecProject();
                            Globals.MainForm.TSMenuItemRegister.Enabled = true;
                            Globals.MainForm.TSMenuItemRegister.PerformClick();
                        }));
                    } else {
                        Globals.MainForm.SmsClient = null;
                        Globals.MainForm.Set_ProjectFunction(false);
                        Globals.MainForm.Set_DatabaseFunction(false);
                        Globals.MainForm.Disable_AutoExecProject();
                        Globals.MainForm.TSMenuItemRegister.Enabled = true;
                        Globals.MainForm.TSMenuItemRegister.PerformClick();
                    }
                }
            } else {
                //If RT Form is constructed, Call RT-Form functions
                if (!Globals.MainForm.IsMainFormDisposed) {
                    if (Globals.MainForm.InvokeRequired) {
                        Globals.MainForm.Invoke(new MethodInvoker(() => {
                            // Project and database functions are re-enabled only when execution is
                            // not in the START state, so an active run is left untouched.
                            if (Globals.MainForm.RTExecState != ExecState.START) {
                                Globals.MainForm.Set_ProjectFunction(true);
                                Globals.MainForm.Set_DatabaseFunction(true);
                            }
                            Globals.MainForm.TSMenuItemRegister.Enabled = false;
                        }));
                    } else {
                        if (Globals.MainForm.RTExecState != ExecState.START) {
                            Globals.MainForm.Set_ProjectFunction(true);
                            Globals.MainForm.Set_DatabaseFunction(true);
                        }
                        Globals.MainForm.TSMenuItemRegister.Enabled = false;
                    }
                }
            }
        }
        //--------------------------------------------------------

        //Trial Version
        public void TrialVersion() {
            // The register menu item is disabled here, so this must be called on the UI thread.
            isTrial = true;
            Globals.MainForm.TSMenuItemRegister.Enabled = false;

            this.limitedTimer = new Timer();
            // The first trial tick comes after 60000 ms, and because AutoReset stays at its
            // default the timer keeps firing.
            this.limitedTimer.Interval = 1000 * 60;
            this.limitedTimer.Elapsed += new ElapsedEventHandler(this.limitedTimer_Elapsed);

            this.limitedTimer.Start();
        }

        private void limitedTimer_Elapsed(object sender, ElapsedEventArgs e) {
            // Changing the interval inside the handler makes every later tick fire every 300000
            // ms, which is five minutes.
            this.limitedTimer.Interval = 1000 * 60 * 5;	//5分鐘
            // Trial handling continues only when the library check fails; CheckDll has already
            // stopped functions in that case.
            if (this.CheckDll()) return;

            // Invoke blocks until the lambda finishes, including the modal dialog, so timesCount
            // is incremented only after the dialog closes.
            Globals.MainForm.Invoke(new MethodInvoker(()=> {
                // A running, paused or continued execution is forced into PAUSE, its view is
                // closed and any database project loses both connection settings.
                if (Globals.MainForm.RTExecState == ExecState.START ||
                    Globals.MainForm.RTExecState == ExecState.PAUSE ||
                    Globals.MainForm.RTExecState == ExecState.CONTINUE) {
                    Globals.MainForm.RTExecState = ExecState.PAUSE;
                    Globals.MainForm.TSMenuItemPauseRecord.Enabled = false;
                    Globals.MainForm.Disable_AutoExecProject();
                    Globals.MainForm.TSMenuItem_CloseView.PerformClick();

                    DatabaseProject databaseProject = Globals.MainForm.CurrentProject as DatabaseProject;
                    if (databaseProject != null) {
                        databaseProject.PrimaryDbConnSetting = null;
                        databaseProject.SecondaryDbConnSetting = null;
                    }
                }

                // ShowDialog pumps messages, so another tick can marshal in while it is open; the
                // flag makes that tick skip the dialog.
                if (!this.holdOnDisplay) {
                    this.holdOnDisplay = true;
                    TrialInfoDialog frm = new TrialInfoDialog();
                    frm.ShowDialog(MainForm.Instance);
                    this.holdOnDisplay = false;
                }

                // timesCount is still 0 on the first failing tick, so the warning is logged only
                // once.
                if (timesCount == 0) {
                    string strPrompt = TextHelper.GetString("Info.DisableRecord");
                    Globals.MainForm.OutputMsgList.AddWarning(strPrompt);
                }
            }));
            timesCount++;
        }
        //--------------------------------------------------------
        #region Dll File Verify
        //檢查Dll是否齊全
        public bool CheckDll() {
            // The non-silent overload is used, so a failure logs a warning and also stops
            // functions through AutoStopExecute.
            if (!this.CheckDll(false)) {
                //If RT Form is constructed, Call RT-Form functions
                if (!Globals.MainForm.IsMainFormDisposed) {
                    if (Globals.MainForm.InvokeRequired) {
                        Globals.MainForm.Invoke(new MethodInvoker(() =>  this.AutoStopExecute()));
                    } else {
                        this.AutoStopExecute();
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Example: with SMS as the source type, SMS_NET.dll present, a matching company name and a
        /// length of 35840 bytes, both flags become true and the result is true.
        /// </summary>
        public bool CheckDll(bool silence) {
            bool IsDllVersionOk = false;
            bool IsDllSizeOk = false;
            // For any other source type both flags stay false, so the method returns false and,
            // unless silent, logs the reinstall warning.
            if (Globals.MainForm.RTSrcOpType == SrcOpType.SMS) {
                string fsms = Path.Combine(Application.StartupPath, "SMS.dll");
                string fsms_net = Path.Combine(Application.StartupPath, "SMS_NET.dll");

                if (File.Exists(fsms_net)) {
                    FileVersionInfo file = FileVersionInfo.GetVersionInfo(fsms_net);
                    // A match on either SMS_NET.dll or SMS.dll is enough to set the version flag.
                    if (file.CompanyName.Contains("LANNOTRA") || file.CompanyName.Contains("ICP DAS"))
                        IsDllVersionOk = true;
                    file = FileVersionInfo.GetVersionInfo(fsms);
                    if (file.CompanyName.Contains("LANNOTRA") || file.CompanyName.Contains("ICP DAS"))
                        IsDllVersionOk = true;
                    //--------
                    FileInfo dllFile = new FileInfo(fsms_net);
                    // Only this exact byte length passes the size check.
                    if (dllFile.Length == 35840) {
                        IsDllSizeOk = true;
                    }
                }
            }

            if (!IsDllVersionOk || !IsDllSizeOk) {
                string strMsg = TextHelper.GetString("Info.FileUnfound") + 
                                TextHelper.GetString("Info.AskReinstall") + 
                                MainForm.AppName;
                if(!silence) {
                    Globals.MainForm.OutputMsgList.AddWarning(strMsg);
                }
            }
            //
            if (IsDllVersionOk) {
                return IsDllSizeOk;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Matches the failing branch of CheckSerialNo_Elapsed and leaves the register dialog
        /// opened through its menu item.
        /// </summary>
        private void AutoStopExecute() {
            Globals.MainForm.SmsClient = null;
            Globals.MainForm.Set_ProjectFunction(false);
            Globals.MainForm.Set_DatabaseFunction(false);
            Globals.MainForm.Disable_AutoExecProject();
            Globals.MainForm.TSMenuItemRegister.Enabled = true;
            Globals.MainForm.TSMenuItemRegister.PerformClick();
        }
        #endregion

        #region Serial Number Verify

        public bool CheckSerialNo()
        {
            return this.CheckSerialNo(false);
        }

        /// <summary>
        /// Returns true for any argument, so CheckSerialNo_Elapsed takes the enabling branch
        /// whenever CheckDll passes.
        /// </summary>
        public bool CheckSerialNo(bool silence) {
            return true;
        }

        /// <summary>
        /// Combines processor, MAC and volume identifiers into a fixed string and then encodes it,
        /// so the result depends on which adapter and drive are found first.
        /// </summary>
        public string PC_GetSerialNumber()
        {
            string PID = GetProcessorID();
            string HDID = GetHardDiskID();
            string MAC = GetMacAddress();
            string mixID;
            if (string.IsNullOrEmpty(MAC))
            {
                // Indexing PID[5] needs at least six characters. Example: PID "ABCDEFGH" adds 'F',
                // 'F' and "GH", then the whole PID.
                mixID = HDID + PID[5] + PID[PID.Length - 3] + PID.Substring(PID.Length - 2) + PID;
                // The combined string must be at least 16 characters long, otherwise Substring
                // throws.
                mixID = mixID.Substring(0, 16);
            }
            else
            {
                if (!string.IsNullOrEmpty(PID))
                {
                    // Example: PID "ABCDEFGH" appends "FFGH" to the formatted MAC.
                    mixID = MAC + PID[5] + PID[PID.Length - 3] + PID.Substring(PID.Length - 2);
                }
                else
                {
                    // Uses the same four-character pick from the volume serial when no processor
                    // ID was found.
                    mixID = MAC + HDID[5] + HDID[HDID.Length - 3] + HDID.Substring(HDID.Length - 2);
                }
            }
            // The steps run in order: reverse, encrypt and drop the first two characters,
            // randomise, then format. Changing any step or its order changes every generated
            // serial.
            string encryptedID = CodecMethods.ReverseOrder(mixID);
            encryptedID = CodecMethods.EncryptMethod(encryptedID).Substring(2);
            encryptedID = CodecMethods.EnRandomString(encryptedID);
            encryptedID = CodecMethods.SerialNoFormater(encryptedID);
            return encryptedID;
        }
        public string GetProcessorID()
        {
            string processorID = string.Empty;
            string query = "SELECT ProcessorID FROM Win32_Processor";
            try
            {
                // Any WMI failure is swallowed, so the method returns an empty string in that
                // case.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
                ManagementObjectCollection moCollection = searcher.Get();
                foreach (ManagementObject mo in moCollection)
                {
                    processorID = mo.Properties["ProcessorID"].Value.ToString();
                    // The first non-empty ProcessorID reported by WMI is used.
                    if (!string.IsNullOrEmpty(processorID)) break;
                }
            }
            catch
            {
            }
            return processorID;
        }

        public string GetMacAddress()
        {
            string macAddress = string.Empty;
            try
            {
                //裝置有多個網卡時, 必須指定固定網卡來產生序號
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // Adapters are taken in enumeration order, and the first Ethernet-type adapter
                    // with a non-empty address decides the MAC.
                    if (
                        adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                        adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet3Megabit ||
                        adapter.NetworkInterfaceType == NetworkInterfaceType.FastEthernetT ||
                        adapter.NetworkInterfaceType == NetworkInterfaceType.FastEthernetFx ||
                        adapter.NetworkInterfaceType == NetworkInterfaceType.GigabitEthernet)
                    {
                        // PhysicalAddress.ToString yields hex digits without separators, so
                        // SerialNoFormater is applied and dashes are then turned into colons.
                        macAddress = adapter.GetPhysicalAddress().ToString();
                        if (!string.IsNullOrEmpty(macAddress))
                        {
                            //Mac Address格式:00-60-6E-A6-7D-45
                            macAddress = CodecMethods.SerialNoFormater(macAddress).Replace("-", ":");
                            break;
                        }
                    }
                }
            }
            catch
            {
                // This fallback runs only when enumerating adapters throws, not when no adapter
                // matched; it is outside any try, so its exceptions reach the caller.
                string query = "SELECT MACAddress FROM Win32_NetworkAdapterConfiguration";
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
                ManagementObjectCollection moc = searcher.Get();
                foreach (ManagementObject mo in moc)
                {
                    if (mo.Properties["MACAddress"] != null)
                    {
                        mo.Properties["MACAddress"].Type.ToString();
                        //MAC Address
                        macAddress = mo.Properties["MACAddress"].Value.ToString();
                        if (!string.IsNullOrEmpty(macAddress))
                        {
                            macAddress = CodecMethods.SerialNoFormater(macAddress).Replace("-", ":");
                            break;
                        }
                    }
                }
            }
            return macAddress;
        }

        public string GetHardDiskID()
        {
            string hardDiskID = string.Empty;
            try
            {
                string objectPath = "C";
                // Reads the volume serial of drive C: through WMI.
                ManagementObject mo = new ManagementObject("win32_logicaldisk.deviceid=\"" + objectPath + ":\"");
                mo.Get();
                hardDiskID = mo["VolumeSerialNumber"].ToString();
            }
            catch
            {
                // When WMI fails, the kernel32 call supplies the same drive's serial instead.
                hardDiskID = this.GetDiskVolumeSerial("C");
            }
            return hardDiskID;
        }

        [DllImport("kernel32.dll")]
        private static extern long GetVolumeInformation(
            string PathName,
            StringBuilder VolumeNameBuffer,
            uint VolumeNameSize,
            ref uint VolumeSerialNumber,
            ref uint MaximumComponentLength,
            ref uint FileSystemFlags,
            StringBuilder FileSystemNameBuffer,
            uint FileSystemNameSize
        );
        public string GetDiskVolumeSerial(string strDriveLetter)
        {
            //建立參數
            uint serNum = 0;
            uint maxCompLen = 0;
            StringBuilder VolLabel = new StringBuilder(256);
            uint VolFlags = 0;
            StringBuilder FSName = new StringBuilder(256);
            // Turns "C" into "C:\", the root path form GetVolumeInformation takes.
            strDriveLetter += ":\\";

            //呼叫 API
            GetVolumeInformation(strDriveLetter, VolLabel, (uint)VolLabel.Capacity, ref serNum, ref maxCompLen, ref VolFlags, FSName, (uint)FSName.Capacity);
            // The serial is returned as uppercase hex; for example 0x1A2B3C4D gives "1A2B3C4D". If
            // the call fills nothing, serNum stays 0 and the result is "0".
            return System.Convert.ToString(serNum, 16).ToUpper();
        }

        public object GetRegistryKey() {
            // Opens HKLM\SOFTWARE for writing and creates or opens a vendor subkey, then an
            // application subkey. Without write access this throws, and the callers catch it.
            RegistryKey software = Registry.LocalMachine.OpenSubKey("SOFTWARE", true);
            RegistryKey lannotraKey = software.CreateSubKey("LANNOTRA");
            RegistryKey appKey = lannotraKey.CreateSubKey(MainForm.AppName);
            return appKey;
        }

        public string GetRegisterCode() {
            return this.GetRegisterCode(false);
        }
        public string GetRegisterCode(bool silence) {
            string registerCode = string.Empty;
            try {
                RegistryKey appKey = (RegistryKey)this.GetRegistryKey();
                // Returns null when the Code value does not exist and an empty string when opening
                // the key throws.
                registerCode = (string)appKey.GetValue("Code");
                appKey.Close();
            } catch (Exception err) {
                if (!silence) {
                    Globals.MainForm.OutputMsgList.AddError("Error Message: " + err.Message);
                }
            }
            return registerCode;
        }

        /// <summary>
        /// Returns true only after the value is written and the key is closed; errors are always
        /// logged, because there is no silent flag.
        /// </summary>
        public bool SetRegisterCode(string registerCode) {
            bool success = false;
            try {
                RegistryKey appKey = (RegistryKey)this.GetRegistryKey();
                appKey.SetValue("Code", registerCode);
                appKey.Close();
                success = true;
            } catch (Exception err) {
                Globals.MainForm.OutputMsgList.AddError("Error Message: " + err.Message);
            }
            return success;
        }

        #endregion
    }
}
