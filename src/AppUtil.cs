/*
 * Shared static helpers: one settings object, one web-service client instance and the application
 * base path, plus file logging, hex/byte/string conversions, HMAC-SHA1 hashing, MAC address lookup
 * and registry lookup. Log writers build time-sliced file names under appPath plus log\ and lock
 * on the interned file name, so threads in this process that write the same file take turns. Hex
 * conversions pass through two thread-static scratch fields, and parsing text to a number is
 * delegated to InetUtil.getDecimalValue. The logging, cleanup and MAC helpers swallow or log their
 * own exceptions, while getGenelParamatreDataString throws on a bad response.
 */
using LoraNetWSV2.localhost;
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using System.Web.Services;

namespace LoraNetWSV2
{

    public partial class AppUtil
    {
        /// <summary>
        /// One settings instance shared by every caller; ComDataUtil reads NetworkID from it.
        /// </summary>
        internal static AppParams appParams = new AppParams();
        internal static SqlDbServisi dbServisi;
        /// <summary>
        /// Log paths append "log\\" to this value directly, so they rely on it ending in a
        /// directory separator, as the base directory normally does.
        /// </summary>
        internal static string appPath = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// A single shared client that getInetWS hands out; every caller gets this same instance.
        /// </summary>
        internal static Service inetWS = new Service();
        internal static int servisTipi = 1;
        public static localhost.Service getInetWS()
        {
            return inetWS;
        }

        /// <summary>
        /// Unwraps a service response that holds one value. A null response, a non-zero error, a
        /// null DataSet or a DataSet with no tables each throw with a message. Otherwise it returns
        /// the RETVALUE column of the first row of the first table, upper-cased and trimmed, or an
        /// empty string when that table has no rows.
        /// </summary>
        public static string getGenelParamatreDataString(ResponseObj robj)
        {
            if (robj == null)
            {
                throw new System.Exception("Servis cevap hatasi!");
            }

            if (robj.error != 0)
            {
                // The thrown text carries both msg and msg2 from the response, so the service's
                // own explanation travels with the exception.
                throw new System.Exception("Servis cevap hatasi!\r\n" + robj.msg + "\r\nmsg2:" + robj.msg2);
            }


            System.Data.DataSet dSet = robj.responseDataSet;
            if (dSet == null)
            {
                throw new System.Exception("Veri kümesi NULL!.....");
            }

            if (dSet.Tables.Count <= 0)
            {
                throw new System.Exception("Veri kümesi bos!");
            }

            System.Data.DataTable dTable = dSet.Tables[0];
            string retVal = "";
            if (dTable.Rows.Count > 0)
            {
                // A missing RETVALUE column makes the DataRow indexer throw, while a DBNull value
                // becomes an empty string through ToString.
                retVal = dTable.Rows[0]["RETVALUE"].ToString().ToUpper().Trim();
            }

            return retVal;
        }

        internal static string tokenID = "TOKEN_ID_PLACEHOLDER";

        /// <summary>
        /// Scratch state for the hex conversions; each thread has its own copy. The initializers
        /// run on one thread only, so every conversion resets these fields before using them.
        /// </summary>
        [ThreadStatic]
        private static string hexValue = "";
        [ThreadStatic]
        private static long decimalValue = 0;

        internal static int comPeriodMax = 100;

        public static string LogTag = "LORAWinSrv";

        /// <summary>
        /// The empty macid makes writeToLog2 choose the general GLog_ file.
        /// </summary>
        public static void writeToLog(int deviceSoketNo, string posTermId, string prmData)
        {
            writeToLog2(deviceSoketNo, "", posTermId, prmData);
        }

