// Stand-in for the GSM modem SMS library, which is not available here. The modem is stood in by
// an inbox folder, the path in the environment variable LORBEREX_GSM_INBOX. Each file in it is one
// received SMS: the first line is the sender's number, the rest is the text (UTF-8). Messages are
// fetched oldest first (last write time, then name) and the file is deleted when fetched. Files
// whose name starts with '.' are not read yet, so a message can be written under such a name and
// renamed when complete.
using System;
using System.IO;
using System.Text;

namespace GSMNet
{
    public class Encode_Msg
    {
        public string phoneNumber;
        public string msg;
    }

    public static class GSM
    {
        private const int NoModem = -1;
        private const int SignalLevel = 20;     // as AT+CSQ: 0..31, 99 unknown
        private const int SignalUnknown = 99;
        private const int RegisteredHome = 1;   // as AT+CREG: 0 not registered, 1 home network
        private const int NotRegistered = 0;

        private static readonly object sync = new object();
        private static bool modemOpen;

        private static bool InboxExists(out string inbox)
        {
            inbox = Environment.GetEnvironmentVariable("LORBEREX_GSM_INBOX");
            return !string.IsNullOrEmpty(inbox) && Directory.Exists(inbox);
        }

        private static bool Ready()
        {
            string inbox;
            return modemOpen && InboxExists(out inbox);
        }

        // 0 when the modem (the inbox folder) answers, else an error code. The PIN and the port
        // are not used by the stand-in.
        public static int GM_SYS_InitModem(string pin, int comPort)
        {
            lock (sync)
            {
                string inbox;
                modemOpen = InboxExists(out inbox);
                return modemOpen ? 0 : NoModem;
            }
        }

        public static int GM_SYS_CloseModem(int simSelect)
        {
            lock (sync)
            {
                modemOpen = false;
                return 0;
            }
        }

        public static int GM_SYS_CheckModemStatus()
        {
            lock (sync)
            {
                return Ready() ? 0 : NoModem;
            }
        }

        public static int GM_SYS_CheckReg()
        {
            lock (sync)
            {
                return Ready() ? RegisteredHome : NotRegistered;
            }
        }

        public static int GM_SYS_CheckSignal()
        {
            lock (sync)
            {
                return Ready() ? SignalLevel : SignalUnknown;
            }
        }

        // Non-zero when the oldest waiting message was stored into msg and removed from the inbox.
        public static int GM_SMS_GetNewMsg(ref Encode_Msg msg)
        {
            lock (sync)
            {
                string inbox;
                if (!modemOpen || !InboxExists(out inbox))
                    return 0;

                FileInfo[] files;
                try
                {
                    files = new DirectoryInfo(inbox).GetFiles();
                }
                catch (IOException)
                {
                    return 0;
                }
                Array.Sort(files, delegate(FileInfo a, FileInfo b)
                {
                    int order = a.LastWriteTimeUtc.CompareTo(b.LastWriteTimeUtc);
                    return (order != 0) ? order : string.CompareOrdinal(a.Name, b.Name);
                });

                foreach (FileInfo file in files)
                {
                    if (file.Name.StartsWith("."))
                        continue;

                    string content;
                    try
                    {
                        content = File.ReadAllText(file.FullName, Encoding.UTF8);
                        file.Delete();
                    }
                    catch (IOException)
                    {
                        continue;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        continue;
                    }

                    int lineEnd = content.IndexOf('\n');
                    string sender = (lineEnd < 0) ? content : content.Substring(0, lineEnd);
                    string text = (lineEnd < 0) ? string.Empty : content.Substring(lineEnd + 1);

                    if (msg == null)
                        msg = new Encode_Msg();
                    msg.phoneNumber = sender.Trim();
                    msg.msg = text.TrimEnd();
                    return 1;
                }
                return 0;
            }
        }
    }
}
