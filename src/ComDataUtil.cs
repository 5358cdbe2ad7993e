/*
 * Builds outgoing device command frames as hex text and bytes, and wraps the parsing of received
 * frames. getSentData adjusts credits and status for the command number. It then assembles either
 * a WVL frame, for commands 100 to 199 other than the emergency and power-system numbers, or a
 * credit frame from LoraSendData fields, and appends a one-byte additive checksum. parseData
 * checks the length and delegates to InetUtil.parseData, reporting failures through the returned
 * object.
 */
using System;

namespace LoraNetWSV2
{
    public class ComDataUtil
    {
        /// <summary>
        /// Command numbers compared with cmdNo; 100 up to but not including 200 is the WVL range.
        /// </summary>
        private const int ENUM_READ_FULL_DATA = 1;
        private const int ENUM_LORA_WVL_RANGE_LOW_VALUE = 100;
        private const int ENUM_PIN_CHANGE = 101;
        private const int ENUM_LORA_ACIL_SU_KAPAT = 102;
        private const int ENUM_LORA_ACIL_ELEKTRIK_KAPAT = 103;
        private const int ENUM_CONST_MOT1_ON_OF = 104;
        private const int ENUM_CONST_MOT2_ON_OF = 105;
        private const int ENUM_LORA_LORA_REQ_SET_DATA = 110;
        private const int ENUM_LORA_REQ_POWER_SYSTEM = 113;
        private const int ENUM_LORA_SET_POWER_SYSTEM = 114;
        private const int ENUM_LORA_WVL_RANGE_HIGH_VALUE = 200;

        public ComDataUtil()
        {
            
        }

        /// <summary>
        /// Returns the frame as bytes and also as hex text through writeDataPrm, which is cleared
        /// first.
        /// </summary>
        public static byte[] getSentData(int cmdNo, long loraID, string cmdAdres, string cmdFonksiyon, string cmdLen, string cmdData, string elektrikSuDurum, string tomID, int elektrikKredi, int suKredi, ref string writeDataPrm)
        {
            writeDataPrm = "";
            LoraSendData loraSendData = new LoraSendData();
            loraSendData.loraID = loraID;
            loraSendData.mfID = InetUtil.ReverseByteArray(InetUtil.StringToByteArrayFastest(tomID));

            string formatrmName = "FF";
            // A PIN change is sent as a full-data read, so the checks below see 1 instead of 101.
            if (cmdNo == ENUM_PIN_CHANGE)
            {
                cmdNo = ENUM_READ_FULL_DATA;
            }

            // A full read sends FF as status and zero credits, whatever the caller passed.
            if (cmdNo == ENUM_READ_FULL_DATA || cmdNo == ENUM_PIN_CHANGE)
            {
                formatrmName = "FF";
                elektrikSuDurum = "FF";
                elektrikKredi = 0;
                suKredi = 0;
            }
            else if (cmdNo == ENUM_PIN_CHANGE ||
                cmdNo < ENUM_LORA_WVL_RANGE_LOW_VALUE || cmdNo >= ENUM_LORA_WVL_RANGE_HIGH_VALUE)
            {
                formatrmName = "FF";
            }

            // formatrmName is "FF" on every path through this method.
            if (cmdNo == ENUM_LORA_ACIL_SU_KAPAT)
            {   //acil su kapamada sadece elektrik ayarlanir.
                suKredi = 0;
                formatrmName = "FF";
            }

            if (cmdNo == ENUM_LORA_ACIL_ELEKTRIK_KAPAT)
            {   //acil elektrik kapamada sadece su ayarlanir.
                elektrikKredi = 0;
                formatrmName = "FF";
            }

            if (cmdNo == (ENUM_CONST_MOT1_ON_OF))
            {
                formatrmName = "FF";
            }

            if (cmdNo == (ENUM_CONST_MOT2_ON_OF))
            {
                formatrmName = "FF";
            }

            // Both power-system commands send zero credits.
            if (cmdNo == (ENUM_LORA_REQ_POWER_SYSTEM))
            {
                suKredi = 0;
                elektrikKredi = 0;
                formatrmName = "FF";
            }

            if (cmdNo == (ENUM_LORA_SET_POWER_SYSTEM))
            {
                suKredi = 0;
                elektrikKredi = 0;
                formatrmName = "FF";
            }

            loraSendData.eKredi = elektrikKredi;
            loraSendData.sKredi = suKredi;

            // WVL frame: loraIDX, function, address, length and data text. Commands 102, 103, 113
            // and 114 fall inside the range but take the credit-frame branch.
            if (cmdNo >= ENUM_LORA_WVL_RANGE_LOW_VALUE && cmdNo < ENUM_LORA_WVL_RANGE_HIGH_VALUE &&
                cmdNo != ENUM_LORA_ACIL_SU_KAPAT && cmdNo != ENUM_LORA_ACIL_ELEKTRIK_KAPAT &&
                cmdNo != ENUM_LORA_REQ_POWER_SYSTEM && cmdNo != ENUM_LORA_SET_POWER_SYSTEM)
            {   //WVL
                writeDataPrm = cmdData;
                if (cmdNo == ENUM_LORA_LORA_REQ_SET_DATA)
                {
                    writeDataPrm = loraSendData.loraIDX + cmdFonksiyon + cmdAdres + cmdLen + cmdData;
                }
                else
                {
                    writeDataPrm = loraSendData.loraIDX +
                        cmdFonksiyon + cmdAdres + cmdLen + cmdData;
                }

                // Spaces are removed and the text is upper-cased before conversion, so the
                // checksum covers exactly the bytes that are sent.
                for (int i = 0; i < 10; i++)
                {
                    writeDataPrm = writeDataPrm.Replace(" ", "");
                }

                writeDataPrm = writeDataPrm.ToUpper();

                byte[] dzByte = InetUtil.StringToByteArrayFastest(writeDataPrm);
                // The checksum is the byte sum modulo 256, because byte addition wraps, e.g. bytes
                // 01 02 FF sum to 0x102 and give "02".
                byte checksum = 0;
                for (int i = 0; i < dzByte.Length; i++)
                {
                    checksum += dzByte[i];
                }

                // X2 gives two upper-case hex digits, so the frame grows by one byte.
                string crcCodeStr = checksum.ToString("X2");

                writeDataPrm = writeDataPrm + crcCodeStr;
            }
            else
            {
                // Credit frame: loraIDX, status, format, mfIDStr and MACIDStr, then the water and
                // electricity credit text, followed by the same additive checksum.
                writeDataPrm = loraSendData.loraIDX + elektrikSuDurum.ToString() + formatrmName + loraSendData.mfIDStr + loraSendData.MACIDStr + loraSendData.sKrediX + loraSendData.eKrediX;

                byte[] dzByte = InetUtil.StringToByteArrayFastest(writeDataPrm);
                byte checksum = 0;
                for (int i = 0; i < dzByte.Length; i++)
                {
                    checksum += dzByte[i];
                }
                string crcCodeStr = checksum.ToString("X2");


                // Both branches append the checksum to the same fields.
                if (cmdNo == ENUM_LORA_ACIL_SU_KAPAT || cmdNo == ENUM_LORA_ACIL_ELEKTRIK_KAPAT ||
                    cmdNo == ENUM_LORA_REQ_POWER_SYSTEM || cmdNo == ENUM_LORA_SET_POWER_SYSTEM)
                {
                    writeDataPrm = loraSendData.loraIDX + elektrikSuDurum.ToString() + formatrmName + loraSendData.mfIDStr + loraSendData.MACIDStr + loraSendData.sKrediX + loraSendData.eKrediX + crcCodeStr;
                }
                else
                {
                    writeDataPrm = loraSendData.loraIDX + elektrikSuDurum.ToString() + formatrmName + loraSendData.mfIDStr + loraSendData.MACIDStr + loraSendData.sKrediX + loraSendData.eKrediX + crcCodeStr;
                }
            }

            byte[] writeData = InetUtil.StringToByteArrayFastest(writeDataPrm);

            return writeData;
        }

