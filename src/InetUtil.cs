/*
 * Static helpers that convert between byte arrays, hex text, numbers and strings, decode a fixed
 * 32-byte device record, and map numeric codes to display text. The hex routines come in two
 * kinds: some compute directly, and others pass their result through the per-thread scratch fields
 * hexValue and decimalValue. Each public entry of the second kind resets those fields before
 * calling its worker and reads them afterwards. Several helpers build on one another:
 * getByteArray, getIntArray and viewString parse two-character chunks through getDecimalValue, and
 * getSaatString chains swapBytes and getDecimalValue to turn a hex timestamp into formatted UTC
 * time.
 */
using System;

namespace LoraNetWSV2
{
    public partial class InetUtil
    {
        /// <summary>
        /// Decodes the first 32 bytes of a raw record; any bytes past index 31 are ignored. The
        /// first field is read big-endian, while the four counters at 16–31 are read little-endian.
        /// For example, bytes 16..19 = 10 27 00 00 give sKredi = 0x2710 = 10000.
        /// </summary>
        public static LoraReceivedData parseData(byte[] dzRaw)
        {
            LoraReceivedData lrdata = new LoraReceivedData();
            if (dzRaw == null) throw new Exception("Ham veri geçersiz!");

            // Every field read below reaches index 31, so shorter input is rejected before any
            // indexing.
            if (dzRaw.Length < 32) {
                throw new Exception("Ham veri uzunlugu geçersiz!");
            }

            lrdata.rs485ID = dzRaw[0] * 256 * 256 * 256 + dzRaw[1] * 256 * 256 + dzRaw[2] * 256 + dzRaw[3];
            lrdata.statusKomut = dzRaw[4];
            lrdata.errorState = dzRaw[5];

            // The identifier bytes are stored in reverse order, so dzRaw[6] lands in the last
            // slot. This needs mfID to have at least 4 elements and MACID at least 6.
            lrdata.mfID[3] = dzRaw[6];
            lrdata.mfID[2] = dzRaw[7];
            lrdata.mfID[1] = dzRaw[8];
            lrdata.mfID[0] = dzRaw[9];

            lrdata.MACID[5] = dzRaw[10];
            lrdata.MACID[4] = dzRaw[11];
            lrdata.MACID[3] = dzRaw[12];
            lrdata.MACID[2] = dzRaw[13];
            lrdata.MACID[1] = dzRaw[14];
            lrdata.MACID[0] = dzRaw[15];

            lrdata.sKredi = dzRaw[19] * 256 * 256 * 256 + dzRaw[18] * 256 * 256 + dzRaw[17] * 256 + dzRaw[16];
            lrdata.eKredi = dzRaw[23] * 256 * 256 * 256 + dzRaw[22] * 256 * 256 + dzRaw[21] * 256 + dzRaw[20];

            lrdata.sHarcanan = dzRaw[27] * 256 * 256 * 256 + dzRaw[26] * 256 * 256 + dzRaw[25] * 256 + dzRaw[24];
            lrdata.eHarcanan = dzRaw[31] * 256 * 256 * 256 + dzRaw[30] * 256 * 256 + dzRaw[29] * 256 + dzRaw[28];

            return lrdata;
        }

       

        /// <summary>
        /// BitConverter gives "0A-FF" for {0x0A, 0xFF}; removing the dashes yields "0AFF". A null
        /// array throws ArgumentNullException.
        /// </summary>
        public static string ByteArrayToString(byte[] ba) {
           return BitConverter.ToString(ba).Replace("-", "").ToUpper();
         
        }
        

        /// <summary>
        /// Only the low 32 bits are kept, least significant byte first: 0x0102030405 gives {05, 04,
        /// 03, 02}, and the 01 byte is dropped.
        /// </summary>
        public static byte[] LongToByteArray(long val) {
            var b1 = (byte)((val >> 0) & 0xff);
            var b2 = (byte)((val >> 8) & 0xff);
            var b3 = (byte)((val >> 16) & 0xff);
            var b4 = (byte)((val >> 24) & 0xff);
            byte[] liste = { b1, b2, b3, b4 };
            return liste;

        }

