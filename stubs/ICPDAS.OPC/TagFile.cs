// Stand-in for the OPC DA client library, which is not available here: the address space of the
// simulated server "NAPOPC.Svr.1", read from a text file.
//
// File: the path in the environment variable LORBEREX_OPC_TAGS, else opc_tags.txt beside the exe.
// One tag per line, fields separated by tabs or spaces:  ItemID  VT  value  [quality]
//   ItemID   dots separate the browse branches, e.g. Plant.Boiler.Temperature
//   VT       a VARENUM name, e.g. VT_R4, VT_R8, VT_I2, VT_I4, VT_UI2, VT_BOOL, VT_BSTR ("VT_" optional)
//   value    invariant culture; VT_BOOL takes 1/0, true/false, on/off and reads as -1/0
//   quality  GOOD (default), UNCERTAIN, BAD, or an OPC quality number (192 or 0xC0)
// Empty lines and lines starting with '#' are skipped, so are lines that do not parse. The file is
// read again when its last write time or size changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace ICPDAS.OPC.NET
{
    internal sealed class SimTag
    {
        internal string ItemID;
        internal VarEnum DataType;
        internal object Value;
        internal short Quality;
    }

    internal static class TagFile
    {
        private static readonly object sync = new object();
        private static string loadedPath;
        private static DateTime loadedTime;
        private static long loadedLength = -1;
        private static List<SimTag> tags = new List<SimTag>();

        private static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("LORBEREX_OPC_TAGS");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "opc_tags.txt");
                return path;
            }
        }

        // The current tags; the list returned is never changed afterwards.
        internal static List<SimTag> Tags()
        {
            lock (sync)
            {
                string path = FilePath;
                try
                {
                    FileInfo info = new FileInfo(path);
                    DateTime time = info.Exists ? info.LastWriteTimeUtc : DateTime.MinValue;
                    long length = info.Exists ? info.Length : -1;
                    if (path != loadedPath || time != loadedTime || length != loadedLength)
                    {
                        tags = info.Exists ? Parse(File.ReadAllLines(path)) : new List<SimTag>();
                        loadedPath = path;
                        loadedTime = time;
                        loadedLength = length;
                    }
                }
                catch (Exception)
                {
                    // The file is being written or cannot be read: keep the last tags and try
                    // again on the next read.
                }
                return tags;
            }
        }

        internal static SimTag Find(string itemId)
        {
            foreach (SimTag tag in Tags())
            {
                if (tag.ItemID == itemId)
                    return tag;
            }
            return null;
        }

        private static List<SimTag> Parse(string[] lines)
        {
            List<SimTag> result = new List<SimTag>();
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;

                string[] fields = line.Split(new char[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length < 3 || fields.Length > 4)
                    continue;

                string typeName = fields[1].ToUpperInvariant();
                if (!typeName.StartsWith("VT_"))
                    typeName = "VT_" + typeName;
                VarEnum dataType;
                if (!Enum.TryParse(typeName, out dataType))
                    continue;

                object value = ParseValue(dataType, fields[2]);
                short quality = 0xC0;
                if (value == null || (fields.Length == 4 && !TryParseQuality(fields[3], out quality)))
                    continue;
                if (Find(result, fields[0]) != null)
                    continue;

                SimTag tag = new SimTag();
                tag.ItemID = fields[0];
                tag.DataType = dataType;
                tag.Value = value;
                tag.Quality = quality;
                result.Add(tag);
            }
            return result;
        }

        private static SimTag Find(List<SimTag> list, string itemId)
        {
            return list.Find(delegate(SimTag tag) { return tag.ItemID == itemId; });
        }

        private static object ParseValue(VarEnum dataType, string text)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            try
            {
                switch (dataType)
                {
                    case VarEnum.VT_BOOL:
                        // VARIANT_BOOL: true is -1.
                        switch (text.ToLowerInvariant())
                        {
                            case "1":
                            case "-1":
                            case "true":
                            case "on":
                                return (short)-1;
                            case "0":
                            case "false":
                            case "off":
                                return (short)0;
                            default:
                                return null;
                        }
                    case VarEnum.VT_R4:
                        return float.Parse(text, NumberStyles.Float, inv);
                    case VarEnum.VT_R8:
                        return double.Parse(text, NumberStyles.Float, inv);
                    case VarEnum.VT_I1:
                        return sbyte.Parse(text, inv);
                    case VarEnum.VT_UI1:
                        return byte.Parse(text, inv);
                    case VarEnum.VT_I2:
                        return short.Parse(text, inv);
                    case VarEnum.VT_UI2:
                        return ushort.Parse(text, inv);
                    case VarEnum.VT_I4:
                    case VarEnum.VT_INT:
                        return int.Parse(text, inv);
                    case VarEnum.VT_UI4:
                    case VarEnum.VT_UINT:
                        return uint.Parse(text, inv);
                    case VarEnum.VT_I8:
                        return long.Parse(text, inv);
                    case VarEnum.VT_UI8:
                        return ulong.Parse(text, inv);
                    case VarEnum.VT_BSTR:
                        return text;
                    default:
                        return null;
                }
            }
            catch (FormatException)
            {
                return null;
            }
            catch (OverflowException)
            {
                return null;
            }
        }

        private static bool TryParseQuality(string text, out short quality)
        {
            switch (text.ToUpperInvariant())
            {
                case "GOOD":
                    quality = 0xC0;
                    return true;
                case "UNCERTAIN":
                    quality = 0x40;
                    return true;
                case "BAD":
                    quality = 0x00;
                    return true;
            }

            ushort number;
            bool ok = text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? ushort.TryParse(text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out number)
                : ushort.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out number);
            quality = unchecked((short)number);
            return ok;
        }
    }
}
