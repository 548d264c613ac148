// Stand-in for the OPC DA client library, which is not available here: the HRESULT codes the
// simulated server answers with, and the success test the callers use.
namespace ICPDAS.OPC
{
    public static class HRESULTS
    {
        internal const int S_OK = 0;
        internal const int S_FALSE = 1;
        internal const int E_FAIL = unchecked((int)0x80004005);
        internal const int E_INVALIDARG = unchecked((int)0x80070057);
        internal const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);
        internal const int OPC_E_INVALIDITEMID = unchecked((int)0xC0040008);
        internal const int OPC_E_UNKNOWNITEMID = unchecked((int)0xC0040007);

        public static bool Succeeded(int hresult)
        {
            return hresult >= 0;
        }
    }
}