        /// <summary>
        /// Little-endian like LongToByteArray. Shifting a negative int keeps its sign bits, so -1
        /// gives {FF, FF, FF, FF}.
        /// </summary>
        public static byte[] IntToByteArray(int val) {
            var b1 = (byte)((val >> 0) & 0xff);
            var b2 = (byte)((val >> 8) & 0xff);
            var b3 = (byte)((val >> 16) & 0xff);
            var b4 = (byte)((val >> 24) & 0xff);
            byte[] liste = { b1, b2, b3, b4 };
            return liste;

        }

        /// <summary>
        /// i runs from Length down to 1, so output slot Length-i receives dz[i-1]. Example: {1, 2,
        /// 3} becomes {3, 2, 1}. A null array throws, whereas reverseArray returns null.
        /// </summary>
        public static byte[] ReverseByteArray(byte[] dz){
            byte[] dzReturn = new byte[dz.Length];
            for (int i = dz.Length; i > 0; i--)
            {
                dzReturn[dz.Length - i] = dz[i - 1];
            }

            return dzReturn;
        }

        /// <summary>
        /// Each output byte is built from two characters, the high nibble first. For example, "1A"
        /// gives (1 &lt;&lt; 4) + 10 = 26. The output has Length/2 bytes.
        /// </summary>
        public static byte[] StringToByteArrayFastest(string hex)
        {
            if (hex.Length % 2 == 1)
                throw new Exception("The binary key cannot have an odd number of digits");

            byte[] arr = new byte[hex.Length >> 1];

            for (int i = 0; i < (hex.Length >> 1); ++i)
            {
                arr[i] = (byte)((GetHexVal(hex[i << 1]) << 4) + (GetHexVal(hex[(i << 1) + 1])));
            }

            return arr;
        }

        /// <summary>
        /// Maps a character by its code: below 58 ('0'–'9') subtract 48, below 97 ('A'–'F')
        /// subtract 55, otherwise ('a'–'f') subtract 87. For example, 'F' = 70 - 55 = 15 and 'a' =
        /// 97 - 87 = 10.
        /// </summary>
        public static int GetHexVal(char hex)
        {
            int val = hex;
            return val - (val < 58 ? 48 : (val < 97 ? 55 : 87));
        }


        /// <summary>
        /// Static scratch state for the hex conversions below, one copy per thread, so calls from
        /// several threads at once do not overwrite each other's results.
        /// </summary>
        [ThreadStatic]
        static string hexValue = "";
        /// <summary>
        /// A [ThreadStatic] field initializer runs only on the thread that runs the static
        /// initializer. On other threads hexValue starts null and decimalValue starts 0, so every
        /// entry point assigns both fields before use.
        /// </summary>
        [ThreadStatic]
        static long decimalValue = 0;


        /// <summary>
        /// Converts a hex string to a number through the scratch fields. They must be reset before
        /// each conversion.
        /// </summary>
        public static long getDecimalValue(string hexVal)
        {
            // Upper-casing lets lower-case input match the upper-case digit table in hexToDecimal.
            // Example: "1f" becomes "1F", which gives 1*16 + 15 = 31. Empty text gives 0, and null
            // throws.
            hexVal = hexVal.ToUpper();
            hexValue = "";
            decimalValue = 0;
            hexToDecimal(hexVal);
            return decimalValue;
        }

        /// <summary>
        /// Adds the value of the upper-case hex text to decimalValue; a character that is not a hex
        /// digit throws.
        /// </summary>
        static void hexToDecimal(string hexVal)
        {
            for (int i = 0; i < hexVal.Length; i++)
            {
                // The position in the digit string is the digit's value, so 'C' gives 12 and any
                // non-hex character gives -1.
                int deger = "0123456789ABCDEF".IndexOf(hexVal[i]);
                if (deger < 0)
                    throw new Exception("Hex karakter geçersiz!");
                decimalValue = decimalValue * 16 + deger;
            }
        }

        public static long getDecimalValue(byte[] dzPrm)
        {
            // Reads the bytes as one big-endian number: {0x01, 0x00} becomes "0100", which is 256.
            // A null array throws when its Length is read.
            return getDecimalValue(viewHex(dzPrm).ToUpper().PadLeft(dzPrm.Length * 2, '0'));
        }

