/*
 * Runs the central web service on a private copy of the sample data so that database-service calls
 * can be tested end to end. The fixture copies the data into a fresh temporary folder, picks a
 * free loopback port and starts the service there. It is created once and shared by every test in
 * the class. Each test instance then points the static AppUtil settings at that folder and URL, so
 * all tests read and change the same data file.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using WebServis;
using Xunit;

namespace LoraNetWSV2.Tests
{
    /// <summary>
    /// The central web service stand-in on a copy of the sample data, in a folder of its own.
    /// </summary>
    public class WebServisOrtami : IDisposable
    {
        public readonly string Dizin = Path.Combine(Path.GetTempPath(), "lora-test-" + Guid.NewGuid().ToString("N")) + "/";
        public readonly string VeriDosyasi;
        public readonly string Url;
        private readonly MerkeziServis servis;

        public WebServisOrtami()
        {
            // The log folder is created before the service starts.
            Directory.CreateDirectory(Dizin + "log\\");
            VeriDosyasi = Dizin + "veri.xml";
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ornek-veri.xml"), VeriDosyasi);
            // The port comes from BosPort, so parallel fixtures don't clash on a fixed port.
            Url = "http://localhost:" + BosPort() + "/";
            servis = new MerkeziServis(Url, VeriDosyasi);
            servis.Baslat();
        }

        public static int BosPort()
        {
            // Binding to port 0 lets the operating system choose an unused port; the listener is
            // stopped at once so the service can bind it.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public DataTable Tablo(string ad)
        {
            DataSet ds = new DataSet();
            // FileShare.ReadWrite lets the file be read even while another handle has it open for
            // writing.
            using (FileStream fs = new FileStream(VeriDosyasi, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                ds.ReadXml(fs);
            // A missing table yields an empty table of that name, so callers see no rows instead
            // of an exception.
            return ds.Tables.Contains(ad) ? ds.Tables[ad] : new DataTable(ad);
        }

        public virtual void Dispose()
        {
            servis.Durdur();
        }
    }

    public class WebServisTests : IClassFixture<WebServisOrtami>
    {
        private readonly SqlDbServisi db = new SqlDbServisi();

        public WebServisTests(WebServisOrtami ortam)
        {
            AppUtil.appPath = ortam.Dizin;
            AppUtil.servisTipi = 1;
            AppUtil.inetWS.Url = ortam.Url + "Service.asmx";
        }

        [Fact]
        public void ParamsGiveTheStoredValueOrTheDefault()
        {
            // The stored value "2" wins over the default "10", while the unknown key "Yok" falls
            // back to "7".
            Assert.Equal("2", db.getParams("", 1, "QueryPeriod", "10"));
            Assert.Equal("7", db.getParams("", 1, "Yok", "7"));
        }

        [Fact]
        public void StatusTakesACommandOutOfThePendingList()
        {
            DataTable bekleyen = db.getDeviceProcessList(1, false).Tables[0];
            Assert.NotEmpty(bekleyen.Rows);
            DataRow ilk = bekleyen.Rows[0];
            int processId = Convert.ToInt32(ilk["PROCESSID"]);

            DataTable sonuc = db.setDeviceProcessStatus(1, Convert.ToInt32(ilk["DEVID"]), Convert.ToInt32(ilk["CMDNO"]), processId, 0,
                1, "tamam", "AA", "BB", "", "", true, "", "");

            Assert.Equal("1", sonuc.Rows[0]["DURUM"].ToString());
            DataTable kalan = db.getDeviceProcessList(1, false).Tables[0];
            // Exactly one row leaves the pending list, the one whose PROCESSID was reported.
            Assert.Equal(bekleyen.Rows.Count - 1, kalan.Rows.Count);
            Assert.DoesNotContain(kalan.Rows.Cast<DataRow>(), r => Convert.ToInt32(r["PROCESSID"]) == processId);
        }

        [Fact]
        public void DevlogReturnsTheServersTimeAndUnknownServerFails()
        {
            Assert.Equal(DateTime.Today, db.writeToDEVLOG(1, 1, 1, "GONDERILEN", 1, "AA").Date);

            // Server 99 is unknown to the service, so the client call throws.
            Exception hata = Assert.Throws<Exception>(() => db.getDeviceList(99));
            Assert.StartsWith("Servis cevap hatasi!", hata.Message);
            Assert.Throws<Exception>(() => db.saveDeviceData(99, "TARAMA", "", "E9030000", "A1B2C3D4", 17, 0, 0, 0, 500, 0, 0, 0, 0, 0, "AA", 0));
            // For the same unknown server, writeToDEVLOG does not throw; the test expects
            // 2001-01-01 instead.
            Assert.Equal(new DateTime(2001, 1, 1), db.writeToDEVLOG(99, 1, 1, "GONDERILEN", 1, "AA"));
        }
    }
}
