/*
 * Static helpers for converting bytes to ASCII and hex strings, formatting serial numbers into
 * dash-separated pairs, reversing data, flipping nibbles and permuting data. They also provide a
 * reversible encoding for serial numbers. EncryptMethod parses a hex serial, applies EncryptPrime,
 * pads the result to 9 bytes, flips fixed nibbles and returns hex. DecryptMethod flips the same
 * nibbles, applies DecryptPrime and reformats the result. Several methods change the array passed
 * in and return that same array.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Globalization;

namespace PluginCore.Utilities
{
    public class CodecMethods
    {
        #region Codec Methods
        #region Bytes String Codec
        public static String BytesToString(byte[] aVal)
        {
            System.Text.ASCIIEncoding converter = new System.Text.ASCIIEncoding();
            return converter.GetString(aVal);
        }
        public static byte[] StringToBytes(String str)
        {
            System.Text.ASCIIEncoding converter = new System.Text.ASCIIEncoding();
            return converter.GetBytes(str);
        }
        #endregion Bytes String Codec

        #region Bytes Hex String Codec
        /// <summary>
        /// Uses two uppercase hex digits per byte, so {0x0A, 0xFF} gives "0AFF".
        /// </summary>
        public static String BytesToHexString(byte[] aVal)
        {
            String hexStr = String.Empty;
            for (int i = 0; i < aVal.Length; i++)
                hexStr += aVal[i].ToString("X2");
            return hexStr;
        }

        public static byte[] HexStringToBytes(String hexStr)
        {
            // Reads two hex digits per byte: "0A1B" has length 4, so cnt is (3/2)+1 = 2, giving
            // {0x0A, 0x1B}.
            int i, cnt = (((hexStr.Length - 1) / 2) + 1);
            byte[] aVal = new byte[cnt];
            for (i = 0; i < cnt; i++)
                aVal[i] = byte.Parse(hexStr.Substring(2 * i, 2), System.Globalization.NumberStyles.HexNumber);
            return aVal;
        }
        #endregion Bytes HexString Codec

        #region SerialNo Operator
        /// <summary>
        /// Removes dashes and colons, then joins pairs with dashes: "AA:BB:CC" becomes "AABBCC" and
        /// then "AA-BB-CC".
        /// </summary>
        public static string SerialNoFormater(string origStr)
        {
            string serialNo = string.Empty;
            origStr = origStr.Replace("-", "").Replace(":", "");
            string seper = string.Empty;
            for (int idx = 0; idx < origStr.Length; idx += 2)
            {
                serialNo += seper + origStr.Substring(idx, 2);
                seper = "-";
            }

            return serialNo;
        }
        #endregion SerialNo Operator

        #region Reverse Operator
        /// <summary>
        /// Reverses the range in place by swapping from both ends. For example, {1,2,3,4,5} with
        /// start 1 and length 3 becomes {1,4,3,2,5}. A non-positive length or a negative start
        /// returns the array unchanged.
        /// </summary>
        public static byte[] ReverseOrder(byte[] aVal, int start_idx, int length)
        {
            int i = start_idx + length - 1;
            if (length <= 0 || start_idx < 0)
                return aVal;

            byte tempVal;
            for (int j = start_idx; j < i; j++)
            {
                tempVal = aVal[j];
                aVal[j] = aVal[i];
                aVal[i] = tempVal;
                i--;
            }
            return aVal;
        }

        /// <summary>
        /// Reverses only the substring and keeps the text around it: "abcdef" with start 1 and
        /// length 3 gives "a" + "dcb" + "ef" = "adcbef".
        /// </summary>
        public static String ReverseOrder(String origStr, int start_idx, int length)
        {
            String tempStr = ReverseOrder(origStr.Substring(start_idx, length));
            String repVal = tempStr;
            if (start_idx > 0)
                repVal = origStr.Substring(0, start_idx) + repVal;
            if (start_idx + length < origStr.Length)
                repVal = repVal + origStr.Substring((start_idx + length));
            return repVal;
        }

        public static String ReverseOrder(String origStr)
        {
            String repStr = String.Empty;
            for (int i = origStr.Length - 1; i >= 0; i--)
                repStr += origStr[i];
            return repStr;
        }
        #endregion Reverse Operator

        #region HalfByteChange Operator
        /// <summary>
        /// XOR with 0x0F flips the low nibble, so 0x3C becomes 0x33. Applying the method twice
        /// restores the value, which is how DecryptMethod undoes EncryptMethod.
        /// </summary>
        public static byte InverseLowByte(byte val)
        {
            byte rVal = (byte)(val ^ 0x0F);
            return rVal;
        }

        public static byte InverseHighByte(byte val)
        {
            byte rVal = (byte)(val ^ 0xF0);
            return rVal;
        }

        public static byte[] InverseHalfByte(byte[] bVal)
        {
            return InverseHalfByte(bVal, bVal.Length);
        }

        /// <summary>
        /// Works in place on the first count bytes, with a pattern that repeats every 9 bytes.
        /// Positions 0, 5 and 7 get the high nibble flipped, positions 1, 2, 4 and 6 get the low
        /// nibble flipped, and positions 3 and 8 are left as they are. Running it again restores
        /// the input.
        /// </summary>
        public static byte[] InverseHalfByte(byte[] bVal, int count)
        {
            for (int i = 0; i < count; i++)
            {
                int mod = i % 9;
                switch (mod)
                {
                    case 0:
                    case 5:
                    case 7:
                        bVal[i] = InverseHighByte(bVal[i]);
                        break;
                    case 1:
                    case 2:
                    case 4:
                    case 6:
                        bVal[i] = InverseLowByte(bVal[i]);
                        break;

                    default:
                        break;
                }
            }
            return bVal;
        }
        #endregion HalfByteChange Operator

        #region Randomize Operator
        /// <summary>
        /// Reorders the first len bytes by stepping an index 7 places at a time modulo len. When
        /// the index returns to nextVal, both move forward by one. For len 10 the source order is
        /// 0,7,4,1,8,5,2,9,6,3. The result is copied back into aVal.
        /// </summary>
        public static byte[] EnRandomByteArray(byte[] aVal, int len)
        {
            if (len <= 0)
                return aVal;

            byte[] resBytes = new byte[len];
            int nextVal = 0, tempVal = 0;

            for (int i = 0; i < len; i++)
            {
                int idx = tempVal % len;
                if (tempVal > 0 && idx == nextVal)
                {
                    tempVal += 1;
                    nextVal += 1;
                    idx = nextVal;
                }
                resBytes[i] = aVal[idx];
                tempVal += 7;
            }

            Array.Copy(resBytes, aVal, len);
            return aVal;
        }

        /// <summary>
        /// Walks the same index sequence as EnRandomByteArray but writes each byte back to the
        /// position it was read from. For len 10, ranVal[1] goes back to index 7.
        /// </summary>
        public static byte[] DeRandomByteArray(byte[] ranVal, int len)
        {
            if (len <= 0)
                return ranVal;

            byte[] resBytes = new byte[len];
            int nextVal = 0, tempVal = 0;

            for (int i = 0; i < len; i++)
            {
                int idx = tempVal % len;
                if (tempVal > 0 && idx == nextVal)
                {
                    tempVal += 1;
                    nextVal += 1;
                    idx = nextVal;
                }
                resBytes[idx] = ranVal[i];
                tempVal += 7;
            }
            Array.Copy(resBytes, ranVal, len);
            return ranVal;
        }

        public static string EnRandomString(string encryptStr)
        {
            return EnRandomString(encryptStr, encryptStr.Length);
        }

        /// <summary>
        /// Pads with spaces up to len and then reads characters in the same stepped order as
        /// EnRandomByteArray. If the string is longer than len, only its first len characters are
        /// used.
        /// </summary>
        public static string EnRandomString(string encryptStr, int len)
        {
            if (encryptStr.Length < len)
                encryptStr = encryptStr.PadRight(len, ' ');

            string resBytes = string.Empty;
            int nextVal = 0, tempVal = 0;

            for (int i = 0; i < len; i++)
            {
                int idx = tempVal % len;
                if (tempVal > 0 && idx == nextVal)
                {
                    tempVal += 1;
                    nextVal += 1;
                    idx = nextVal;
                }
                resBytes += encryptStr[idx];
                tempVal += 7;
            }

            return resBytes;
        }

        public static string DeRandomString(string randomStr)
        {
            return DeRandomString(randomStr, randomStr.Length);
        }
        /// <summary>
        /// Pads with spaces up to len, then places each character back at its stepped index, which
        /// reverses EnRandomString for the same len.
        /// </summary>
        public static string DeRandomString(string randomStr, int len)
        {
            if (randomStr.Length < len)
                randomStr = randomStr.PadRight(len, ' ');

            char[] resChars = new char[len];
            int nextVal = 0, tempVal = 0;

            for (int i = 0; i < len; i++)
            {
                int idx = tempVal % len;
                if (tempVal > 0 && idx == nextVal)
                {
                    tempVal += 1;
                    nextVal += 1;
                    idx = nextVal;
                }
                resChars[idx] = randomStr[i];
                tempVal += 7;
            }

            string resStr = string.Empty;
            for (int i = 0; i < len; i++)
                resStr += resChars[i];

            return resStr;
        }

        /// <summary>
        /// The result is one byte longer than the input, with a type flag in front. If any byte XOR
        /// 13 exceeds 232, adding 23 could pass 255, so type 1 uses the XOR alone. Otherwise type 0
        /// adds 23 after the XOR, since 232 + 23 still fits in a byte. Example: {0x01} gives 1^13 =
        /// 12, then 12 + 23 = 35, so the result is {0, 35}.
        /// </summary>
        public static byte[] EncryptPrime(byte[] sn)
        {
            int i, len = sn.Length;
            byte[] Ki = new byte[len];
            byte type = 0;
            byte xa1 = 13;
            byte xa2 = 23;

            for (i = 0; i < len; i++)
            {
                if ((sn[i] ^ xa1) > 232)
                {
                    type = 1;
                    break;
                }
            }

            if (type == 1)
            {
                for (i = 0; i < len; i++)
                    Ki[i] = (byte)(sn[i] ^ xa1);
            }
            else
            {
                for (i = 0; i < len; i++)
                    Ki[i] = (byte)((sn[i] ^ xa1) + xa2);
            }

            byte[] cipher = new byte[len + 1];
            cipher[0] = type;
            Array.Copy(Ki, 0, cipher, 1, len);
            return cipher;
        }

        /// <summary>
        /// A serial without dashes is first split into hex pairs, so "0A1B" becomes "0A-1B" and
        /// then {0x0A, 0x1B}.
        /// </summary>
        public static byte[] EncryptPrime(string snStr)
        {
            if (!snStr.Contains("-"))
                snStr = SerialNoFormater(snStr);
            string[] snStrArray = snStr.Split('-');
            int cnt = snStrArray.Length;
            byte[] sn = new byte[cnt];
            for (int i = 0; i < cnt; i++)
                sn[i] = byte.Parse(snStrArray[i], System.Globalization.NumberStyles.HexNumber);
            byte[] aVal = EncryptPrime(sn);
            return aVal;
        }

        /// <summary>
        /// Reverses EncryptPrime using the leading type byte. Type 0 subtracts 23 and then XORs
        /// with 13, so 35 gives 12 and then 1. Any other type value leaves the output bytes zero.
        /// Input of one byte or less is returned unchanged.
        /// </summary>
        public static byte[] DecryptPrime(byte[] encryptArray)
        {
            int len = encryptArray.Length - 1;
            if (len <= 0)
                return encryptArray;

            byte[] resBytes = new byte[len];
            byte[] cipher = new byte[len];
            byte xa1 = 13;
            byte xa2 = 23;
            byte type = encryptArray[0];

            Array.Copy(encryptArray, 1, cipher, 0, len);
            if (type == 0)
            {
                for (int i = 0; i < len; i++)
                    resBytes[i] = (byte)((cipher[i] - xa2) ^ xa1);
            }
            else if (type == 1)
            {
                for (int i = 0; i < len; i++)
                    resBytes[i] = (byte)(cipher[i] ^ xa1);
            }

            return resBytes;
        }

        public static byte[] DecryptPrime(string encryptStr)
        {
            byte[] cipher = HexStringToBytes(encryptStr);
            byte[] resBytes = DecryptPrime(cipher);
            return resBytes;
        }

        /// <summary>
        /// Pads the cipher with zero bytes to at least 9, so a 3-byte serial becomes a 4-byte
        /// cipher and then 9 bytes, or 18 hex digits. The nibble flips match InverseHalfByte for
        /// indices 0 to 7, and index 3 stays unchanged.
        /// </summary>
        public static String EncryptMethod(string snStr)
        {
            byte[] cipher = EncryptPrime(snStr);
            int len = cipher.Length;
            if (len < 9)
                Array.Resize(ref cipher, 9);

            cipher[0] = InverseHighByte(cipher[0]);
            cipher[1] = InverseLowByte(cipher[1]);
            cipher[2] = InverseLowByte(cipher[2]);
            cipher[4] = InverseLowByte(cipher[4]);
            cipher[5] = InverseHighByte(cipher[5]);
            cipher[6] = InverseLowByte(cipher[6]);
            cipher[7] = InverseHighByte(cipher[7]);
            string res = BytesToHexString(cipher);
            return res;
        }

        /// <summary>
        /// Applies the same XOR flips as EncryptMethod, which undoes them, then strips the type
        /// byte with DecryptPrime. Zero padding added during encoding is decoded into output bytes
        /// as well.
        /// </summary>
        public static string DecryptMethod(string encryptStr)
        {
            byte[] cipher = HexStringToBytes(encryptStr);
            int len = cipher.Length;
            if (len < 9)
                Array.Resize(ref cipher, 9);

            cipher[0] = InverseHighByte(cipher[0]);
            cipher[1] = InverseLowByte(cipher[1]);
            cipher[2] = InverseLowByte(cipher[2]);
            cipher[4] = InverseLowByte(cipher[4]);
            cipher[5] = InverseHighByte(cipher[5]);
            cipher[6] = InverseLowByte(cipher[6]);
            cipher[7] = InverseHighByte(cipher[7]);
            byte[] snBytes = DecryptPrime(cipher);
            string snStr = BytesToHexString(snBytes);
            return SerialNoFormater(snStr);
        }
        #endregion Randomize Operator
        #endregion Codec Methods
    }
}