        /// <summary>
        /// Builds uppercase hex with no leading zeros, e.g. 255 -&gt; "FF", 0 -&gt; "0".
        /// </summary>
        public static string getHexValue(long decimalVal)
        {
            // Trace for 300: 300 % 16 = 12 gives "C"; 300 / 16 = 18, and 18 % 16 = 2 gives "2C";
            // 18 / 16 = 1 is below 16, so the result is "12C". The field is cleared after reading
            // so the next call starts empty.
            hexValue = "";
            decimalValue = 0;
            decimalToHex(decimalVal, "");
            string ret = hexValue;
            hexValue = "";
            return ret.ToUpper();
        }

        /// <summary>
        /// Same conversion as getHexValue. Letters are already upper-case because getHexValue2 adds
        /// 55. PadLeft only pads and never truncates, so (300, 2) still returns "12C".
        /// </summary>
        public static string getHexValuePadLeft(long decimalVal, int lprm)
        {
            hexValue = "";
            decimalValue = 0;
            decimalToHex(decimalVal, "");
            string ret = hexValue;
            hexValue = "";
            return ret.PadLeft(lprm, '0');
        }

        /// <summary>
        /// Recursively prepends hex digits, least significant first. It writes the hexValue
        /// only when the remaining value drops below 16.
        /// </summary>
        static void decimalToHex(long desimal, string hexvalue)
        {
            // The recursion carries the digits built so far in the parameter. Only the last call,
            // with a value below 16, stores the full string in the hexValue field. Recursion depth
            // is at most 16 for a long.
            if (desimal < 16)
            {
                hexValue = getHexValue2(desimal.ToString()) + hexvalue;
                return;
            }

            hexvalue = getHexValue2((desimal % 16).ToString()) + hexvalue;
            decimalToHex(desimal / 16, hexvalue);
        }

        /// <summary>
        /// Takes the decimal text of a digit value. Values 0–9 are returned unchanged, and 10–15
        /// become letters through character code + 55: 10 becomes 'A' (65) and 15 becomes 'F' (70).
        /// </summary>
        static string getHexValue2(string hex)
        {
            if (Convert.ToInt32(hex) < 10)
                return hex;

            return Convert.ToChar(Convert.ToInt32(hex) + 55).ToString();
        }

        
        /// <summary>
        /// Returns null for a null list. Convert.ToByte throws when an element is outside 0–255 or
        /// cannot be converted.
        /// </summary>
        public static byte[] getByteArray(System.Collections.ArrayList list1)
        {
            if (list1 == null) return null;
            byte[] liste = new byte[list1.Count];

            for (int i = 0; i < list1.Count; i++)
            {
                byte bvalue = Convert.ToByte(list1[i]);
                liste[i] = bvalue;
            }
            return liste;
        }

        /// <summary>
        /// Parses consecutive two-character chunks; with an odd length the last character is
        /// skipped, so "1A2" gives {0x1A}. A chunk that is not hex, such as "ZZ", becomes 0 instead
        /// of throwing. Null or empty input returns null.
        /// </summary>
        public static byte[] getByteArray(string hexValuePrm)
        {
            if (string.IsNullOrEmpty(hexValuePrm)) return null;

            int lenghts = hexValuePrm.Length / 2;
            byte[] liste = new byte[lenghts];

            for (int i = 0; i < liste.Length; i++)
            {
                string hexVal = hexValuePrm.Substring(i * 2, 2);
                try
                {
                    liste[i] = (byte)getDecimalValue(hexVal);
                }
                catch (Exception)
                {
                    liste[i] = 0;
                }
            }

            return liste;
        }

        /// <summary>
        /// Concatenates the byte arrays in list order: [{1, 2}, {3}] gives {1, 2, 3}. Each element
        /// is cast to byte[], so any other element type throws InvalidCastException, and a null
        /// element throws when its Length is read.
        /// </summary>
        public static byte[] getByteArray2(System.Collections.ArrayList list1)
        {
            if (list1 == null) return null;

            System.Collections.ArrayList arraylist = new System.Collections.ArrayList();
            for (int i = 0; i < list1.Count; i++)
            {
                byte[] listtemp1 = (byte[])list1[i];
                for (int j = 0; j < listtemp1.Length; j++)
                {
                    arraylist.Add(listtemp1[j]);
                }

            }
            byte[] liste = new byte[arraylist.Count];
            for (int i = 0; i < arraylist.Count; i++)
            {

                try
                {
                    liste[i] = Convert.ToByte(arraylist[i]);
                }
                catch (Exception)
                {
                    // A value that cannot be converted is stored as 32.
                    liste[i] = 32;
                }
            }
            return liste;
        }

