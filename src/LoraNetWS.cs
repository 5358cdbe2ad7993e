/*
 * Runs a background loop that takes command rows and device lists from AppUtil.dbServisi, turns
 * each row into a frame with ComDataUtil.getSentData, exchanges it with the gateway over TCP and
 * stores the parsed reply and a status back. OnStart reads the registry settings, builds the SQL
 * connection string, creates the SqlDbServisi and fetches QueryPeriod and DebugMode through it.
 * Only then does it open the listener and start the worker thread, since the worker's first wait
 * already uses QueryPeriod. The accept callback and the worker share gatewayClient under
 * gatewayKilit, and a newer gateway connection closes and replaces the older one. OnStop signals
 * durdur, waits for the running pass to end, then stops the listener and closes the gateway.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Threading;

namespace LoraNetWSV2
{
    /// <summary>
    /// The service: takes the meters' pending commands from the central server, sends each frame
    /// to the gateway connected on TcpPortNo, and stores the decoded reply back.
    /// </summary>
    public class LoraNetWS : ServiceBase
    {
        /// <summary>
        /// Every reply is read as exactly this many bytes; ComDataUtil.parseData rejects a 31-byte
        /// reply, so a shorter one can never be decoded.
        /// </summary>
        private const int CEVAP_UZUNLUGU = 32;
        /// <summary>
        /// Milliseconds given to NetworkStream.ReadTimeout; a read that gets no data within 3 s
        /// throws IOException, which haberles turns into a null reply.
        /// </summary>
        private const int OKUMA_ZAMAN_ASIMI = 3000;

        private TcpListener tcpListener;
        /// <summary>
        /// Written by baglantiKabul and read by haberles on the worker thread, so it is only
        /// touched while holding gatewayKilit.
        /// </summary>
        private TcpClient gatewayClient;
        private readonly object gatewayKilit = new object();
        private Thread isThread;
        /// <summary>
        /// Set only by OnStop; the worker waits on it between passes, so a stop request wakes the
        /// loop at once instead of after the full QueryPeriod.
        /// </summary>
        private readonly ManualResetEvent durdur = new ManualResetEvent(false);

        public LoraNetWS()
        {
            ServiceName = "SylevanLoraNetWSV2";
        }

        /// <summary>
        /// Reads a setting from the current user's registry through AppUtil, falling back to
        /// defvalue when it is absent.
        /// </summary>
        private static string ayarOku(string key, string defvalue)
        {
            return AppUtil.getRegistryValueFromCurrentUser("LoraNetWSV2", key, defvalue);
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                Directory.CreateDirectory(AppUtil.appPath + "log\\");
                AppParams prm = AppUtil.appParams;
                // Convert.ToInt32 throws FormatException on a non-numeric registry value; the
                // catch below logs it and rethrows, so the service fails to start.
                prm.FirmaID = Convert.ToInt32(ayarOku("FirmaID", "1"));
                prm.ServerID = Convert.ToInt32(ayarOku("ServerID", "1"));
                prm.NetworkID = Convert.ToInt32(ayarOku("NetworkID", "1"));
                prm.WebServisiAktif = ayarOku("WebServisiAktif", "1");
                prm.WSURL = ayarOku("WSURL", "http://localhost/Service.asmx");
                prm.ServerName = ayarOku("ServerName", "localhost");
                prm.DatabaseName = ayarOku("DatabaseName", "LoraNet");
                prm.UserName = ayarOku("UserName", "sa");
                prm.UserPassword = ayarOku("UserPassword", "");
                prm.TcpPortNo = Convert.ToInt32(ayarOku("TcpPortNo", "5000"));
                // Built only after all four parts are read, because the SqlDbServisi below and the
                // getParams calls both use it.
                prm.ConnectionStringStr = "Data Source=" + prm.ServerName + ";Initial Catalog=" + prm.DatabaseName +
                    ";User ID=" + prm.UserName + ";Password=" + prm.UserPassword + ";";

                // Exactly "1" selects type 1; any other value, including an empty one, selects 2.
                AppUtil.servisTipi = prm.WebServisiAktif == "1" ? 1 : 2;
                AppUtil.inetWS.Url = prm.WSURL;
                // Must come before the getParams calls below, which are made on this object.
                AppUtil.dbServisi = new SqlDbServisi();
                AppUtil.dbServisi.connectionString = prm.ConnectionStringStr;
                prm.MacAddress = AppUtil.getMacAddress();

                // QueryPeriod is the number of seconds the worker waits between passes; with the
                // default "10", a pass runs every 10 s.
                prm.QueryPeriod = Convert.ToInt32(AppUtil.dbServisi.getParams(prm.ConnectionStringStr, prm.FirmaID, "QueryPeriod", "10"));
                prm.DebugMode = Convert.ToInt32(AppUtil.dbServisi.getParams(prm.ConnectionStringStr, prm.FirmaID, "DebugMode", "0"));

                tcpListener = new TcpListener(IPAddress.Any, prm.TcpPortNo);
                tcpListener.Start();
                // Accepting starts before the worker thread, so a gateway that connects early is
                // already held when the first pass runs.
                tcpListener.BeginAcceptTcpClient(baglantiKabul, null);

                isThread = new Thread(isDongusu);
                // A background thread does not keep the process alive on its own.
                isThread.IsBackground = true;
                isThread.Start();

                AppUtil.writeToLog(-1, "", "Servis basladi. ServerID:" + prm.ServerID + ", TcpPortNo:" + prm.TcpPortNo +
                    ", servisTipi:" + AppUtil.servisTipi + ", QueryPeriod:" + prm.QueryPeriod);
            }
            catch (Exception ex)
            {
                AppUtil.writeToLogError("", "Servis baslatilamadi! " + ex.Message);
                // Rethrowing makes ServiceBase report the start as failed instead of leaving a
                // service that has no listener or worker running.
                throw;
            }
        }

        protected override void OnStop()
        {
            // This wakes the worker's WaitOne; Join then waits until any pass in progress has
            // finished its exchanges and database writes.
            durdur.Set();
            if (isThread != null)
                isThread.Join();
            // Stopping the listener completes the pending BeginAcceptTcpClient; its
            // EndAcceptTcpClient then throws, and baglantiKabul returns without accepting again.
            tcpListener.Stop();
            // The worker has already exited, but the accept callback may still hold or change
            // gatewayClient, so closing happens under the lock.
            lock (gatewayKilit)
            {
                if (gatewayClient != null)
                    gatewayClient.Close();
                gatewayClient = null;
            }
            AppUtil.writeToLog(-1, "", "Servis durdu.");
        }

        /// <summary>
        /// The gateway connects as a client; the latest connection serves every exchange.
        /// </summary>
        private void baglantiKabul(IAsyncResult ar)
        {
            TcpClient yeni;
            try
            {
                yeni = tcpListener.EndAcceptTcpClient(ar);
            }
            catch (Exception)
            {
                // Returning here also ends the accept chain, since BeginAcceptTcpClient is not
                // called again.
                return; // listener stopped
            }
            // This waits for any exchange in progress, because haberles holds the same lock, so a
            // new connection never cuts into a running request and reply.
            lock (gatewayKilit)
            {
                if (gatewayClient != null)
                    gatewayClient.Close();
                gatewayClient = yeni;
            }
            AppUtil.writeToLog(-1, "", "Gateway baglandi: " + yeni.Client.RemoteEndPoint);
            // Re-arming after each connection keeps the listener taking reconnects; only the
            // latest client is kept.
            tcpListener.BeginAcceptTcpClient(baglantiKabul, null);
        }

        private void isDongusu()
        {
            // Counts passes from 0, so the very first pass, run after the first QueryPeriod wait,
            // is already a scan pass.
            int gecis = 0;
            // WaitOne returns true once durdur is set, which ends the loop. QueryPeriod is read
            // again on every wait.
            while (!durdur.WaitOne(AppUtil.appParams.QueryPeriod * 1000))
            {
                try
                {
                    // With comPeriodMax = 6, passes 0, 6 and 12 clean the logs and scan every
                    // device, and the passes between only handle commands.
                    bool taramaGecisi = gecis % AppUtil.comPeriodMax == 0;
                    if (taramaGecisi)
                    {
                        // The first argument is the retention in days; in the tests, 3 keeps a
                        // one-day-old file and removes a week-old one.
                        AppUtil.deleteLogFiles(1, AppUtil.appPath + "log\\");
                        AppUtil.dbServisi.deleteLogTables();
                    }
                    // Commands are sent before the scan, so on a scan pass pending commands still
                    // go out first.
                    komutlariIsle();
                    if (taramaGecisi)
                        cihazlariTara();
                }
                catch (Exception ex)
                {
                    // An exception ends the rest of this pass only; gecis still advances and the
                    // next pass runs on schedule.
                    AppUtil.writeToLogError("", "Islem hatasi! " + ex.Message);
                }
                gecis++;
            }
        }

        private void komutlariIsle()
        {
            AppParams prm = AppUtil.appParams;
            DataSet ds = AppUtil.dbServisi.getDeviceProcessList(prm.ServerID, false);
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                int devId = Convert.ToInt32(row["DEVID"]);
                int cmdNo = Convert.ToInt32(row["CMDNO"]);
                int processId = Convert.ToInt32(row["PROCESSID"]);
                string writeDataPrm = "";
                // writeDataPrm comes back as the frame's hex text, which is later stored as the
                // command's request data.
                byte[] frame = ComDataUtil.getSentData(cmdNo, Convert.ToInt64(row["LORAID"]), row["CMDADRES"].ToString(),
                    row["CMDFONKSIYON"].ToString(), row["CMDLEN"].ToString(), row["CMDDATA"].ToString(),
                    row["ELEKTRIKSUDURUM"].ToString(), row["TOMID"].ToString(),
                    Convert.ToInt32(row["ELEKTRIK_KREDI"]), Convert.ToInt32(row["SU_KREDI"]), ref writeDataPrm);

                // haberles returns null on any failure; parseData then reports error 1, and the
                // command is stored with status 2.
                byte[] cevap = haberles(devId, frame);
                LoraReceivedData lrd = cevabiKaydet(devId, row["CMDNAME"].ToString(), cevap, processId);
                bool cozuldu = lrd.error == 0;
                string ozet = cozuldu ?
                    "eKredi:" + lrd.eKredi + ", sKredi:" + lrd.sKredi + ", eHarcanan:" + lrd.eHarcanan + ", sHarcanan:" + lrd.sHarcanan +
                    ", elektrikStatu:" + lrd.elektrikStatu + ", suStatu:" + lrd.suStatu : lrd.errorMsg;

                // Status 1 means the reply decoded and 2 means it did not. The same flag is passed
                // as the last boolean, and the parsed summary or error text goes into the remark
                // field.
                AppUtil.dbServisi.setDeviceProcessStatus(prm.ServerID, devId, cmdNo, processId, Convert.ToInt32(row["PROCESS_REFID"]),
                    cozuldu ? 1 : 2, InetUtil.getCommandRemarkString(cmdNo, true), writeDataPrm, InetUtil.viewHex(cevap),
                    lrd.rs485IDX, ozet, cozuldu, "", "");
            }
        }

        /// <summary>
        /// Reads every device with READ_FULL_DATA and saves what answers.
        /// </summary>
        private void cihazlariTara()
        {
            // Each device gets a READ_FULL_DATA frame (command 1). The row's status is replaced by
            // "FF" and both credits by 0, as the frame tests show.
            DataTable dt = AppUtil.dbServisi.getDeviceList(AppUtil.appParams.ServerID);
            foreach (DataRow row in dt.Rows)
            {
                int devId = Convert.ToInt32(row["DEVID"]);
                string writeDataPrm = "";
                byte[] frame = ComDataUtil.getSentData(1, Convert.ToInt64(row["LORAID"]), "", "", "", "", "FF",
                    row["TOMID"].ToString(), 0, 0, ref writeDataPrm);
                // The result is only saved; a failed device is recorded in the communication log,
                // and no command row changes.
                cevabiKaydet(devId, "TARAMA", haberles(devId, frame), 0);
            }
        }

        private LoraReceivedData cevabiKaydet(int devId, string cmdName, byte[] cevap, int processId)
        {
            AppParams prm = AppUtil.appParams;
            // A null or short reply gives error 1 here, and only the communication log below is
            // written for it.
            LoraReceivedData lrd = ComDataUtil.parseData(cevap);
            if (lrd.error == 0)
            {
                // The consumed-electricity and consumed-water values are passed twice, filling
                // both the usage and the meter-reading fields.
                AppUtil.dbServisi.saveDeviceData(prm.ServerID, cmdName, lrd.MACIDStr, lrd.rs485IDX, lrd.mfIDStr,
                    lrd.elektrikStatu, lrd.suStatu, lrd.elektrikError, lrd.suError, lrd.eKredi, lrd.sKredi,
                    lrd.eHarcanan, lrd.sHarcanan, lrd.eHarcanan, lrd.sHarcanan, InetUtil.viewHex(cevap), processId);
            }
            // Written for every exchange: comok 1 when the reply decoded, 0 otherwise.
            AppUtil.dbServisi.saveDeviceComLog(prm.ServerID, prm.FirmaID, devId, lrd.error == 0 ? 1 : 0);
            return lrd;
        }

        /// <summary>
        /// One exchange with the gateway: the frame out, exactly 32 bytes back. Returns null when
        /// it fails.
        /// </summary>
        private byte[] haberles(int devId, byte[] frame)
        {
            AppParams prm = AppUtil.appParams;
            // The sent frame is logged before the gateway check, so it is logged even when no
            // gateway is connected.
            AppUtil.dbServisi.writeToDEVLOG(prm.ServerID, prm.NetworkID, devId, "GONDERILEN", 1, InetUtil.viewHex(frame));
            byte[] cevap = new byte[CEVAP_UZUNLUGU];
            try
            {
                // The lock is held for the whole write and read, so no reconnect or other exchange
                // can slip between a frame and its reply.
                lock (gatewayKilit)
                {
                    if (gatewayClient == null)
                        throw new Exception("Gateway bagli degil!");
                    NetworkStream ns = gatewayClient.GetStream();
                    ns.ReadTimeout = OKUMA_ZAMAN_ASIMI;
                    ns.Write(frame, 0, frame.Length);
                    int okunan = 0;
                    // Read may return fewer bytes than asked; the loop keeps reading until all 32
                    // arrive. A return of 0 means the gateway closed the connection.
                    while (okunan < cevap.Length)
                    {
                        int n = ns.Read(cevap, okunan, cevap.Length - okunan);
                        if (n <= 0)
                            throw new Exception("Gateway baglantisi kapandi!");
                        okunan += n;
                    }
                }
            }
            catch (Exception ex)
            {
                AppUtil.writeToLogError("", "Haberlesme hatasi! DEVID:" + devId + ", " + ex.Message);
                // A failed exchange writes no "ALINAN" log row and leaves gatewayClient as it is.
                return null;
            }
            AppUtil.dbServisi.writeToDEVLOG(prm.ServerID, prm.NetworkID, devId, "ALINAN", 2, InetUtil.viewHex(cevap));
            return cevap;
        }
    }
}
