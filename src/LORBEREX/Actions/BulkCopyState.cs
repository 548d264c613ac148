/*
 * Flags enum of bulk-copy states; Stop is zero, meaning no bits.
 */
using System;
using System.Data.SqlClient;

namespace LORBEREX.Actions
{
    [Flags]
    internal enum BulkCopyState
    {
        Stop = 0x00,
        Ready = 0x01,
        Running = 0x02
    }
}