        /// <summary>
        /// Works like getByteArray(string) but returns ints in 0–255. Bad chunks become 0, an odd
        /// trailing character is skipped, and null or empty input returns null.
        /// </summary>
        public static int[] getIntArray(string hexValuePrm)
        {
            if (string.IsNullOrEmpty(hexValuePrm)) return null;

            int lenghts = hexValuePrm.Length / 2;
            int[] liste = new int[lenghts];

            for (int i = 0; i < liste.Length; i++)
            {
                string hexVal = hexValuePrm.Substring(i * 2, 2);
                try
                {
                    liste[i] = (int)getDecimalValue(hexVal);
                }
                catch (Exception)
                {
                    liste[i] = 0;
                }
            }

            return liste;
        }


        public static string viewHex(byte[] dz1)
        {
            string tdz = "";
            if (dz1 != null)
            {
                for (int i = 0; i < dz1.Length; i++)
                {
                    // "{0:x}" writes lower-case hex without padding, so 0x0A gives "a". PadLeft
                    // makes it "0a", and the final ToUpper gives "0A". Null input returns "".
                    tdz += string.Format("{0:x}", dz1[i]).PadLeft(2, '0');
                }
            }
            return tdz.ToUpper();
        }

        public static string viewHex(string value)
        {
            string tdz = "";
            // Encoding.ASCII replaces any character above 127 with '?' (0x3F). Example: "AB" gives
            // "4142".
            byte[] bytes1 = value != null ? System.Text.Encoding.ASCII.GetBytes(value) : new byte[0];
            if (value != null)
            {
                for (int i = 0; i < bytes1.Length; i++)
                {
                    string hstr = string.Format("{0:x}", bytes1[i]);
                    hstr = hstr.PadLeft(2, '0');
                    tdz += hstr;
                }

            }
            return tdz.ToUpper();
        }

        public static string viewString(byte[] dz1, int startIndex, int dlength)
        {
            string tdz = "";
            if (dz1 != null)
            {
                for (int i = 0; i < dz1.Length; i++)
                {
                    // dlength is compared with the absolute index, so it acts as an exclusive end
                    // position rather than a length. With startIndex 2 and dlength 5, bytes 2, 3
                    // and 4 are taken. Each byte becomes the char with the same code.
                    if (i >= startIndex && i < dlength)
                        tdz += Convert.ToChar(dz1[i]).ToString();
                }
            }
            return tdz;
        }

        public static string viewString(string hval)
        {
            string tdz = "";
            string htemp = "";
            // Characters are gathered in pairs and decoded when the odd index closes a pair.
            // Example: "4142" gives "AB". An odd trailing character stays in htemp and is dropped.
            // A non-hex pair throws from getDecimalValue, because only the byte conversion is
            // inside the try.
            for (int i = 0; i < hval.Length; i++)
            {
                htemp += hval.Substring(i, 1);
                if (i % 2 != 0)
                {
                    long ival = getDecimalValue(htemp);
                    htemp = "";
                    byte ib = 0;
                    try
                    {
                        ib = Convert.ToByte(ival);
                    }
                    catch (Exception)
                    {
                        ib = 65;
                    }

                    tdz += viewString(new byte[] { ib }, 0, 1);
                }
            }
            return tdz;
        }

        /// <summary>
        /// Returns null for null input. Otherwise it fills the output from both ends with two
        /// indexes, so {1, 2, 3} becomes {3, 2, 1}.
        /// </summary>
        public static byte[] reverseArray(byte[] list1)
        {
            if (list1 == null) return null;
            byte[] liste = new byte[list1.Length];
            int j = liste.Length - 1;
            for (int i = 0; i < liste.Length; i++)
            {
                liste[i] = list1[j];
                j--;
            }
            return liste;
        }

