// Stand-in for the OPC DA client library, which is not available here: an OPC group with
// synchronous reads from the simulated server. A read takes the tag's current value and quality
// from TagFile (re-read when the file changes), stamped with the time of the read. Read never
// throws: failures come back as HRESULTs.
using System;
using System.Collections.Generic;

using ICPDAS.OPCDA;

namespace ICPDAS.OPC.NET
{
    public class GroupIO_Synchronous
    {
        private readonly object sync = new object();
        private readonly ICPDAS_OPCServer server;
        private SimGroup group;

        // The group on the server; the update rate is not simulated, every read gives the file's
        // current value.
        private sealed class SimGroup
        {
            internal readonly Dictionary<string, TagDef> Items = new Dictionary<string, TagDef>();
        }

        public GroupIO_Synchronous(ICPDAS_OPCServer server, int updateRate)
        {
            this.server = server;
            if (server != null && server.IsConnected)
                group = new SimGroup();
        }

        // The server's group, null when it was not created, is disposed or the server is gone.
        public object OPCGroup
        {
            get
            {
                lock (sync)
                {
                    return (group != null && server.IsConnected) ? group : null;
                }
            }
        }

        public TagDef Tag(string tagName)
        {
            lock (sync)
            {
                TagDef tag;
                if (group == null || tagName == null || !group.Items.TryGetValue(tagName, out tag))
                    return null;
                return tag;
            }
        }

        public int AddTag(string tagName)
        {
            lock (sync)
            {
                if (OPCGroup == null)
                    return HRESULTS.E_FAIL;
                if (string.IsNullOrEmpty(tagName))
                    return HRESULTS.OPC_E_INVALIDITEMID;
                if (group.Items.ContainsKey(tagName))
                    return HRESULTS.S_OK;
                if (TagFile.Find(tagName) == null)
                    return HRESULTS.OPC_E_UNKNOWNITEMID;

                group.Items.Add(tagName, new TagDef(tagName));
                return HRESULTS.S_OK;
            }
        }

        public int Read(OPCDATASOURCE source, TagDef tag, out ICPDAS_OPCTagState state)
        {
            state = new ICPDAS_OPCTagState();
            state.TimeStamp = DateTime.UtcNow.ToFileTimeUtc();

            int result;
            lock (sync)
            {
                TagDef own;
                if (OPCGroup == null)
                {
                    result = HRESULTS.E_FAIL;
                }
                else if (tag == null || !group.Items.TryGetValue(tag.ItemID, out own) || own != tag)
                {
                    result = HRESULTS.E_INVALIDARG;
                }
                else
                {
                    // Cache and device both give the file's current value.
                    SimTag item = TagFile.Find(tag.ItemID);
                    if (item == null)
                    {
                        // The item left the address space: bad quality, configuration error.
                        state.Error = HRESULTS.OPC_E_UNKNOWNITEMID;
                        state.Quality = 0x04;
                        return HRESULTS.S_FALSE;
                    }

                    state.Error = HRESULTS.S_OK;
                    state.DataValue = item.Value;
                    state.Quality = item.Quality;
                    return HRESULTS.S_OK;
                }
            }

            state.Error = result;
            return result;
        }

        public int Dispose()
        {
            lock (sync)
            {
                if (group == null)
                    return HRESULTS.E_FAIL;
                group = null;
                return HRESULTS.S_OK;
            }
        }

        // OPC DA quality: status bits 0xC0, substatus bits 0x3C.
        public string GetQualityString(short quality)
        {
            int substatus = (quality & 0x3C) >> 2;
            string status;
            string detail = null;
            switch (quality & 0xC0)
            {
                case 0xC0:
                    status = "Good";
                    if (substatus == 6)
                        detail = "Local Override";
                    break;
                case 0x40:
                    status = "Uncertain";
                    string[] uncertain = { null, "Last Usable Value", null, null, "Sensor Not Accurate", "EU Units Exceeded", "Sub-Normal" };
                    if (substatus < uncertain.Length)
                        detail = uncertain[substatus];
                    break;
                case 0x00:
                    status = "Bad";
                    string[] bad = { null, "Configuration Error", "Not Connected", "Device Failure", "Sensor Failure", "Last Known Value", "Comm Failure", "Out of Service" };
                    if (substatus < bad.Length)
                        detail = bad[substatus];
                    break;
                default:
                    status = "Unknown Quality";
                    break;
            }
            return (detail == null) ? status : status + ": " + detail;
        }

        public string GetErrorString(int hresult)
        {
            switch (hresult)
            {
                case HRESULTS.S_OK:
                    return "The operation succeeded.";
                case HRESULTS.S_FALSE:
                    return "The operation succeeded with errors for some items.";
                case HRESULTS.E_FAIL:
                    return "Unspecified error.";
                case HRESULTS.E_INVALIDARG:
                    return "The value of one or more parameters was not valid.";
                case HRESULTS.REGDB_E_CLASSNOTREG:
                    return "Class not registered.";
                case HRESULTS.OPC_E_INVALIDITEMID:
                    return "The item ID does not conform to the server's syntax.";
                case HRESULTS.OPC_E_UNKNOWNITEMID:
                    return "The item ID is not defined in the server address space.";
                default:
                    return string.Format("Unknown error 0x{0:X8}.", hresult);
            }
        }
    }

    public class TagDef
    {
        internal TagDef(string itemId)
        {
            ItemID = itemId;
        }

        internal string ItemID { get; private set; }
    }

    public class ICPDAS_OPCTagState
    {
        public int Error { get; set; }
        public object DataValue { get; internal set; }
        public short Quality { get; internal set; }
        public long TimeStamp { get; internal set; }
    }
}
