/*
 * xUnit tests for the frame builder, the reply parser, the hex and text helpers, the log writer
 * and its cleanup, and the JSON writer. The frame and reply cases use meter 1001, whose id appears
 * little-endian as E9030000. Tests that change the static AppUtil.appPath go through
 * GeciciLogDizininde, which restores the old value afterwards. Test parallelization is turned off
 * for the whole assembly.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

// The project's utilities keep static state (AppUtil's paths and settings): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LoraNetWSV2.Tests
{
    public class ComDataTests
    {
        [Theory]
        [InlineData(2, "11", 500, 0, "E903000011FFA1B2C3D4000000000000" + "00000000" + "F4010000" + "DB")]
        // READ_FULL_DATA sends status FF and no credit, whatever the row holds.
        [InlineData(1, "11", 500, 300, "E9030000FFFFA1B2C3D4000000000000" + "00000000" + "00000000" + "D4")]
        // Emergency water close keeps the credit layout of the 100-199 range and sets only electricity.
        [InlineData(102, "11", 500, 300, "E903000011FFA1B2C3D4000000000000" + "00000000" + "F4010000" + "DB")]
        public void CreditFrameCarriesIdCardCreditsAndChecksum(int cmdNo, string durum, int eKredi, int sKredi, string beklenen)
        {
            string writeDataPrm = "";
            byte[] frame = ComDataUtil.getSentData(cmdNo, 1001, "", "", "", "", durum, "A1B2C3D4", eKredi, sKredi, ref writeDataPrm);

            // writeDataPrm is the frame as uppercase hex without spaces, so the frame and the text
            // must match exactly.
            Assert.Equal(beklenen, writeDataPrm);
            Assert.Equal(beklenen, InetUtil.ByteArrayToString(frame));
        }

        [Fact]
        public void RangeCommandFrameCarriesFunctionAddressLengthDataAndChecksum()
        {
            string writeDataPrm = "";
            byte[] frame = ComDataUtil.getSentData(116, 1001, "01", "10", "02", "00 ff", "11", "A1B2C3D4", 500, 300, ref writeDataPrm);

            // The layout is id E9030000, function 10, address 01, length 02, data 00FF (the space
            // is dropped), then checksum FE (sum 0x1FE). The function is placed before the address
            // even though the address argument comes first. Status, card id and credits are left
            // out.
            Assert.Equal("E903000010010200FFFE", writeDataPrm);
            Assert.Equal(10, frame.Length);
        }

        [Fact]
        public void GoodReplyIsDecoded()
        {
            // This 32-byte reply holds: id 000003E9 read big-endian (1001), one status byte, one
            // error byte, a 4-byte card id, a 6-byte MAC, then four little-endian 4-byte counters.
            byte[] cevap = InetUtil.StringToByteArrayFastest(
                "000003E9" + "5A" + "21" + "A1B2C3D4" + "010203040506" + "10270000" + "F4010000" + "64000000" + "C8000000");

            LoraReceivedData lrd = ComDataUtil.parseData(cevap);

            Assert.Equal(0, lrd.error);
            Assert.Equal(1001, lrd.rs485ID);
            Assert.Equal("E9030000", lrd.rs485IDX);
            // Status byte 5A splits into nibbles: the high nibble 5 is the electricity status and
            // the low nibble A (10) is the water status.
            Assert.Equal(10, lrd.suStatu);
            Assert.Equal(5, lrd.elektrikStatu);
            // Error byte 21 splits the same way: 2 for electricity and 1 for water.
            Assert.Equal(1, lrd.suError);
            Assert.Equal(2, lrd.elektrikError);
            Assert.Equal("A1B2C3D4", lrd.mfIDStr);
            Assert.Equal("010203040506", lrd.MACIDStr);
            // Counter order: 0x2710 (10000) water credit, 0x1F4 (500) electricity credit, 0x64
            // (100) water used, 0xC8 (200) electricity used.
            Assert.Equal(10000, lrd.sKredi);
            Assert.Equal(500, lrd.eKredi);
            Assert.Equal(100, lrd.sHarcanan);
            Assert.Equal(200, lrd.eHarcanan);
        }

        [Theory]
        [InlineData(-1, "Raw data NULL!")]
        [InlineData(4, "Invalid raw data length!")]
        [InlineData(31, "Ham veri uzunlugu geçersiz!")]
        public void MissingOrShortReplyGivesError(int uzunluk, string mesaj)
        {
            LoraReceivedData lrd = ComDataUtil.parseData(uzunluk < 0 ? null : new byte[uzunluk]);

            Assert.Equal(1, lrd.error);
            Assert.Equal(mesaj, lrd.errorMsg);
        }

        [Fact]
        public void HexConversionsReadPairsAndTurnABadPairIntoZero()
        {
            // Hex parsing ignores letter case. The byte overload reads big-endian, so {01, 00}
            // gives 256.
            Assert.Equal(0x1A2B, InetUtil.getDecimalValue("1a2B"));
            Assert.Equal(256, AppUtil.getDecimalValue(new byte[] { 0x01, 0x00 }));
            // Input is read in pairs, and a pair that is not hex becomes 0 instead of stopping the
            // conversion.
            Assert.Equal(new byte[] { 0x0A, 0, 0xFF }, InetUtil.getByteArray("0AZZff"));
            Assert.Equal(new byte[] { 0x0A, 0, 0xFF }, AppUtil.getByteArray("0AZZff"));
            Assert.Equal(new[] { 127, 0 }, InetUtil.getIntArray("7F1G"));
            Assert.Equal(new[] { 127, 0 }, AppUtil.getIntArray("7F1G"));
            Assert.Equal("ABC", InetUtil.viewString("414243"));
            Assert.Equal("ABC", AppUtil.viewString("414243"));
            // Assert.Throws needs exactly System.Exception, not a subclass, so changing the thrown
            // type breaks this line.
            Assert.Throws<Exception>(() => InetUtil.getDecimalValue("G1"));
        }

        [Fact]
        public void HexConversionsOnTwoThreadsKeepTheirOwnResults()
        {
            bool yanlis = false;
            Thread[] isler = new Thread[2];
            for (int t = 0; t < isler.Length; t++)
            {
                // sayi and hex are declared inside the loop body, so each lambda captures its own
                // pair; declared outside, both threads would check the last value.
                long sayi = t == 0 ? 0x1234ABCD : 0x7F;
                string hex = sayi.ToString("X");
                isler[t] = new Thread(() =>
                {
                    // yanlis is shared; the first wrong result stops both threads early.
                    for (int i = 0; i < 20000 && !yanlis; i++)
                        if (InetUtil.getDecimalValue(hex) != sayi || InetUtil.getHexValue(sayi) != hex
                            || AppUtil.getDecimalValue(hex) != sayi || AppUtil.getHexValue(sayi) != hex)
                            yanlis = true;
                });
                isler[t].Start();
            }
            foreach (Thread t in isler)
                t.Join();
            Assert.False(yanlis);
        }

        [Fact]
        public void RemarkRatingAndClockTexts()
        {
            Assert.Equal("Elektrik krdisi yükleme komutu gönderildi.", InetUtil.getCommandRemarkString(2, true));
            Assert.Equal("Su kapat komutu gönderilecek.", InetUtil.getCommandRemarkString(114, false));
            // An unknown command number gives the fixed fallback text, whichever boolean is
            // passed.
            Assert.Equal("??? Komut bilmiyor!!!", InetUtil.getCommandRemarkString(115, true));

            // Ratings 1 to 9 must survive a round trip through their text form; 0 gives dashes,
            // and text that is not a rating gives 0.
            for (int i = 1; i <= 9; i++)
                Assert.Equal(i, InetUtil.getSayacAkimiInteger(InetUtil.getSayacAkimiString(i)));
            Assert.Equal("---------", InetUtil.getSayacAkimiString(0));
            Assert.Equal(0, InetUtil.getSayacAkimiInteger("10A-1P"));

            // The clock value is given as 8 hex digits and comes back as day.month.year
            // hour:minute:second text.
            Assert.Equal("14.11.2023 22:13:20", InetUtil.getSaatString("00F15365"));
        }

        /// <summary>
        /// Runs the test with AppUtil.appPath in a new temporary folder, handing on its log folder.
        /// </summary>
        private static void GeciciLogDizininde(Action<string> test)
        {
            // Each call uses a new uniquely named folder, so log files from earlier runs cannot
            // satisfy the file-name patterns. The finally block restores appPath even when an
            // assertion fails; the folder itself is left in place.
            string eskiYol = AppUtil.appPath;
            AppUtil.appPath = Path.Combine(Path.GetTempPath(), "lora-log-" + Guid.NewGuid().ToString("N")) + "/";
            try
            {
                string logDizini = AppUtil.appPath + "log\\";
                Directory.CreateDirectory(logDizini);
                test(logDizini);
            }
            finally
            {
                AppUtil.appPath = eskiYol;
            }
        }

        [Fact]
        public void LogWriterAppendsToTheDeviceAndErrorFiles()
        {
            GeciciLogDizininde(logDizini =>
            {
                AppUtil.writeToLog2(7, "AABB", "T1", "birinci ğ");
                AppUtil.writeToLog2(7, "AABB", "T1", "ikinci");
                AppUtil.writeToLogError("T1", "hata");

                // Both lines for device 7 must land in a single file, so the writer appends. The
                // device number is padded to four digits and followed by a space.
                string[] cihazLog = Directory.GetFiles(logDizini, "TLog_0007 _AABB_*.log");
                Assert.Single(cihazLog);
                // Read with code page 1254 so the Turkish letter compares equal; a different
                // encoding would turn it into other characters.
                string icerik = File.ReadAllText(cihazLog[0], Encoding.GetEncoding(1254));
                Assert.Contains(",birinci ğ", icerik);
                Assert.Contains(",ikinci", icerik);
                Assert.Contains(",hata", File.ReadAllText(Directory.GetFiles(logDizini, "Error_T1_*.log")[0]));
            });
        }

        [Fact]
        public void LogCleanupKeepsTheFilesOfTheRetentionDays()
        {
            GeciciLogDizininde(logDizini =>
            {
                foreach (var (ad, gun) in new[] { ("dun.log", 1), ("gecen-hafta.log", 7) })
                {
                    File.WriteAllText(logDizini + ad, "x");
                    // Both timestamps are set back, so the file counts as old whichever of them
                    // the cleanup compares.
                    File.SetCreationTime(logDizini + ad, DateTime.Now.AddDays(-gun));
                    File.SetLastWriteTime(logDizini + ad, DateTime.Now.AddDays(-gun));
                }

                // With 3 days kept, the one-day-old file stays and the week-old file is removed.
                AppUtil.deleteLogFiles(3, logDizini);

                Assert.True(File.Exists(logDizini + "dun.log"));
                Assert.False(File.Exists(logDizini + "gecen-hafta.log"));
            });
        }

        [Fact]
        public void JsonFileKeepsEveryLetter()
        {
            string dizin = Path.Combine(Path.GetTempPath(), "lora-json-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(dizin);

            // Read back as UTF-8 to check that the Turkish letters are written without loss.
            AppUtil.writeJSonData(dizin, "kart.json", "{\"ad\":\"Şükrü Işık\"}");

            Assert.Equal("{\"ad\":\"Şükrü Işık\"}", File.ReadAllText(dizin + "kart.json", Encoding.UTF8));
        }
    }
}