        /// <summary>
        /// Builds the reversed text one character at a time: "abc" becomes "cba". Null input
        /// throws.
        /// </summary>
        public static string reverse(string str)
        {
            string reversedStr = "";
            for (int i = 0; i < str.Length; i++)
            {
                reversedStr += Convert.ToString(str[str.Length - i - 1]);
            }
            return reversedStr;
        }

        /// <summary>
        /// The key bytes are ASCII and the data bytes are UTF-8. The 20-byte HMAC-SHA1 digest is
        /// returned as 40 upper-case hex characters through viewHex.
        /// </summary>
        public static string getSHA1Hash(string key, string data)
        {
            if (key == null) key = "HMAC_KEY_PLACEHOLDER";
            byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes(key);
            byte[] dataBytes = System.Text.Encoding.UTF8.GetBytes(data);
            System.Security.Cryptography.HMACSHA1 sha1 = new System.Security.Cryptography.HMACSHA1(keyBytes);
            return viewHex(sha1.ComputeHash(dataBytes));
        }

        /// <summary>
        /// Reverses the byte order of hex text while keeping the two digits of each byte in place.
        /// Example: "12345678" gives "78563412". Odd-length text is first padded with a leading
        /// '0', so "ABC" becomes "0ABC" and then "BC0A".
        /// </summary>
        public static string swapBytes(string hexValPrm)
        {
            string retVal = "";
            if (hexValPrm.Length % 2 != 0)
                hexValPrm = "0" + hexValPrm;
            string tempVal = "";
            for (int i = 0; i < hexValPrm.Length; i++)
            {
                // Characters are read from the end. Each pair is collected backwards and then
                // reversed by reverse() to restore its digit order.
                tempVal += Convert.ToString(hexValPrm[hexValPrm.Length - i - 1]);

                if (tempVal.Length == 2)
                {
                    retVal += reverse(tempVal);
                    tempVal = "";
                }
            }
            return retVal;
        }