        /// <summary>
        /// Never throws for bad input. Null data, data of 4 bytes or fewer, or an exception from
        /// InetUtil.parseData all return an object with error set to 1 and the message in errorMsg.
        /// </summary>
        public static LoraReceivedData parseData(byte[] dzRawData)
        {
            LoraReceivedData loraReceivedData = new LoraReceivedData();
            try
            {

                if (dzRawData == null)
                {
                    throw new Exception("Raw data NULL!");
                }

                if (dzRawData.Length <= 4)
                {
                    throw new Exception("Invalid raw data length!");
                }

                loraReceivedData = InetUtil.parseData(dzRawData);
            }
            catch (Exception exp)
            {
                loraReceivedData.error = 1;
                loraReceivedData.errorMsg = exp.Message;
            }

            return loraReceivedData;
        }

        /// <summary>
        /// Copies buf and appends a byte that brings the sum of all bytes to zero modulo 256, e.g.
        /// 01 02 sum to 3 and get FD. It then puts the low and high bytes of NetworkID in front, so
        /// 0x1234 adds 34 12 at the start.
        /// </summary>
        private static byte[] getCRC8(byte[] buf)
        {
            byte[] cmdData = new byte[buf.Length + 1];
            int checksum = 0;
            for (int i = 0; i < buf.Length; i++)
            {
                checksum += buf[i];
                cmdData[i] = buf[i];
            }
            cmdData[buf.Length] = (byte)(0xFF - checksum + 1);

            byte[] dzNetworkId = new byte[2];
            dzNetworkId[0] = (byte)(AppUtil.appParams.NetworkID & 0xFF);
            dzNetworkId[1] = (byte)((AppUtil.appParams.NetworkID & 0xFF00) >> 8);

            byte[] dzCmdData = new byte[cmdData.Length + 2];
            dzCmdData[0] = dzNetworkId[0];
            dzCmdData[1] = dzNetworkId[1];

            for (int i = 0; i < cmdData.Length; i++)
            {
                dzCmdData[i + 2] = cmdData[i];
            }

            return dzCmdData;
        }


    }
}
