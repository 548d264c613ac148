/*
 * Flags database kinds with power-of-two values, so MsSqlServer|MsAccess is 3.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;



namespace LORBEREX.Actions
{
    [Flags]
    public enum DatabaseType
    {
        None = 0,
        MsSqlServer = 1,
        MsAccess = 2,
        Oracle = 4,
    }
}
