using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using PluginCore.Utilities;
using PluginCore.Managers;
using PluginCore.Localization;
using LORBEREX;
using System.ComponentModel;

namespace PluginCore.Utilities
{
    /// <summary>
    /// KeyProtector的类，提供操作KeyPro的方法和属性
    /// </summary>
    public sealed class KeyProtector
    {
        /// <summary>
        /// lockobj guards only checkResult.
        /// </summary>
        private static object lockobj = new object();
        /// <summary>
        /// This PID is passed to InitialKeypro. deviceArr receives up to 32 codes and dongleNum
        /// receives the count.
        /// </summary>
        private static ushort usbHk_PID = 0x0305;
        private static ushort[] deviceArr = new ushort[32];
        private static uint dongleNum = 0;
        /// <summary>
        /// to record if the check result is right
        /// </summary>
        private static bool checkResult = false;
        /// <summary>
        /// to record if the error had been raised to OutputMsgList, to void raised twice
        /// </summary>
        private static bool errFlagRaised = false;
        /// <summary>
        /// the key protector's license information.[0] is the app version
        /// </summary>
        private static byte[] licInfo;

        private static Timer checkTimer;

        /// <summary>
        /// 容许的误差时间. In "MillionSeconds"
        /// </summary>
        private static int toleranceTime = 30000;
        /// <summary>
        /// A non-null toleranceWorker means a grace period is pending. Setting it to null is what
        /// cancels the later BeyondTolerance, because DoWork checks it after sleeping.
        /// </summary>
        private static BackgroundWorker toleranceWorker;

        /// <summary>
        /// Action to program when Dongle is removed
        /// </summary>
        public static event EventHandler BeyondTolerance;
        /// <summary>
        /// Action to program when Dongle is reinserted
        /// </summary>
        public static event EventHandler ReBelowTolerance;

        /// <summary>
        /// Check result of Keypro. return T/F?
        /// </summary>
        public static bool CheckResult
        {
            get
            {
                bool res;
                lock (lockobj)
                {
                    res = checkResult;
                }
                return res;
            }
            set
            {
                lock (lockobj)
                {
                    checkResult = value;
                }
            }
        }


        /// <summary>
        /// Keypro's Application version. "0"/"Standard"/"Advanced"
        /// </summary>
        public static string AppVer
        {
            get
            {
                string appVer = string.Empty;
                // This throws if read before Start succeeds, since licInfo stays null until
                // SetLicenseInfo runs. Values outside 0–2 give an empty string.
                switch (licInfo[0])
                {
                    case 0:
                        appVer = "0";
                        break;
                    case 1:
                        appVer = "Standard";
                        break;
                    case 2:
                        appVer = "Advanced";
                        break;
                }

                return appVer;
            }
        }

        /// <summary>
        /// Start Keypro with Interval benefits
        /// </summary>
        /// <param name="IntervalSec">Keypro.dll call interval (seconds)</param>
        /// <param name="IntervalCheckCount">Max Keypro.dll call count</param>
        /// <returns>true/false</returns>
        public static bool Start(uint IntervalSec, uint IntervalCheckCount)
        {
            bool res = false;

            // The native library's MD5 must equal MD5Checksum before any call into it. If the file
            // is missing, GetMD5HashFromFile throws out of Start.
            if (DataEncryptor.GetMD5HashFromFile(KeyproInterop.DLLPath).Equals(KeyproInterop.MD5Checksum))
            {
                if (KeyproInterop.InitialKeypro(usbHk_PID, ref dongleNum, deviceArr) && KeyproInterop.SetChkCondition(IntervalCheckCount, IntervalSec))
                {
                    SetLicenseInfo();
                    // The first check runs after 500 ms and then every second on a thread-pool
                    // thread, so both events are raised off the UI thread.
                    checkTimer = new Timer(new TimerCallback(Check), null, 500, 1000);
                    res = true;
                }
            }

            return res;
        }

        /// <summary>
        /// 停止相关程控
        /// </summary>
        public static void Stop()
        {
            if (checkTimer != null)
            {
                // This stops further callbacks before disposal; a callback already running may
                // still finish.
                checkTimer.Change(int.MaxValue, int.MaxValue);
                checkTimer.Dispose();
            }

            //destory the worker
            if (toleranceWorker != null)
            {
                // CancelAsync only sets a flag that DoWork never reads. Nulling the field is what
                // suppresses BeyondTolerance.
                toleranceWorker.CancelAsync();
                toleranceWorker = null;
            }

            CheckResult = false;
            KeyproInterop.CloseHK();
        }

        /// <summary>
        /// Check Keypro's check result,
        /// alert up and send output message
        /// </summary>
        /// <param name="stateobj">timer's argment. not use currently</param>
        private static void Check(object stateobj)
        {
            // Zero from ChkKeypro means failure; any other value counts as success.
            ushort res = KeyproInterop.ChkKeypro();
            if (res == 0)
            {
                checkResult = false;
                ShowKeyproCheckResult(checkResult);
            }
            else 
            {
                CheckResult = true;
                ShowKeyproCheckResult(checkResult);
            }
        }

        private static void ShowKeyproCheckResult(bool isOK)
        {
            if (!isOK) //fail
            {
                // errFlagRaised makes a run of failures report once and start a single grace
                // timer. Only a later success clears it.
                if (!errFlagRaised)
                {
                    errFlagRaised = true;

                    #region Send info to output
                    string errCaption = TextHelper.GetString("Title.ErrorDialog");
                    string errInfo = TextHelper.GetString("Info.KeyproNotExist");
                    LORBEREX.Globals.MainForm.OutputMsgList.AddError(errInfo);
                    #endregion

                    //destory the worker first
                    if (toleranceWorker != null)
                    {
                        toleranceWorker.CancelAsync();
                        toleranceWorker = null;
                    }

                    //start the worker for raise beyond tolerance operations
                    toleranceWorker = new BackgroundWorker();
                    toleranceWorker.DoWork += new DoWorkEventHandler(toleranceWorker_DoWork);
                    toleranceWorker.WorkerSupportsCancellation = true;
                    toleranceWorker.RunWorkerAsync();
                }
            }
            else
            {
                //reinserted
                if (errFlagRaised)
                {
                    //destory the worker
                    if (toleranceWorker != null)
                    { toleranceWorker.CancelAsync(); toleranceWorker = null; }

                    SetLicenseInfo();
                    // ReBelowTolerance fires only after an earlier failure. It is invoked without
                    // a null check, so it needs a subscriber.
                    ReBelowTolerance(null, new EventArgs());

                    string runInfo = TextHelper.GetString("Info.KeyproInserted");
                    LORBEREX.Globals.MainForm.OutputMsgList.AddMsgByTime(runInfo);
                }
                errFlagRaised = false;
            }
        }


        private static void SetLicenseInfo()
        {
            licInfo = new byte[32];
            // This copies 32 bytes from the native pointer, and byte 0 selects AppVer. It is read
            // again after reinsertion.
            Marshal.Copy(KeyproInterop.GetLicInfo(), licInfo, 0, 32);
        }

        /// <summary>
        /// when dongle is removed, start the thread to count the time
        /// and fire BeyondTolerance event after sleeping for toleranceTime
        /// </summary>
        private static void toleranceWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Sleeps toleranceTime (30000 ms, i.e. 30 s), then fires BeyondTolerance only if no
            // success has nulled the worker meanwhile. BeyondTolerance also needs a subscriber.
            Thread.Sleep(toleranceTime);
            if (toleranceWorker != null)
                BeyondTolerance(null, new EventArgs());
        }

    }
}
