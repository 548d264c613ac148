// Stand-in for the OPC DA client library, which is not available here: the connection to the OPC
// server. Only the simulated server "NAPOPC.Svr.1" (tags from TagFile) can be connected; any other
// ProgID answers "class not registered", as on a machine where that server is not installed.
using System;
using System.Runtime.InteropServices;

using ICPDAS.OPCDA;

namespace ICPDAS.OPC.NET
{
    public class ICPDAS_OPCServer
    {
        private const string SimulatedProgID = "NAPOPC.Svr.1";

        private volatile bool connected;

        internal bool IsConnected
        {
            get { return connected; }
        }

        public int Connect(string progId)
        {
            if (!string.Equals(progId, SimulatedProgID, StringComparison.OrdinalIgnoreCase))
                return HRESULTS.REGDB_E_CLASSNOTREG;

            connected = true;
            return HRESULTS.S_OK;
        }

        public int GetServerStatus(out SERVERSTATUS status)
        {
            if (!connected)
            {
                status = null;
                return HRESULTS.E_FAIL;
            }

            status = new SERVERSTATUS();
            status.eServerState = OPCSERVERSTATE.OPC_STATUS_RUNNING;
            return HRESULTS.S_OK;
        }

        public int Disconnect()
        {
            if (!connected)
                return HRESULTS.E_FAIL;

            connected = false;
            return HRESULTS.S_OK;
        }

        // The OPC properties 1 to 6 of the item: canonical data type, value, quality, timestamp,
        // access rights, scan rate. The DataType of each is the VARTYPE of that property, so the
        // item's own type is the one of the value, at index 1.
        public int QueryAvailableProperties(string itemId, out ICPDAS_OPCTagProperty[] properties)
        {
            properties = new ICPDAS_OPCTagProperty[0];
            if (!connected)
                return HRESULTS.E_FAIL;

            SimTag tag = TagFile.Find(itemId);
            if (tag == null)
                return HRESULTS.OPC_E_UNKNOWNITEMID;

            VarEnum[] types = { VarEnum.VT_I2, tag.DataType, VarEnum.VT_I2, VarEnum.VT_DATE, VarEnum.VT_I4, VarEnum.VT_R4 };
            properties = new ICPDAS_OPCTagProperty[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                properties[i] = new ICPDAS_OPCTagProperty();
                properties[i].DataType = (short)types[i];
            }
            return HRESULTS.S_OK;
        }
    }

    public class ICPDAS_OPCTagProperty
    {
        public short DataType { get; internal set; }
    }
}