        public static string getSayacAkimiString(int sayacAkimi)
        {
            // Codes 1–9 map to the labels below; any other code keeps this dash placeholder.
            string retVal = "---------";

            switch (sayacAkimi)
            {
                case 1:
                    retVal = "16A-1P";
                    break;
                case 2:
                    retVal = "32A-1P";
                    break;
                case 3:
                    retVal = "63A-1P";
                    break;
                case 4:
                    retVal = "32A-3P";
                    break;
                case 5:
                    retVal = "63A-3P";
                    break;
                case 6:
                    retVal = "125A-3P";
                    break;
                case 7:
                    retVal = "250A-3P";
                    break;
                case 8:
                    retVal = "400A-3P";
                    break;
                case 9:
                    retVal = "600A-3P";
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// The inverse of getSayacAkimiString. Matching is exact and case-sensitive, and an unknown
        /// or null string returns 0.
        /// </summary>
        public static int getSayacAkimiInteger(string sayacAkimiStr)
        {
            int retVal = 0;
            switch (sayacAkimiStr)
            {
                case "16A-1P":
                    retVal = 1;
                    break;
                case "32A-1P":
                    retVal = 2;
                    break;
                case "63A-1P":
                    retVal = 3;
                    break;
                case "32A-3P":
                    retVal = 4;
                    break;
                case "63A-3P":
                    retVal = 5;
                    break;
                case "125A-3P":
                    retVal = 6;
                    break;
                case "250A-3P":
                    retVal = 7;
                    break;
                case "400A-3P":
                    retVal = 8;
                    break;
                case "600A-3P":
                    retVal = 9;
                    break;
            }
            return retVal;
        }

        public static string getSaatString(string hval)
        {
            // The hex text is treated as little-endian, byte-swapped and then parsed. Example:
            // "10000000" becomes "00000010", which is 16 seconds after the Unix epoch in UTC. A
            // value too large for DateTime makes AddSeconds throw ArgumentOutOfRangeException.
            long uzunSaat = InetUtil.getDecimalValue(swapBytes(hval));
            System.DateTime d = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            d = d.AddSeconds(uzunSaat);
            return string.Format("{0:dd.MM.yyyy HH:mm:ss}", d);
        }

        public static string getCommandRemarkString(int cmdNo, bool komutGonderildi)
        {
            // This initial text is always overwritten, because the switch below has a default
            // case.
            string retVal = "Bilgi " + (komutGonderildi ? "Gönderildi" : "Gönderilecek") + ".";
            // Codes 1–14 and 101–131 have texts, and 115 falls to the default. The 101-series is
            // not in the same order as 1–14: 6 and 106, for example, map to different commands.
            // The flag only selects which of the two verb forms is appended.
            switch (cmdNo)
            {
                case 1: retVal = "Status komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //STATUS_REQUEST
                case 2: retVal = "Elektrik krdisi yükleme komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //ELEKTRIK KREDISI YUKLE
                case 3: retVal = "Su kredisi yükleme komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //SU KREDISI YUKLE
                case 4: retVal = "Elektrik kredisini al komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;  //ELEKTRIK KREDISINI AL
                case 5: retVal = "Su kredisini al komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //SU KREDISINI AL
                case 6: retVal = "Elektrik kapat komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;  //Elektrik kapat
                case 7: retVal = "Su kapat komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //SU KAPAT
                case 8: retVal = "Saat oku komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; // SAAT_OKU
                case 9: retVal = "Saat ögret komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; // SAAT_OGRET
                case 10: retVal = "Sayaç akimi oku komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //SAYAC_AKIM_OKU
                case 11: retVal = "Sayaç akimi ögret komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //SAYAC_AKIM_OGRET
                case 12: retVal = "Mesaj gönder komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //MESAJ_GONDER
                case 13: retVal = "Tekne kodu oku komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //TEKNE KODU OKU
                case 14: retVal = "Tekne kodu ögret komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //TEKNE KODU OGRET
                case 101: retVal = "Status komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //STATUS_REQUEST
                case 102: retVal = "Elektrik krdisi yükleme komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //ELEKTRIK KREDISI YUKLE
                case 103: retVal = "Su kredisi yükleme komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //SU KREDISI YUKLE
                case 104: retVal = "Elektrik kredisini al komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;  //ELEKTRIK KREDISINI AL
                case 105: retVal = "Su kredisini al komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //SU KREDISINI AL
                case 106: retVal = "Tekne kodu ögret komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //TEKNE KODU OGRET
                case 107: retVal = "Tekne kodu oku komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //TEKNE KODU OKU
                case 108: retVal = "Sayaç akimi ögret komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //SAYAC_AKIM_OGRET
                case 109: retVal = "Sayaç akimi oku komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //SAYAC_AKIM_OKU
                case 110: retVal = "Saat ögret komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; // SAAT_OGRET
                case 111: retVal = "Saat oku komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; // SAAT_OKU
                case 112: retVal = "Mesaj gönder komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //MESAJ_GONDER

                case 113: retVal = "Elektrik kapat komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;  //Elektrik kapat
                case 114: retVal = "Su kapat komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break; //SU KAPAT
                
                case 116: retVal = "Su ton fiyati ögret komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;
                case 117: retVal = "Su ton fiyati oku komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;
                case 118: retVal = "ELEKTRIK KW FIYATI OGRET komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;
                case 119: retVal = "ELEKTRIK KW FIYATI OKU komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;
                case 120: retVal = "HESAPLAMA METODU OGRET komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;
                case 121: retVal = "HESAPLAMA METODU OKU komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;

                case 122: retVal = "sKredi OGRET  (Harcanan Su) komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;
                case 123: retVal = "sKredi OKU (Harcanan Su) komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;
                case 124: retVal = "eKredi OGRET  (Harcanan Elektrik) komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;
                case 125: retVal = "eKredi OKU (Harcanan Elektrik) komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;
                case 126: retVal = "eOnSayac OGRET ( Pulse Sayisi ) komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;
                case 127: retVal = "eOnSayac OKU ( Pulse Sayisi ) komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;
                case 128: retVal = "sOnSayac OGRET ( Pulse Sayisi ) komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;
                case 129: retVal = "sOnSayac OKU ( Pulse Sayisi ) komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;

                case 130: retVal = "LANGUAGE OGRET komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;
                case 131: retVal = "LANGUAGE OKU komutu " + (komutGonderildi ? "gönderildi" : "gönderilecek") + "."; break;

                default: retVal = "??? Komut bilmiyor!!!"; break;
            }
            return retVal;

        }
    }
}
