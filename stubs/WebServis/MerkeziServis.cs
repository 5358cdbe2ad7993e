// Stand-in for the central web service at WSURL (not the real server, which this project does
// not own). It answers the SOAP 1.1 document calls of LoraNetWSV2.localhost.Service on
// System.Net.HttpListener and keeps its state in one DataSet, read from an XML file and written
// back after each change.
// Start: mono WebServis.exe http://localhost:PORT/ data.xml
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace WebServis
{
    [XmlType(Namespace = MerkeziServis.TEMPURI)]
    public class ResponseObj
    {
        public int error;
        public string msg = "";
        public string msg2 = "";
        public DataSet responseDataSet;
    }

    public class MerkeziServis
    {
        public const string TEMPURI = "http://tempuri.org/";
        private const string SOAPNS = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly string[] LOG_TABLOLARI = { "COMLOG", "DEVICELOG", "DEVLOG" };

        private readonly HttpListener dinleyici = new HttpListener();
        private readonly DataSet veri = new DataSet();
        private readonly string veriDosyasi;

        public MerkeziServis(string url, string veriDosyasi)
        {
            this.veriDosyasi = veriDosyasi;
            veri.ReadXml(veriDosyasi);
            dinleyici.Prefixes.Add(url);
        }

        public static void Main(string[] args)
        {
            new MerkeziServis(args[0], args[1]).Baslat();
            Console.WriteLine("Web servisi dinliyor: " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Baslat()
        {
            dinleyici.Start();
            Thread t = new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx;
                    try
                    {
                        ctx = dinleyici.GetContext();
                    }
                    catch (Exception)
                    {
                        return; // durduruldu
                    }
                    try
                    {
                        cevapla(ctx);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                        ctx.Response.StatusCode = 500;
                        ctx.Response.Close();
                    }
                }
            });
            t.IsBackground = true;
            t.Start();
        }

        public void Durdur()
        {
            dinleyici.Close();
        }

        private void cevapla(HttpListenerContext ctx)
        {
            XmlDocument istek = new XmlDocument();
            istek.Load(ctx.Request.InputStream);
            XmlNode metot = istek.GetElementsByTagName("Body", SOAPNS)[0].SelectSingleNode("*");
            Dictionary<string, string> prm = new Dictionary<string, string>();
            foreach (XmlNode n in metot.SelectNodes("*"))
                prm[n.LocalName] = n.InnerText;

            ResponseObj sonuc;
            lock (veri)
            {
                sonuc = isle(metot.LocalName, prm);
            }

            ctx.Response.ContentType = "text/xml; charset=utf-8";
            using (XmlWriter w = XmlWriter.Create(ctx.Response.OutputStream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartElement("soap", "Envelope", SOAPNS);
                w.WriteStartElement("soap", "Body", SOAPNS);
                w.WriteStartElement(metot.LocalName + "Response", TEMPURI);
                XmlRootAttribute kok = new XmlRootAttribute(metot.LocalName + "Result") { Namespace = TEMPURI };
                new XmlSerializer(typeof(ResponseObj), kok).Serialize(w, sonuc);
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            }
            ctx.Response.Close();
        }

        private ResponseObj isle(string metot, Dictionary<string, string> prm)
        {
            string sunucu = "";
            if (prm.ContainsKey("serverId"))
            {
                sunucu = "SERVERID = '" + int.Parse(prm["serverId"]) + "'";
                if (veri.Tables["SERVERS"].Select(sunucu).Length == 0)
                    return hata("Sunucu bulunamadi: " + prm["serverId"]);
            }
            prm.Remove("tokenID");

            switch (metot)
            {
                case "getGenelParamatreData":
                    DataRow[] p = veri.Tables["PARAMS"].Select("COMPANY = '" + int.Parse(prm["firmaNo"]) +
                        "' AND PARAMNAME = '" + prm["paramName"].Replace("'", "''") + "'");
                    DataTable dt = new DataTable("PARAMS");
                    dt.Columns.Add("RETVALUE");
                    dt.Rows.Add(p.Length > 0 ? p[0]["PARAMVALUE"] : prm["defaultValue"]);
                    return tamam(dt);
                case "LORA_GetDeviceList":
                    return tamam(tablo("DEVICES", veri.Tables["DEVICES"].Select(sunucu)));
                case "LORA_GetDeviceProcessList":
                    return tamam(tablo("PROCESSES", veri.Tables["PROCESSES"].Select(sunucu + " AND DURUM = '0'")));
                case "LORA_SetDeviceProcessStatus":
                    DataRow[] komutlar = veri.Tables["PROCESSES"].Select(sunucu + " AND PROCESSID = '" + int.Parse(prm["processID"]) + "'");
                    foreach (DataRow r in komutlar)
                    {
                        yaz(r, "DURUM", prm["status"]);
                        yaz(r, "REMARK", prm["remark"]);
                        yaz(r, "REQUEST_DATA", prm["requestData"]);
                        yaz(r, "RESPONSE_DATA", prm["responseData"]);
                        yaz(r, "HABERLESME", prm["haberlesmeVar"]);
                    }
                    kaydet();
                    return tamam(tablo("PROCESSES", komutlar));
                case "LORA_SaveDeviceData":
                    return tamam(satirEkle("DEVICE_DATA", prm));
                case "RS485_SaveDeviceComLog":
                    return tamam(satirEkle("COMLOG", prm));
                case "RS485_WriteToDeviceLog":
                    return tamam(satirEkle("DEVICELOG", prm));
                case "RS485_WriteToDEVLOG":
                    prm["PROCESS_TIME"] = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
                    return tamam(satirEkle("DEVLOG", prm));
                case "RS485_DeleteLogTables":
                    foreach (string ad in LOG_TABLOLARI)
                        if (veri.Tables.Contains(ad))
                            veri.Tables[ad].Rows.Clear();
                    kaydet();
                    return tamam(new DataTable("SONUC"));
                default:
                    return hata("Bilinmeyen metot: " + metot);
            }
        }

        private static void yaz(DataRow r, string kolon, string deger)
        {
            if (!r.Table.Columns.Contains(kolon))
                r.Table.Columns.Add(kolon);
            r[kolon] = deger;
        }

        private DataTable satirEkle(string ad, Dictionary<string, string> degerler)
        {
            if (!veri.Tables.Contains(ad))
                veri.Tables.Add(ad);
            DataRow r = veri.Tables[ad].NewRow();
            foreach (KeyValuePair<string, string> d in degerler)
                yaz(r, d.Key, d.Value);
            veri.Tables[ad].Rows.Add(r);
            kaydet();
            return tablo(ad, new[] { r });
        }

        private DataTable tablo(string ad, DataRow[] satirlar)
        {
            DataTable dt = veri.Tables[ad].Clone();
            foreach (DataRow r in satirlar)
                dt.ImportRow(r);
            return dt;
        }

        private void kaydet()
        {
            veri.WriteXml(veriDosyasi);
        }

        private static ResponseObj tamam(DataTable dt)
        {
            ResponseObj sonuc = new ResponseObj();
            sonuc.responseDataSet = new DataSet("SONUC");
            sonuc.responseDataSet.Tables.Add(dt);
            return sonuc;
        }

        private static ResponseObj hata(string msg)
        {
            ResponseObj sonuc = new ResponseObj();
            sonuc.error = 1;
            sonuc.msg = msg;
            return sonuc;
        }
    }
}