        /// <summary>
        /// Appends one timestamped line to a log file whose name depends on macid and deviceSoketNo
        /// and changes every ten minutes. If the file cannot be opened, the line is dropped
        /// silently. Any other exception goes to the error log under posTermId, so this method does
        /// not throw to its caller.
        /// </summary>
        public static void writeToLog2(int deviceSoketNo, string macid, string posTermId, string prmData)
        {
            try
            {
                string anaDizin = AppUtil.appPath+"log\\";

                string dosyaIsim = "Log";

                try
                {
                    // An empty macid gives GLog_<yyyyMMdd_HH>. A non-negative socket number gives
                    // TLog_ with the number padded to four digits, e.g. socket 7 and macid AB12
                    // give TLog_0007 _AB12_<yyyyMMdd_HH>. Otherwise the name is TLog_<macid>_
                    // <yyyyMMdd_HH>. The spaces are part of the file name.
                    if (string.IsNullOrEmpty(macid) == true)
                    {
                        dosyaIsim = "GLog_" + string.Format("{0:yyyyMMdd_HH}", DateTime.Now);
                    }
                    else if (deviceSoketNo >= 0)
                    {
                        dosyaIsim = "TLog_" + deviceSoketNo.ToString().PadLeft(4, '0') + " _" + macid + "_" + string.Format("{0:yyyyMMdd_HH}", DateTime.Now);
                    }
                    else
                    {
                        dosyaIsim = "TLog_" + macid + "_  " + string.Format("{0:yyyyMMdd_HH}", DateTime.Now);
                    }

                }
                catch (System.Exception)
                {
                    ;
                }

                // The minute divided by ten gives a slot from 0 to 5, e.g. minute 37 gives 3, so
                // each hour is split across six log files.
                int dakika = DateTime.Now.Minute;
                int dakikaYs = dakika / 10;
                string dakikaString = dakikaYs.ToString();

                dosyaIsim = dosyaIsim + "_" + dakikaString + ".log";

                // Interning makes every caller in this process that builds the same file name lock
                // the same string object, so their writes do not interleave; writers to different
                // files do not block each other.
                lock (string.Intern(dosyaIsim))
                {
                    FileStream fileStream = null;
                    try
                    {
                        // Append creates the file if it is missing. If that throws, OpenOrCreate
                        // is tried. If both fail, for example because the log directory does not
                        // exist, the line is dropped with no report.
                        fileStream = new FileStream(anaDizin + dosyaIsim, FileMode.Append);
                    }
                    catch (Exception)
                    {
                    }

                    if (fileStream == null)
                    {
                        try
                        {
                            fileStream = new FileStream(anaDizin + dosyaIsim, FileMode.OpenOrCreate);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (fileStream == null)
                    {
                        return;
                    }
                    // Each entry starts on a new line with a millisecond timestamp and a comma.
                    prmData = "\r\n" + string.Format("{0:dd.MM.yyyy HH:mm:ss.fff}", DateTime.Now) + "," + prmData;

                    // Encoded with code page 1254, a single-byte encoding, so each character
                    // becomes one byte and characters outside that code page are replaced.
                    byte[] bytes = Encoding.GetEncoding(1254).GetBytes(prmData);

                    try
                    {
                        fileStream.Write(bytes, 0, bytes.Length);
                    }
                    finally
                    {
                        fileStream.Close();
                    }
                }

            }
            catch (Exception ex)
            {
                // Catches exceptions raised while the entry is being built. writeToLogError
                // ignores its own failures, so nothing escapes from here.
                writeToLogError(posTermId, ex.Message);
            }
        }

        /// <summary>
        /// Appends to an hourly error file named Error_&lt;posTermId&gt;_&lt;yyyyMMddHH&gt;.log, or
        /// Error_&lt;yyyyMMddHH&gt;.log when posTermId is null or empty. It uses the same
        /// interned-name lock and the same two open attempts as writeToLog2, and it ignores every
        /// exception.
        /// </summary>
        public static void writeToLogError(string posTermId, string prmData)
        {
            try
            {
                string anaDizin = AppUtil.appPath + "log\\";

                string dosyaIsim = "Error";
                if (!string.IsNullOrEmpty(posTermId))
                {
                    dosyaIsim = dosyaIsim + "_" + posTermId;
                }

                try
                {
                    dosyaIsim = dosyaIsim + "_" + string.Format("{0:yyyyMMddHH}", DateTime.Now);
                }
                catch (Exception)
                {
                    ;
                }

                dosyaIsim = dosyaIsim + ".log";
                lock (string.Intern(dosyaIsim))
                {
                    FileStream fileStream = null;
                    try
                    {
                        fileStream = new FileStream(anaDizin + dosyaIsim, FileMode.Append);
                    }
                    catch (Exception)
                    {
                    }

                    if (fileStream == null)
                    {
                        try
                        {
                            fileStream = new FileStream(anaDizin + dosyaIsim, FileMode.OpenOrCreate);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (fileStream == null)
                    {
                        return;
                    }
                    prmData = "\r\n" + string.Format("{0:dd.MM.yyyy HH:mm:ss}", DateTime.Now) + "," + prmData;
                    // ASCII encoding writes any non-ASCII character as a question mark. The
                    // timestamp has seconds precision only.
                    byte[] bytes = Encoding.ASCII.GetBytes(prmData);
                    try
                    {
                        fileStream.Write(bytes, 0, bytes.Length);
                    }
                    finally
                    {
                        fileStream.Close();
                    }
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes jsonData as UTF-8 to path + fileName, replacing earlier content. The two parts
        /// are joined with no separator, so path must already end with one. Failures are written to
        /// the general log through writeToLog.
        /// </summary>
        public static void writeJSonData(string path, string fileName, string jsonData)
        {
            try
            {
                string completePath = path + fileName;
                lock (string.Intern(completePath))
                {
                    FileStream fs = null;
                    try
                    {
                        // FileMode.Create truncates an existing file, so after a successful open
                        // the file holds only the new data.
                        fs = new FileStream(completePath, FileMode.Create);
                    }
                    catch (Exception)
                    {
                    }

                    if (fs == null)
                    {
                        try
                        {
                            fs = new FileStream(completePath, FileMode.OpenOrCreate);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (fs == null)
                    {
                        return;
                    }
                    byte[] bs = Encoding.UTF8.GetBytes(jsonData);
                    try
                    {
                        fs.Write(bs, 0, bs.Length);
                        fs.Flush();
                    }
                    finally
                    {
                        fs.Close();
                        fs.Dispose();
                    }
                }
            }
            catch (System.Exception exp)
            {
                writeToLog(-1, "", exp.Message);
            }
        }

        /// <summary>
        /// Time of the last sweep of the application's own log folder. It starts at MinValue, so
        /// the first call sweeps at once.
        /// </summary>
        private static DateTime lastLogCleanup = DateTime.MinValue;
        /// <summary>
        /// Deletes *.log files in directoryName that were created more than logGunSayiTmp days ago,
        /// logging each deletion to the general log. Then, at most once an hour, it does the same
        /// for appPath plus log\. Values below 1 are raised to 1, so at least one day of logs is
        /// kept.
        /// </summary>
        public static void deleteLogFiles(int logGunSayiTmp, string directoryName)
        {
            try
            {
                if (logGunSayiTmp < 1)
                {
                    logGunSayiTmp = 1;
                }
                writeToLog(-1, "", "\r\nLog Siliniyor...   directory : " + directoryName + "\r\n");
                DirectoryInfo d = new DirectoryInfo(directoryName);

                FileInfo[] Files = d.GetFiles("*.log");
                foreach (FileInfo file in Files)
                {
                    try
                    {
                        long nowTicks = DateTime.Now.Ticks;
                        long ticks = file.CreationTime.Ticks;

                        // The cut-off is now minus the day count in ticks, e.g. 3 days keeps files
                        // created within the last 72 hours. The file's creation time decides, not
                        // its last write time.
                        long oldestTicks = nowTicks - (TimeSpan.TicksPerDay * logGunSayiTmp);

                        if (ticks < oldestTicks)
                        {
                            writeToLog(-1, "", "\r\n        Silinen dosya : " + file.Name);
                            file.Delete();
                        }
                    }
                    catch (Exception exc)
                    {
                        // A failure on one file is logged and the loop goes on to the next file.
                        writeToLog(-1, "", "\r\nError : 323\r\n " + exc.Message);
                    }
                }
                writeToLog(-1, "", "\r\n");
            }
            catch (Exception exc)
            {
                writeToLog(-1, "", "\r\nError : 33420\r\n " + exc.Message);
            }

            // 1 sa. arayla isletim dizinindeki log klasörünü temizle
            try
            {
                // Only this second sweep is throttled; the directoryName pass above runs on every
                // call.
                if ((DateTime.Now - lastLogCleanup).TotalMinutes < 60) return;
                lastLogCleanup = DateTime.Now;
                string logPath = AppUtil.appPath + "log\\";
                if (!System.IO.Directory.Exists(logPath)) return;
                foreach (string f in System.IO.Directory.GetFiles(logPath, "*.log"))
                {
                    try
                    {
                        System.IO.FileInfo fi = new System.IO.FileInfo(f);
                        // A failure on any file here is ignored with no log entry, and the loop
                        // continues.
                        if (fi.CreationTime < DateTime.Now.AddDays(-logGunSayiTmp)) fi.Delete();
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Upper-cases the text and passes it to InetUtil.getDecimalValue, returning the result
        /// through the thread-static decimalValue. A null argument throws at ToUpper.
        /// </summary>
        public static long getDecimalValue(string hexVal)
        {
            hexVal = hexVal.ToUpper();
            hexValue = "";
            decimalValue = 0;
            hexToDecimal(hexVal);

            return decimalValue;
        }

        private static void hexToDecimal(string hexVal)
        {
            decimalValue = InetUtil.getDecimalValue(hexVal);
        }

        /// <summary>
        /// Turns the bytes into hex text in array order, e.g. {0x01, 0x02} becomes "0102", then
        /// parses that text. viewHex already gives two digits per byte, so the padding does not
        /// change the length.
        /// </summary>
        public static long getDecimalValue(byte[] dzPrm)
        {
            return getDecimalValue(viewHex(dzPrm).ToUpper().PadLeft(dzPrm.Length * 2, '0'));
        }

        /// <summary>
        /// Builds hex digits by recursive division into hexValue and returns them upper-case with
        /// no leading zeros, e.g. 255 gives "FF" and 0 gives "0".
        /// </summary>
        public static string getHexValue(long decimalVal)
        {
            hexValue = "";
            decimalValue = 0;
            decimalToHex(decimalVal, "");
            string mystr = hexValue;
            hexValue = "";
            return mystr.ToUpper();
        }

        /// <summary>
        /// Same digits as getHexValue, left-padded with zeros to lprm characters, e.g. 10 with lprm
        /// 4 gives "000A". A result longer than lprm is not cut.
        /// </summary>
        public static string getHexValuePadLeft(long decimalVal, int lprm)
        {
            hexValue = "";
            decimalValue = 0;
            decimalToHex(decimalVal, "");
            string mystr = hexValue;
            hexValue = "";
            return mystr.PadLeft(lprm, '0');
        }


        /// <summary>
        /// Puts the digit for desimal % 16 in front of the text built so far and recurses on
        /// desimal / 16 until the value is under 16. For 300: 300 % 16 = 12 gives "C", 18 % 16 = 2
        /// gives "2C", and the final 1 gives "12C".
        /// </summary>
        private static void decimalToHex(long desimal, string hexvalue)
        {
            if (desimal < 16)
            {
                hexValue = getHexValue2(desimal.ToString()) + hexvalue;
            }
            else
            {
                hexvalue = getHexValue2((desimal % 16).ToString()) + hexvalue;
                decimalToHex(desimal / 16, hexvalue);
            }
        }

        /// <summary>
        /// Takes one digit value as text. Values 0 to 9 are returned unchanged; 10 to 15 become A
        /// to F, because 10 + 55 is the character code of A.
        /// </summary>
        private static string getHexValue2(string hex)
        {
            if (Convert.ToInt32(hex) < 10)
                return hex;
            char c = Convert.ToChar(Convert.ToInt32(hex) + 55);
            return c.ToString();
        }

        /// <summary>
        /// Each element goes through Convert.ToByte, so a value outside 0 to 255 or a non-numeric
        /// element throws. A null list returns null.
        /// </summary>
        public static byte[] getByteArray(ArrayList list1)
        {
            if (list1 == null)
                return null;

            byte[] retVal = new byte[list1.Count];
            for (int i = 0; i < list1.Count; i++)
            {
                byte tmpVal = Convert.ToByte(list1[i]);
                retVal[i] = tmpVal;
            }
            return retVal;
        }

        /// <summary>
        /// Parses two hex characters per byte. An odd final character is ignored, e.g. "ABC" gives
        /// the single byte 0xAB, and a pair that fails to parse becomes 0. Null or empty input
        /// returns null.
        /// </summary>
        public static byte[] getByteArray(string hexValuePrm)
        {
            if (string.IsNullOrEmpty(hexValuePrm) == true)
                return null;
            byte[] retVal = new byte[hexValuePrm.Length / 2];
            for (int i = 0; i < retVal.Length; i++)
            {
                string dataChar = hexValuePrm.Substring(i * 2, 2);
                try
                {
                    retVal[i] = (byte)(AppUtil.getDecimalValue(dataChar));
                }
                catch (Exception)
                {
                    retVal[i] = 0;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Joins a list of byte arrays into one array in list order. Every element must be a
        /// byte[], or the cast throws.
        /// </summary>
        public static byte[] getByteArray2(ArrayList list1)
        {
            if (list1 == null)
                return null;

            ArrayList retList = new ArrayList();

            for (int i = 0; i < list1.Count; i++)
            {
                byte[] byteTmp = (byte[])list1[i];
                for (int j = 0; j < byteTmp.Length; j++)
                {
                    retList.Add(byteTmp[j]);
                }
            }

            byte[] retVal = new byte[retList.Count];
            for (int i = 0; i < retList.Count; i++)
            {
                try
                {
                    retVal[i] = Convert.ToByte(retList[i]);
                }
                catch (Exception)
                {
                    retVal[i] = (byte)(' ');
                }
            }
            return retVal;
        }

        /// <summary>
        /// Pairs characters the same way as getByteArray(string) but returns ints, e.g. "0AFF"
        /// gives {10, 255}.
        /// </summary>
        public static int[] getIntArray(string hexValuePrm)
        {
            if (string.IsNullOrEmpty(hexValuePrm) == true)
                return null;
            int[] retVal = new int[hexValuePrm.Length / 2];
            for (int i = 0; i < retVal.Length; i++)
            {
                string dataChar = hexValuePrm.Substring(i * 2, 2);
                try
                {
                    retVal[i] = (int)(AppUtil.getDecimalValue(dataChar));
                }
                catch (Exception)
                {
                    retVal[i] = 0;
                }
            }
            return retVal;
        }
        /// <summary>
        /// Gives two upper-case hex digits per byte, e.g. {0x0A, 0xFF} gives "0AFF". Null gives an
        /// empty string.
        /// </summary>
        public static string viewHex(byte[] dz1)
        {
            string str = "";
            if (dz1 != null)
            {
                for (int i = 0; i < dz1.Length; i++)
                {
                    str = str + string.Format("{0:x}", dz1[i]).PadLeft(2, '0');
                }
            }
            return str.ToUpper();
        }

        /// <summary>
        /// ASCII-encodes the text and dumps it as hex, e.g. "AB" gives "4142". Non-ASCII characters
        /// become 3F, the question mark.
        /// </summary>
        public static string viewHex(string value)
        {
            string str = "";
            if (value != null)
            {
                byte[] dz1 = Encoding.ASCII.GetBytes(value);
                for (int i = 0; i < dz1.Length; i++)
                {
                    string str2 = string.Format("{0:x}", dz1[i]).PadLeft(2, '0');
                    str = str + str2;
                }
            }
            return str.ToUpper();
        }

        /// <summary>
        /// Takes the bytes from startIndex for dlength positions and maps each to the char with the
        /// same code. Positions past the end of the array are skipped, so an oversized window does
        /// not throw.
        /// </summary>
        public static string viewString(byte[] dz1, int startIndex, int dlength)
        {
            string str = "";
            if (dz1 != null)
            {
                for (int i = 0; i < dz1.Length; i++)
                {
                    if (i >= startIndex && i < startIndex + dlength)
                    {
                        str = str + Convert.ToChar(dz1[i]).ToString();
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// Decodes hex text two characters at a time into chars, e.g. "4142" gives "AB". A value
        /// that Convert.ToByte rejects becomes 'A', and an odd final character is dropped.
        /// </summary>
        public static string viewString(string hval)
        {
            string str2 = "";
            string hvalTmp = "";
            for (int i = 0; i < hval.Length; i++)
            {
                hvalTmp = hvalTmp + hval.Substring(i, 1);
                if ((i % 2) != 0)
                {
                    long val = AppUtil.getDecimalValue(hvalTmp);
                    hvalTmp = "";
                    byte zVal = 0;
                    try
                    {
                        zVal = Convert.ToByte(val);
                    }
                    catch (Exception)
                    {
                        zVal = (byte)'A';
                    }
                    str2 = str2 + AppUtil.viewString(new byte[] { zVal }, 0, 1);
                }
            }
            return str2;
        }

        /// <summary>
        /// Returns a new array with the bytes in reverse order and leaves the input unchanged.
        /// </summary>
        public static byte[] reverseArray(byte[] list1)
        {
            if (list1 == null)
                return null;

            byte[] retVal = new byte[list1.Length];

            int j = retVal.Length - 1;
            for (int i = 0; i < retVal.Length; i++)
            {
                retVal[i] = list1[j];
                j--;
            }
            return retVal;
        }

        /// <summary>
        /// Returns the characters in reverse order. A null argument throws.
        /// </summary>
        public static string reverse(string str)
        {
            string strNew = "";
            for (int i = 0; i < str.Length; i++)
            {
                strNew = strNew + Convert.ToString(str[str.Length - i - 1]);
            }
            return strNew;
        }

        /// <summary>
        /// Computes HMAC-SHA1 of the UTF-8 bytes of data, keyed with the ASCII bytes of key, and
        /// returns 40 upper-case hex characters. A null key falls back to a fixed built-in key.
        /// </summary>
        public static string getSHA1Hash(string key, string data)
        {
            if (key == null) { key = "HMAC_KEY_PLACEHOLDER"; }
            byte[] keyb = Encoding.ASCII.GetBytes(key);
            byte[] msgb = Encoding.UTF8.GetBytes(data);
            System.Security.Cryptography.HMACSHA1 sha1 = new System.Security.Cryptography.HMACSHA1(keyb);
            return viewHex(sha1.ComputeHash(msgb));
        }

        /// <summary>
        /// Reverses the byte order of a hex string while keeping each byte's two digits in order,
        /// e.g. "123456" gives "563412". Odd-length input first gets a leading zero, so "ABC"
        /// becomes "0ABC" and gives "BC0A".
        /// </summary>
        public static string swapBytes(string hexValPrm)
        {
            string retVal = "";
            if (hexValPrm.Length % 2 != 0)
            {
                hexValPrm = "0" + hexValPrm;
            }
            string charVal = "";
            for (int i = 0; i < hexValPrm.Length; i++)
            {
                // Characters are read from the end, so each pair arrives with its digits reversed,
                // and reverse() puts them back.
                charVal = charVal + Convert.ToString(hexValPrm[hexValPrm.Length - i - 1]);
                if (charVal.Length == 2)
                {
                    retVal = retVal + reverse(charVal);
                    charVal = "";
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns the MacAddress of the first IP-enabled adapter that WMI reports, with the colons
        /// removed. If no adapter matches, or any exception occurs, it returns an empty string.
        /// </summary>
        public static string getMacAddress()
        {
            try
            {
                System.Management.ManagementClass mgmtClass = new System.Management.ManagementClass("Win32_NetworkAdapterConfiguration");

                System.Management.ManagementObjectCollection mgmtObjCol = mgmtClass.GetInstances();

                string MACAddress = string.Empty;
                foreach (System.Management.ManagementObject mgmtObj in mgmtObjCol)
                {
                    if (MACAddress == string.Empty)
                    {
                        // make sure it's a real network object
                        if ((bool)mgmtObj["IPEnabled"])
                        {
                            MACAddress = mgmtObj["MacAddress"].ToString();
                            string ipAdres = mgmtObj["IPAddress"].ToString();
                        }
                    }

                    // Every WMI object is disposed, including those seen after the first match.
                    mgmtObj.Dispose();
                }

                System.Net.IPAddress[] myIPs = System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName());
                if (myIPs != null && myIPs.Length > 0)
                {
                    string myip = myIPs[0].ToString();
                }

                return MACAddress.Replace(":", "");
            }
            catch (System.Exception)
            {
            }

            return "";
        }

        /// <summary>
        /// Reads a string value from HKEY_CURRENT_USER under a fixed SOFTWARE subkey plus
        /// applicationName, creating the key if needed. When the value is missing, defvalue is
        /// stored and returned. A value that is not a string makes the cast throw.
        /// </summary>
        public static string getRegistryValueFromCurrentUser(string applicationName, string key, string defvalue)
        {
            Microsoft.Win32.RegistryKey tmp = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\sylevan\\" + applicationName);
            string deger = "";
            if (tmp.GetValue(key) == null)
            {
                tmp.SetValue(key, defvalue);
                deger = defvalue;
            }
            else
            {
                deger = (string)tmp.GetValue(key);
            }
            Microsoft.Win32.Registry.CurrentUser.Flush();
            tmp.Close();
            return deger;
        }

        internal static bool testApp = false;
    }


}
