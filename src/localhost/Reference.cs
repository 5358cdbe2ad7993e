/*
 * A SOAP client for the central service: each method hands its arguments, in declared order, to
 * SoapHttpClientProtocol.Invoke under its own method name, and casts the first element of the
 * returned array to ResponseObj. The SoapDocumentMethod attribute sets the SOAPAction header to
 * the tempuri.org namespace plus the method name. Invoke serializes the parameters as child
 * elements of a request element named after the method, so the parameter names and their order are
 * part of the message format.
 */
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace LoraNetWSV2.localhost
{
    /// <summary>
    /// Web-reference client of the central web service (SOAP 1.1, document/literal). Url is set
    /// from the WSURL setting when the service starts.
    /// </summary>
    [WebServiceBinding(Name = "ServiceSoap", Namespace = "http://tempuri.org/")]
    public class Service : SoapHttpClientProtocol
    {
        /// <summary>
        /// Asks for one named setting of a company, sending the fallback value along as
        /// defaultValue.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/getGenelParamatreData")]
        public ResponseObj getGenelParamatreData(string tokenID, int firmaNo, int paramTipi, string paramGrubu, string paramName, string defaultValue)
        {
            // Invoke returns the result first, followed by any out values; these methods have
            // none, so index 0 is the whole answer.
            return (ResponseObj)Invoke("getGenelParamatreData", new object[] { tokenID, firmaNo, paramTipi, paramGrubu, paramName, defaultValue })[0];
        }

        /// <summary>
        /// Eighteen arguments go out by position in the object array, so it must list them in the
        /// same order as the parameters; a swapped pair of same-typed values would still serialize
        /// without error.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/LORA_SaveDeviceData")]
        public ResponseObj LORA_SaveDeviceData(string tokenID, int serverId, string cmdName, string macId, string loraId, string kartId,
            int elektrikDurum, int suDurum, int errorElektrik, int errorSu,
            long krediElektrik, long krediSu, long kullanimElektrik, long kullanimSu,
            long elektrikSayac, long suSayac, string rawData, int processId)
        {
            return (ResponseObj)Invoke("LORA_SaveDeviceData", new object[] { tokenID, serverId, cmdName, macId, loraId, kartId,
                elektrikDurum, suDurum, errorElektrik, errorSu, krediElektrik, krediSu, kullanimElektrik, kullanimSu,
                elektrikSayac, suSayac, rawData, processId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LORA_GetDeviceList")]
        public ResponseObj LORA_GetDeviceList(string tokenID, int serverId)
        {
            return (ResponseObj)Invoke("LORA_GetDeviceList", new object[] { tokenID, serverId })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LORA_GetDeviceProcessList")]
        public ResponseObj LORA_GetDeviceProcessList(string tokenID, int serverId, bool isTarama)
        {
            return (ResponseObj)Invoke("LORA_GetDeviceProcessList", new object[] { tokenID, serverId, isTarama })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/LORA_SetDeviceProcessStatus")]
        public ResponseObj LORA_SetDeviceProcessStatus(string tokenID, int serverId, int deviceId, int cmdNo, int processID, int processRefId,
            int status, string remark, string requestData, string responseData, string responseDataParsedX,
            string responseDataParsed, bool haberlesmeVar, string userDevRequestMesaj, string userDevResponseMesaj)
        {
            return (ResponseObj)Invoke("LORA_SetDeviceProcessStatus", new object[] { tokenID, serverId, deviceId, cmdNo, processID, processRefId,
                status, remark, requestData, responseData, responseDataParsedX,
                responseDataParsed, haberlesmeVar, userDevRequestMesaj, userDevResponseMesaj })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/RS485_SaveDeviceComLog")]
        public ResponseObj RS485_SaveDeviceComLog(string tokenID, int serverId, int firmaNo, int devid, int comok)
        {
            return (ResponseObj)Invoke("RS485_SaveDeviceComLog", new object[] { tokenID, serverId, firmaNo, devid, comok })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/RS485_WriteToDeviceLog")]
        public ResponseObj RS485_WriteToDeviceLog(string tokenID, int serverId, string logCode, string data, string remoteHost)
        {
            return (ResponseObj)Invoke("RS485_WriteToDeviceLog", new object[] { tokenID, serverId, logCode, data, remoteHost })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/RS485_WriteToDEVLOG")]
        public ResponseObj RS485_WriteToDEVLOG(string tokenID, int serverId, int termNo, int networkID, string logCode, int logType, string data)
        {
            return (ResponseObj)Invoke("RS485_WriteToDEVLOG", new object[] { tokenID, serverId, termNo, networkID, logCode, logType, data })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/RS485_DeleteLogTables")]
        public ResponseObj RS485_DeleteLogTables(string tokenID, int serverId)
        {
            return (ResponseObj)Invoke("RS485_DeleteLogTables", new object[] { tokenID, serverId })[0];
        }
    }

    /// <summary>
    /// The namespace must match the service's result elements, or XmlSerializer leaves every
    /// property unset.
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/")]
    public class ResponseObj
    {
        /// <summary>
        /// Read from the error element; a missing element leaves it 0.
        /// </summary>
        public int error { get; set; }
        public string msg { get; set; }
        public string msg2 { get; set; }
        /// <summary>
        /// A DataSet is serialized with its schema inline, so the client rebuilds the tables and
        /// their column types without knowing them in advance.
        /// </summary>
        public DataSet responseDataSet { get; set; }
    }
}
