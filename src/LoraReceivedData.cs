/*
 * Holds one device reading: its identifiers, packed status and error nibbles, and credit and
 * consumption values. Read-only properties unpack the nibbles and pass the numeric and byte-array
 * identifiers through InetUtil to produce strings. Nothing here parses or sends data; callers fill
 * the fields.
 */
using System.Collections.Concurrent;
using System.Net.Sockets;

namespace LoraNetWSV2
{
    public class LoraReceivedData
    {
        public int error {get; set; }
        public string errorMsg {get; set; }
        public long rs485ID { get; set; }
        public string rs485IDX
        {
            get
            {
                // Converts rs485ID to bytes with InetUtil.LongToByteArray, then to text. Unlike
                // LoraSendData.loraIDX, no padding or upper-casing is applied.
                return InetUtil.ByteArrayToString(InetUtil.LongToByteArray(rs485ID));
            }
        }

        /// <summary>
        /// Packs two 4-bit states: bits 0–3 feed suStatu and bits 4–7 feed elektrikStatu. For
        /// example, 0x35 gives suStatu 5 and elektrikStatu 3. Higher bits are ignored by both.
        /// </summary>
        public short statusKomut { get; set; }
        public short suStatu
        {
            get
            {
                return (short)(statusKomut & 0x0F);
            }
        }
        public short elektrikStatu
        {
            get
            {
                return (short)((statusKomut & 0xF0) >> 4);
            }
        }
        /// <summary>
        /// Uses the same nibble layout as statusKomut and is read by suError and elektrikError.
        /// </summary>
        public short errorState { get; set; }
        public short suError
        {
            get
            {
                return (short)(errorState & 0x0F);
            }
        }
        public short elektrikError
        {
            get
            {
                return (short)((errorState & 0xF0) >> 4);
            }
        }

        public byte[] mfID = new byte[4];
        public byte[] MACID = new byte[6];

        public string mfIDStr
        {
            get
            {
                // The byte order is reversed before formatting, so mfID {01,02,03,04} is converted
                // as 04,03,02,01. MACIDStr does the same with its six bytes.
                byte[] rev = InetUtil.ReverseByteArray(mfID);
                return InetUtil.ByteArrayToString(rev);
            }
        }
        public string MACIDStr
        {
            get
            {
                byte[] rev = InetUtil.ReverseByteArray(MACID);
                return InetUtil.ByteArrayToString(rev);
            }
        }
        public long sKredi { get; set; }
        public string sKrediX
        {
            get
            {
                return InetUtil.ByteArrayToString(InetUtil.LongToByteArray(sKredi));
            }
        }
        public long eKredi { get; set; }
        public string eKrediX
        {
            get
            {
                return InetUtil.ByteArrayToString(InetUtil.LongToByteArray(eKredi));
            }
        }

        public long sHarcanan { get; set; }
        public long eHarcanan { get; set; }

        /// <summary>
        /// Zeroes every numeric field and every byte of both identifier arrays, giving an all-zero
        /// reading until a caller fills it.
        /// </summary>
        public LoraReceivedData()
        {
            error = 0;
            errorMsg = "";
            rs485ID = 0;
            statusKomut = 0;
            errorState = 0;
            mfID[0] = 0;
            mfID[1] = 0;
            mfID[2] = 0;
            mfID[3] = 0;
            MACID[0] = 0;
            MACID[1] = 0;
            MACID[2] = 0;
            MACID[3] = 0;
            MACID[4] = 0;
            MACID[5] = 0;
            eKredi = 0;
            sKredi = 0;
            sHarcanan = 0;
            eHarcanan = 0;
        }
    }
}
