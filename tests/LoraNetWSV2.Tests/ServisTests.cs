/*
 * Integration tests of the whole service. ServisOrtami writes the service's registry settings,
 * starts LoraNetWS through ServisHost, launches a Python gateway script that answers for meters
 * 1001 and 1002, waits for the scan, and stops the service. xUnit builds that fixture once for
 * ServisTests and disposes of it afterwards, so every test reads the same stored tables.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace LoraNetWSV2.Tests
{
    /// <summary>
    /// Calls OnStart and OnStop as the service host does.
    /// </summary>
    public class ServisHost : LoraNetWS
    {
        /// <summary>
        /// OnStart and OnStop are protected in ServiceBase; this subclass only makes them callable.
        /// </summary>
        public void Baslat() { OnStart(new string[0]); }
        public void Durdur() { OnStop(); }
    }

    /// <summary>
    /// The real service with both stand-ins on free loopback ports, run until its first pass has
    /// scanned the two meters that answer (1001 and 1002; 1003 does not).
    /// </summary>
    public class ServisOrtami : WebServisOrtami
    {
        private readonly Process gateway;
        private readonly ServisHost servis = new ServisHost();

        public ServisOrtami()
        {
            int tcpPort = BosPort();
            Microsoft.Win32.RegistryKey ayar = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\sylevan\\LoraNetWSV2");
            // The service appends nothing to WSURL, so the full endpoint is written here.
            ayar.SetValue("WSURL", Url + "Service.asmx");
            ayar.SetValue("TcpPortNo", tcpPort.ToString());
            ayar.SetValue("WebServisiAktif", "1");
            ayar.SetValue("FirmaID", "1");
            ayar.SetValue("ServerID", "1");
            ayar.Close();

            AppUtil.appPath = Dizin;
            // The service starts before the gateway script, so its listener on tcpPort is open
            // when the script connects.
            servis.Baslat();
            gateway = Process.Start(new ProcessStartInfo("python3",
                "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gateway.py") + "\" localhost " + tcpPort + " 1001 1002") { UseShellExecute = false });

            // The scan runs on the first pass, after one QueryPeriod wait. The 60 s limit makes a
            // missing scan fail the assertions instead of hanging the run.
            DateTime son = DateTime.Now.AddSeconds(60);
            while (Satirlar("DEVICE_DATA").Count(r => r["cmdName"].ToString() == "TARAMA") < 2 && DateTime.Now < son)
                Thread.Sleep(500);
            // The service is stopped before any test runs, so the stored tables no longer change
            // while they are checked.
            servis.Durdur();
        }

        public DataRow[] Satirlar(string tablo)
        {
            try
            {
                return Tablo(tablo).Rows.Cast<DataRow>().ToArray();
            }
            catch (Exception)
            {
                return new DataRow[0]; // the stand-in is writing the file
            }
        }

        public DataRow Komut(int processId)
        {
            // Single throws unless exactly one row has that id, which also catches duplicates.
            return Satirlar("PROCESSES").Single(r => r["PROCESSID"].ToString() == processId.ToString());
        }

        public override void Dispose()
        {
            // The gateway script is a separate process and would outlive the test run unless
            // killed.
            gateway.Kill();
            base.Dispose();
        }
    }

    public class ServisTests : IClassFixture<ServisOrtami>
    {
        private readonly ServisOrtami ortam;

        public ServisTests(ServisOrtami ortam)
        {
            this.ortam = ortam;
        }

        [Fact]
        public void CreditCommandEndsDoneWithTheCreditTheMeterReports()
        {
            Assert.Equal("1", ortam.Komut(1)["DURUM"].ToString());
            DataRow veri = ortam.Satirlar("DEVICE_DATA").Single(r => r["processId"].ToString() == "1");
            Assert.Equal("500", veri["krediElektrik"].ToString());
            Assert.Equal("E9030000", veri["loraId"].ToString());
            // The hex logged as the sent frame must equal the stored REQUEST_DATA, so viewHex and
            // writeDataPrm have to produce the same text.
            Assert.Contains(ortam.Satirlar("DEVLOG"), r => r["data"].ToString() == ortam.Komut(1)["REQUEST_DATA"].ToString());
        }

        [Fact]
        public void ScanSavesARowForEachMeterThatAnswers()
        {
            string[] taranan = ortam.Satirlar("DEVICE_DATA").Where(r => r["cmdName"].ToString() == "TARAMA")
                .Select(r => r["loraId"].ToString()).OrderBy(s => s).ToArray();
            // The stored ids are little-endian hex: 1001 is E9030000 and 1002 is EA030000; the
            // silent meter 1003 adds no row.
            Assert.Equal(new[] { "E9030000", "EA030000" }, taranan);
        }

        [Fact]
        public void CommandForAMeterThatDoesNotAnswerFailsAndTheNextGoesOn()
        {
            // Process 2 times out and gets status 2 with a comok 0 log row, and process 3 after it
            // still succeeds, so one failure does not stop the pass.
            Assert.Equal("2", ortam.Komut(2)["DURUM"].ToString());
            Assert.Contains(ortam.Satirlar("COMLOG"), r => r["devid"].ToString() == "3" && r["comok"].ToString() == "0");
            Assert.Equal("1", ortam.Komut(3)["DURUM"].ToString());
        }
    }
}
