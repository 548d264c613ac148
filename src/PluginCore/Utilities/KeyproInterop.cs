/*
 * Declares the native entry points of Keypro.dll used for the dongle check, plus the dll's
 * expected path and MD5 hash. KeyProtector compares the file's hash with MD5Checksum before it
 * calls InitialKeypro and SetChkCondition.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;
using PluginCore.Utilities;

namespace PluginCore.Utilities
{
    internal sealed class KeyproInterop
    {
        private const string dllName = "Keypro.dll";

        [DllImport(dllName)]
        public static extern bool InitialKeypro(ushort UsbHk_PID, ref uint num, [In, Out] ushort[] CodeArr);

        [DllImport(dllName)]
        public static extern bool SetChkCondition(uint count, uint time);

        [DllImport(dllName)]
        public static extern ushort ChkKeypro();

        [DllImport(dllName)]
        public static extern IntPtr GetLicInfo();

        [DllImport(dllName)]
        public static extern StringBuilder GetSiteCode();

        /// <summary>
        /// 关闭程控
        /// </summary>
        [DllImport(dllName)]
        public static extern bool CloseHK();

        /// <summary>
        /// Keypro.dll's path
        /// </summary>
        public static string DLLPath
        {
            get
            {
                Assembly exeAssembly = Assembly.GetExecutingAssembly();
                string DirectoryPath = Path.GetDirectoryName(exeAssembly.Location);
                // The path is built from the executing assembly's folder, not the current
                // directory, so the hash check reads the dll that sits beside this assembly.
                string filePath = Path.Combine(DirectoryPath, dllName);
                return filePath;
            }
        }

        /// <summary>
        /// Keypro.dll's MD5 hash
        /// </summary>
        public static string MD5Checksum
        {
            get
            {
                // GetMD5HashFromFile returns lowercase hex and is compared with Equals, which is
                // case-sensitive, so this value must stay lowercase to match.
                string dllMD5 = "e0630f7abe645302e41ef6499532eb20";
                return dllMD5;
            }
        }
    }
}
