using System;

namespace PluginCore.Utilities
{
    /// <summary>
    /// Table-driven CRC calculation.
    /// </summary>
    public class CRCTool
    {
        public enum CRCCode
        {
            /// <summary>
            /// CRC-16/ARC: polynomial 0x8005 (reflected 0xA001), initial value 0, input and
            /// output reflected, no final XOR. "123456789" gives 0xBB3D.
            /// </summary>
            CRC16
        }

        private ushort[] crcTable;
        private ushort crcInit;

        /// <summary>
        /// Builds the lookup table for the given CRC.
        /// </summary>
        public void Init(CRCCode code)
        {
            ushort polynomial = 0xA001;
            crcInit = 0;

            crcTable = new ushort[256];
            for (int i = 0; i < 256; i++)
            {
                ushort crc = (ushort)i;
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 1) != 0)
                        crc = (ushort)((crc >> 1) ^ polynomial);
                    else
                        crc = (ushort)(crc >> 1);
                }
                crcTable[i] = crc;
            }
        }

        /// <summary>
        /// Returns the CRC of the bytes, one table look-up per byte. Init must be called first.
        /// </summary>
        public uint crctablefast(byte[] data)
        {
            ushort crc = crcInit;
            for (int i = 0; i < data.Length; i++)
            {
                crc = (ushort)((crc >> 8) ^ crcTable[(crc ^ data[i]) & 0xFF]);
            }
            return crc;
        }
    }
}
