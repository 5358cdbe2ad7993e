/*
 * Plain settings holder with public auto-properties for company, server, network, MAC, database
 * login, web service, serial port and TCP port values, plus timing and debug integers. The empty
 * constructor leaves every value at its default. AppUtil keeps one shared instance, and
 * ComDataUtil reads its NetworkID when framing commands.
 */
using LoraNetWSV2.localhost;


namespace LoraNetWSV2
{
    public class AppParams
    {
        public int FirmaID { get; set; }
        public string FirmaAdi { get; set; }
        public int ServerID { get; set; }
        public int NetworkID { get; set; }
        public string MacAddress { get; set; }
        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }
        public string ConnectionStringStr { get; set; }
        public string WebServisiAktif { get; set; }
        public string WSURL { get; set; }
        public string SerialPortNo { get; set; }
        public int SerialBaudRate { get; set; }
        public int TcpPortNo { get; set; }

        public int QueryPeriod { get; set; }
        public int DependencyTimeout { get; set; }
        public int DebugMode { get; set; }

        public AppParams()
        {
        }

    }
}
