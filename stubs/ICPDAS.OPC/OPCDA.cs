// Stand-in for the OPC DA client library, which is not available here: the OPC DA enums and the
// server status the callers read.
namespace ICPDAS.OPCDA
{
    public enum OPCDATASOURCE
    {
        OPC_DS_CACHE = 1
    }

    public enum OPCSERVERSTATE
    {
        OPC_STATUS_RUNNING = 1
    }

    public class SERVERSTATUS
    {
        public OPCSERVERSTATE eServerState;
    }
}
