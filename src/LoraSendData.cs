/*
 * Describes one outgoing device message with the same layout as LoraReceivedData. It is keyed by
 * loraID instead of rs485ID and has no error code or message. Read-only properties unpack the
 * status and error nibbles and turn the identifiers into strings through InetUtil.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;

namespace LoraNetWSV2
{
    public class LoraSendData
    {
        public long loraID { get; set; }
        public string loraIDX
        {
            get
            {
                // Pads the converted text on the left with '0' to at least eight characters and
                // upper-cases it. Text that is already eight characters or longer is kept as it
                // is, only upper-cased.
                return InetUtil.ByteArrayToString(InetUtil.LongToByteArray(loraID)).PadLeft(8, '0').ToUpper();
            }
        }

        /// <summary>
        /// Bits 0–3 are read by suStatu and bits 4–7 by elektrikStatu. For example, 0x12 gives
        /// suStatu 2 and elektrikStatu 1, and any higher bits are ignored.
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
                // Reversed before conversion, as in LoraReceivedData, so the last stored byte
                // comes out first.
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
        /// Starts every value and every array byte at zero.
        /// </summary>
        public LoraSendData()
        {
            loraID = 0;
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
