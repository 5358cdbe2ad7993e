/*
 * Provides data access for the service, and each method with a body chooses between two back ends.
 * When AppUtil.servisTipi is 1, the call goes to the remote web service from AppUtil.getInetWS()
 * with AppUtil.tokenID; otherwise it runs SQL or a stored procedure over connectionString. Outside
 * getParams, a remote reply that is null or carries a nonzero error becomes an exception. The read
 * and save methods let exceptions reach the caller. The comlog, device log, DEVLOG and log cleanup
 * methods instead catch them and report them through AppUtil.writeToLog. connectionString must be
 * set before any local-path call.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Web.Services;


namespace LoraNetWSV2
{
    public class SqlDbServisi
    {
        /// <summary>
        /// The connection string for all local SQL work, except the INSERT in getParams, which uses
        /// the connectionStringPrm argument instead. Nothing in this class assigns it.
        /// </summary>
        internal string connectionString { get; set; }

        /// <summary>
        /// Reads a named parameter for a company. Remote mode returns whatever
        /// AppUtil.getGenelParamatreDataString makes of the service reply, without the default
        /// fallback used below. Local mode selects the first matching PARAMS row; if none exists,
        /// it inserts defaulVal as a new row. A found row whose value is empty or NULL also yields
        /// defaulVal. Example: no row for company 1 and default '30' inserts (1, name, '30') and
        /// returns '30'.
        /// </summary>
        public String getParams(string connectionStringPrm, int firmaNo, string paramName, string defaulVal)
        {
            string param = "";
            if (AppUtil.servisTipi == 1)
            {
                param = AppUtil.getGenelParamatreDataString(AppUtil.getInetWS().getGenelParamatreData(AppUtil.tokenID, firmaNo, 1, "servis", paramName, defaulVal));
                return param;
            }
            SqlConnection cnn = new SqlConnection();
            cnn.ConnectionString = connectionString;

            SqlCommand cmd = new SqlCommand();
            cmd.Connection = cnn;
            cmd.CommandText = " SELECT TOP 1 PARAMVALUE FROM PARAMS WHERE COMPANY=@COMPANY AND PARAMNAME=@PARAMNAME ";
            cmd.Parameters.Add(new SqlParameter("@COMPANY", firmaNo));
            cmd.Parameters.Add(new SqlParameter("@PARAMNAME", paramName));

            DataTable dt = new DataTable();
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            try
            {
                // Fill opens the closed connection itself and closes it again. The finally block
                // still closes it and disposes the command, whether the query succeeded or threw.
                da.Fill(dt);
            }
            catch (Exception e1)
            {
                throw e1;
            }
            finally
            {
                cnn.Close();
                cmd.Dispose();
            }

            if (dt.Rows.Count > 0)
            {
                // The query selects PARAMVALUE, and DataRow lookup by column name falls back to a
                // case-insensitive match, so 'ParamValue' finds it. A DBNull value becomes an
                // empty string here.
                param = dt.Rows[0]["ParamValue"].ToString();
            }
            else
            {
                /// parametre kaydı oluştur
                try
                {
                    // The default row is written through connectionStringPrm, not
                    // connectionString, so the two can point at different databases. Any failure
                    // here, including the rethrown e2, is swallowed by the outer catch, and the
                    // method still returns defaulVal.
                    cnn = new SqlConnection();
                    cnn.ConnectionString = connectionStringPrm;

                    cmd = new SqlCommand();
                    cmd.Connection = cnn;
                    cmd.CommandText = " INSERT INTO PARAMS ( COMPANY, PARAMNAME, PARAMVALUE ) VALUES ( @COMPANY, @PARAMNAME, @PARAMVALUE ) ";
                    cmd.Parameters.Add(new SqlParameter("@COMPANY", firmaNo));
                    cmd.Parameters.Add(new SqlParameter("@PARAMNAME", paramName));
                    cmd.Parameters.Add(new SqlParameter("@PARAMVALUE", defaulVal));
                    try
                    {
                        cnn.Open();
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception e2)
                    {
                        throw e2;
                    }
                    finally
                    {
                        cnn.Close();
                        cmd.Dispose();
                    }
                }
                catch (Exception)
                {
                }
            }

            // Turns both a missing row and an empty stored value into defaulVal. The local path
            // therefore returns an empty string only when defaulVal itself is empty.
            if (string.IsNullOrEmpty(param))
                param = defaulVal;

            return param;
        }

        public void saveDeviceData(int serverId, string cmdName, string macId, string loraIdt4, string kartId,
            int elektrikDurum, int suDurum, int errorElektrik, int errorSu,
            long krediElektrik, long krediSu, long kullanimElektrik, long kullanimSu,
            long elektrikSayac, long suSayac, string rawData, int processId)
        {
            if (AppUtil.servisTipi == 1)
            {
                if (AppUtil.appParams.DebugMode == 1)
                {
                    writeToDeviceLog(serverId, AppUtil.LogTag, "WS - saveDeviceData; loraId3:" + loraIdt4 +
                        ", kartId:" + kartId +
                        ", serverId:" + serverId + ", rawData:" + rawData + " ", "");
                }
                LoraNetWSV2.localhost.ResponseObj robj = AppUtil.getInetWS().LORA_SaveDeviceData(AppUtil.tokenID,
                    serverId, cmdName, macId, loraIdt4, kartId, elektrikDurum, suDurum, errorElektrik, errorSu,
                    krediElektrik, krediSu, kullanimElektrik, kullanimSu, elektrikSayac, suSayac, rawData, processId);
                if (robj == null)
                    throw new Exception("Servis cevap hatasi!");
                if (robj.error != 0)
                    throw new Exception("Servis cevap hatasi!\r\n" + robj.msg);
                return;
            }
            if (AppUtil.appParams.DebugMode == 1)
            {
                writeToDeviceLog(serverId, AppUtil.LogTag, "Lokal - saveDeviceData; loraId:" + loraIdt4 + ", kartId:" + kartId + ", serverId:" + serverId + ", rawData:" + rawData + " ", "");
            }
            using (SqlConnection cnn = new SqlConnection())
            {
                cnn.ConnectionString = connectionString;
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.Connection = cnn;
                    // The SqlParameters are matched to the variables in this EXEC text by name, so
                    // adding a procedure argument means changing both the text and the parameter
                    // list.
                    cmd.CommandText = " EXEC dbo.SP_DEVICE_DATA_SAVE_LORA @SERVERID, @CMDNAME, @RS485ID, @PROCESSID, @KARTID, @ELEKTRIK_DURUM, @SU_DURUM, " +
                                                 " @ELEKTRIK_ERROR, @SU_ERROR, @ELEKTRIK_KREDI, @SU_KREDI, @ELEKTRIK_TUKETIM, @SU_TUKETIM, " +
                                                 " @ELEKTRIK_SAYAC, @SU_SAYAC, @RAWDATA ";
                    cmd.Parameters.Add(new SqlParameter("@SERVERID", serverId));
                    cmd.Parameters.Add(new SqlParameter("@CMDNAME", cmdName));
                    cmd.Parameters.Add(new SqlParameter("@RS485ID", loraIdt4));
                    cmd.Parameters.Add(new SqlParameter("@PROCESSID", processId));
                    cmd.Parameters.Add(new SqlParameter("@KARTID", kartId));
                    cmd.Parameters.Add(new SqlParameter("@ELEKTRIK_DURUM", elektrikDurum));
                    cmd.Parameters.Add(new SqlParameter("@SU_DURUM", suDurum));
                    cmd.Parameters.Add(new SqlParameter("@ELEKTRIK_ERROR", errorElektrik));
                    cmd.Parameters.Add(new SqlParameter("@SU_ERROR", errorSu));
                    cmd.Parameters.Add(new SqlParameter("@ELEKTRIK_KREDI", krediElektrik));
                    cmd.Parameters.Add(new SqlParameter("@SU_KREDI", krediSu));
                    cmd.Parameters.Add(new SqlParameter("@ELEKTRIK_TUKETIM", kullanimElektrik));
                    cmd.Parameters.Add(new SqlParameter("@SU_TUKETIM", kullanimSu));
                    cmd.Parameters.Add(new SqlParameter("@ELEKTRIK_SAYAC", elektrikSayac));
                    cmd.Parameters.Add(new SqlParameter("@SU_SAYAC", suSayac));
                    cmd.Parameters.Add(new SqlParameter("@RAWDATA", rawData));
                    try
                    {
                        // The connection is opened explicitly because ExecuteNonQuery, unlike
                        // Fill, needs an already open connection.
                        cnn.Open();
                        cmd.ExecuteNonQuery();
                        cnn.Close();
                        cmd.Dispose();
                    }
                    catch (Exception ex)
                    {
                        cnn.Close();
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the device list for a server. Remote mode requires a reply with at least one
        /// table and returns the first; a null or table-less data set raises an exception. Local
        /// mode runs SP_DEVICE_TARAMA_LIST_LORA and returns its first result set, which may have
        /// zero rows without any error.
        /// </summary>
        public DataTable getDeviceList(int serverId)
        {
            if (AppUtil.servisTipi == 1)
            {
                LoraNetWSV2.localhost.ResponseObj robj = AppUtil.getInetWS().LORA_GetDeviceList(AppUtil.tokenID, serverId);
                if (robj == null)
                    throw new Exception("Servis cevap hatasi!");
                if (robj.error != 0)
                    throw new Exception("Servis cevap hatasi!\r\n" + robj.msg);
                DataSet ds = robj.responseDataSet;
                if (ds == null)
                    throw new Exception("Veri kümesi NULL!.");
                if (ds.Tables.Count <= 0)
                    throw new Exception("Veri kümesi bos!");
                else
                    return ds.Tables[0];
            }

            using (SqlConnection cnn = new SqlConnection())
            {
                cnn.ConnectionString = connectionString;

                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.Connection = cnn;
                    cmd.CommandText = " EXEC dbo.SP_DEVICE_TARAMA_LIST_LORA @SERVERID ";
                    cmd.Parameters.Add(new SqlParameter("@SERVERID", serverId));

                    DataTable dt = new DataTable();
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        try
                        {
                            da.Fill(dt);
                        }
                        catch (Exception e1)
                        {
                            throw e1;
                        }
                        finally
                        {
                            cnn.Close();
                            cmd.Dispose();
                        }
                    }
                    return dt;
                }
            }
        }

        /// <summary>
        /// Returns the whole DataSet, so every result set the procedure produces reaches the
        /// caller. isTarama is sent as 1 or 0. Remote mode insists on at least one table, while the
        /// local path returns whatever Fill produced, possibly an empty DataSet.
        /// </summary>
        public DataSet getDeviceProcessList(int serverId, bool isTarama)
        {
            if (AppUtil.servisTipi == 1)
            {
                LoraNetWSV2.localhost.ResponseObj robj = AppUtil.getInetWS().LORA_GetDeviceProcessList(AppUtil.tokenID, serverId, isTarama);
                if (robj == null)
                    throw new Exception("Servis cevap hatasi!");
                if (robj.error != 0)
                    throw new Exception("Servis cevap hatasi!\r\n" + robj.msg);
                DataSet ds = robj.responseDataSet;
                if (ds == null)
                    throw new Exception("Veri kümesi NULL!..");
                if (ds.Tables.Count <= 0)
                    throw new Exception("Veri kümesi bos!");
                else
                    return ds;
            }
            using (SqlConnection cnn = new SqlConnection())
            {
                cnn.ConnectionString = connectionString;

                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.Connection = cnn;
                    cmd.CommandText = " EXEC dbo.SP_DEVPROCESS_LIST_LORA @SERVERID, @TARAMA ";
                    cmd.Parameters.Add(new SqlParameter("@SERVERID", serverId));
                    cmd.Parameters.Add(new SqlParameter("@TARAMA", isTarama ? 1 : 0));

                    DataSet ds = new DataSet();
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        try
                        {
                            da.Fill(ds);
                        }
                        catch (Exception e1)
                        {
                            // Appends the call context directly to the original message, e.g.
                            // 'Timeout expiredserverId:3, isTarama:True, AppUtil.servisTipi:0'.
                            // The new exception carries only this text.
                            throw new Exception(e1.Message + "serverId:" + serverId + ", isTarama:" + isTarama + ", AppUtil.servisTipi:" + AppUtil.servisTipi);
                        }
                        finally
                        {
                            cnn.Close();
                            cmd.Dispose();
                        }
                    }
                    return ds;
                }
            }
        }

        /// <summary>
        /// Records the outcome of one device process step and returns the first table the procedure
        /// or service sends back. The remote call gets every argument unchanged; the message
        /// defaults below apply only on the local path.
        /// </summary>
        public DataTable setDeviceProcessStatus(int serverId, int deviceId, int cmdNo, int processID, int processRefId,
            int status, string remark, string requestData, string responseData, string responseDataParsedX,
            string responseDataParsed, bool haberlesmeVar, string userDevRequestMesaj, string userDevResponseMesaj)
        {
            if (AppUtil.servisTipi == 1)
            {
                LoraNetWSV2.localhost.ResponseObj robj = AppUtil.getInetWS().LORA_SetDeviceProcessStatus(AppUtil.tokenID, serverId, deviceId, cmdNo, processID, processRefId,
                    status, remark, requestData, responseData, responseDataParsedX,
                    responseDataParsed, haberlesmeVar, userDevRequestMesaj, userDevResponseMesaj);
                if (robj == null)
                    throw new Exception("Servis cevap hatasi!");
                if (robj.error != 0)
                    throw new Exception("Servis cevap hatasi!\r\n" + robj.msg);
                DataSet ds = robj.responseDataSet;
                if (ds == null)
                    throw new Exception("Veri kümesi NULL!...");
                if (ds.Tables.Count <= 0)
                    throw new Exception("Veri kümesi bos!");
                else
                    return ds.Tables[0];
            }

            using (SqlConnection cnn = new SqlConnection())
            {
                cnn.ConnectionString = connectionString;

                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.Connection = cnn;
                    // The fallback order matters: the response message first takes remark and the
                    // request message takes requestData, and '?' applies only when those are empty
                    // too. Example: a null userDevResponseMesaj with remark 'OK' gives 'OK', and
                    // with remark also empty gives '?'. The procedure never receives an empty user
                    // message.
                    if (string.IsNullOrEmpty(userDevResponseMesaj))
                        userDevResponseMesaj = remark;
                    if (string.IsNullOrEmpty(userDevRequestMesaj))
                        userDevRequestMesaj = requestData;
                    if (string.IsNullOrEmpty(userDevResponseMesaj))
                        userDevResponseMesaj = "?";
                    if (string.IsNullOrEmpty(userDevRequestMesaj))
                        userDevRequestMesaj = "?";
                    cmd.CommandText = " EXEC dbo.SP_DEVPROCESS_SAVE_STATUS_LORA @SERVERID, @DEVID2, @CMDNO2, @PROCESSID, @PROCESS_REFID, @DURUM, " +
                          "          @HABERLESME_HATA, @REQUEST_DATA, @RESPONSE_DATA, @RESPONSE_DATA_PARSEDX, @RESPONSE_DATA_PARSED, @USER_DEVREQUESTMSG, @USER_DEVRESPONSEMSG, @REMARK ";
                    cmd.Parameters.Add(new SqlParameter("@SERVERID", serverId));
                    cmd.Parameters.Add(new SqlParameter("@DEVID2", deviceId));
                    cmd.Parameters.Add(new SqlParameter("@CMDNO2", cmdNo));
                    cmd.Parameters.Add(new SqlParameter("@PROCESSID", processID));
                    cmd.Parameters.Add(new SqlParameter("@PROCESS_REFID", processRefId));
                    cmd.Parameters.Add(new SqlParameter("@DURUM", status));
                    // The flag is inverted: haberlesmeVar true sends 0 and false sends 1, so the
                    // procedure receives an error flag rather than a success flag.
                    cmd.Parameters.Add(new SqlParameter("@HABERLESME_HATA", haberlesmeVar ? 0 : 1));
                    cmd.Parameters.Add(new SqlParameter("@REQUEST_DATA", requestData));
                    cmd.Parameters.Add(new SqlParameter("@RESPONSE_DATA", responseData));
                    cmd.Parameters.Add(new SqlParameter("@RESPONSE_DATA_PARSEDX", responseDataParsedX));
                    cmd.Parameters.Add(new SqlParameter("@RESPONSE_DATA_PARSED", responseDataParsed));
                    cmd.Parameters.Add(new SqlParameter("@USER_DEVREQUESTMSG", userDevRequestMesaj));
                    cmd.Parameters.Add(new SqlParameter("@USER_DEVRESPONSEMSG", userDevResponseMesaj));
                    // remark is sent here and, when the response message was empty, also as
                    // @USER_DEVRESPONSEMSG.
                    cmd.Parameters.Add(new SqlParameter("@REMARK", remark));

                    DataTable dt = new DataTable();
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        try
                        {
                            da.Fill(dt);
                        }
                        catch (Exception e1)
                        {
                            throw e1;
                        }
                        finally
                        {
                            cnn.Close();
                            cmd.Dispose();
                        }
                    }
                    return dt;
                }
            }
        }

        /// <summary>
        /// Records whether communication with one device succeeded, through RS485_SaveDeviceComLog
        /// remotely or SP_DEVICE_COMLOG_KAYDET locally. Failures from either path end in the outer
        /// catch and are reported through AppUtil.writeToLog instead of being rethrown.
        /// </summary>
        public void saveDeviceComLog(int serverId, int firmaNo, int devid, int comok)
        {
            try
            {
                if (AppUtil.servisTipi == 1)
                {
                    LoraNetWSV2.localhost.ResponseObj robj = AppUtil.getInetWS().RS485_SaveDeviceComLog(AppUtil.tokenID, serverId, firmaNo, devid, comok);
                    if (robj == null)
                        throw new Exception("Servis cevap hatasi!");
                    if (robj.error != 0)
                        throw new Exception("Servis cevap hatasi!\r\n" + robj.msg);
                    return;
                }

                using (SqlConnection cnn = new SqlConnection())
                {
                    cnn.ConnectionString = connectionString;

                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.Connection = cnn;
                        cmd.CommandText = " EXEC dbo.SP_DEVICE_COMLOG_KAYDET @FIRMA, @SERVERID, @DEVID, @COMOK ";
                        cmd.Parameters.Add(new SqlParameter("@FIRMA", firmaNo));
                        cmd.Parameters.Add(new SqlParameter("@SERVERID", serverId));
                        cmd.Parameters.Add(new SqlParameter("@DEVID", devid));
                        cmd.Parameters.Add(new SqlParameter("@COMOK", comok));

                        // Open sits outside the inner try, so a connection failure skips the inner
                        // catch and goes straight to the outer one.
                        cnn.Open();
                        try
                        {
                            cmd.ExecuteNonQuery();
                            cnn.Close();
                            cmd.Dispose();
                        }
                        catch (Exception ex)
                        {
                            cnn.Close();
                            throw ex;
                        }
                    }
                }
            }
            catch (Exception ee1)
            {
                AppUtil.writeToLog(-1, "saveDeviceComLog Error : ", ee1.Message);
            }
        }


        /// <summary>
        /// Writes a free-text device log entry. Like saveDeviceComLog, it reports failures through
        /// AppUtil.writeToLog instead of rethrowing, which lets saveDeviceData call it for debug
        /// traces. remoteHost reaches only the remote call; the local procedure takes server, code
        /// and data.
        /// </summary>
        public void writeToDeviceLog(int serverId, string logCode, string data, string remoteHost)
        {
            try
            {
                if (AppUtil.servisTipi == 1)
                {
                    LoraNetWSV2.localhost.ResponseObj robj = AppUtil.getInetWS().RS485_WriteToDeviceLog(AppUtil.tokenID, serverId, logCode, data, remoteHost);
                    if (robj == null)
                        throw new Exception("Servis cevap hatasi!");
                    if (robj.error != 0)
                        throw new Exception("Servis cevap hatasi!\r\n" + robj.msg);
                    return;
                }

                using (SqlConnection cnn = new SqlConnection())
                {
                    cnn.ConnectionString = connectionString;

                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.Connection = cnn;
                        // A null or empty code or data value becomes '.', so the procedure always
                        // gets a non-empty value. The remote path sends them as given.
                        if (string.IsNullOrEmpty(logCode))
                            logCode = ".";
                        if (string.IsNullOrEmpty(data))
                            data = ".";
                        cmd.CommandText = " EXEC dbo.SP_DEVICE_LOG_KAYDET @SERVERID, @LOGKODU, @DATA ";
                        cmd.Parameters.Add(new SqlParameter("@SERVERID", serverId));
                        cmd.Parameters.Add(new SqlParameter("@LOGKODU", logCode));
                        cmd.Parameters.Add(new SqlParameter("@DATA", data));

                        cnn.Open();
                        try
                        {
                            cmd.ExecuteNonQuery();
                            cnn.Close();
                            cmd.Dispose();
                        }
                        catch (Exception ex)
                        {
                            cnn.Close();
                            throw ex;
                        }
                    }
                }
            }
            catch (Exception ee1)
            {
                AppUtil.writeToLog(-1, "DEVLOG Error : ", ee1.Message);
            }
        }

        /// <summary>
        /// Writes a DEVLOG entry and returns the PROCESS_TIME from the first row of the reply. The
        /// fixed initial date is returned whenever no time is obtained: after any caught failure,
        /// or locally when the procedure returns no rows.
        /// </summary>
        public DateTime writeToDEVLOG(int serverId, int networkID, int termNo, string logCode, int logType, string data)
        {
            DateTime processTime = new DateTime(2001, 1, 1);
            try
            {
                if (AppUtil.servisTipi == 1)
                {
                    LoraNetWSV2.localhost.ResponseObj robj = AppUtil.getInetWS().RS485_WriteToDEVLOG(AppUtil.tokenID, serverId, termNo, networkID, logCode, logType, data);
                    if (robj == null)
                        throw new Exception("Servis cevap hatasi!");
                    if (robj.error != 0)
                        throw new Exception("Servis cevap hatasi!\r\n" + robj.msg);
                    DataSet dds = robj.responseDataSet;
                    if (dds == null)
                        throw new Exception("Veri kümesi NULL!....");
                    if (dds.Tables.Count <= 0)
                        throw new Exception("Veri kümesi bos!");
                    DataTable dt = dds.Tables[0];
                    // An empty table is raised as an error, which the outer catch logs before the
                    // fixed initial time is returned.
                    if (dt.Rows.Count <= 0)
                        throw new Exception("Veri tablosu bos!");
                    if (dt.Rows.Count > 0)
                    {
                        // PROCESS_TIME is converted with the tr-TR culture, so a value arriving as
                        // text is read in day-month-year order. A value that is already a DateTime
                        // passes through unchanged.
                        processTime = Convert.ToDateTime(dt.Rows[0]["PROCESS_TIME"], System.Globalization.CultureInfo.GetCultureInfo("tr-TR"));
                    }
                    return processTime;
                }

                using (SqlConnection cnn = new SqlConnection())
                {
                    cnn.ConnectionString = connectionString;

                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.Connection = cnn;
                        if (string.IsNullOrEmpty(logCode))
                            logCode = ".";
                        if (string.IsNullOrEmpty(data))
                            data = ".";
                        cmd.CommandText = " EXEC dbo.SP_DEVLOG_DATA @NETWORKID, @TERMNO, @CODE, @DATA, @TYPE ";
                        // The local path sends AppUtil.appParams.NetworkID rather than the
                        // networkID argument, and it does not send serverId. Both arguments reach
                        // only the remote call.
                        cmd.Parameters.Add(new SqlParameter("@NETWORKID", AppUtil.appParams.NetworkID));
                        cmd.Parameters.Add(new SqlParameter("@TERMNO", termNo));
                        cmd.Parameters.Add(new SqlParameter("@CODE", logCode));
                        cmd.Parameters.Add(new SqlParameter("@DATA", data));
                        cmd.Parameters.Add(new SqlParameter("@TYPE", logType));

                        DataTable dt = new DataTable();
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        try
                        {
                            da.Fill(dt);
                            cnn.Close();
                            cmd.Dispose();
                            if (dt.Rows.Count > 0)
                            {
                                processTime = Convert.ToDateTime(dt.Rows[0]["PROCESS_TIME"], System.Globalization.CultureInfo.GetCultureInfo("tr-TR"));
                            }
                        }
                        catch (Exception ex)
                        {
                            cnn.Close();
                            throw ex;
                        }
                    }
                }
            }
            catch (Exception ee1)
            {
                AppUtil.writeToLog(-1, "DEVLOG Error : ", ee1.Message);
            }

            return processTime;
        }

        /// <summary>
        /// Asks the back end to purge its log tables: remotely for AppUtil.appParams.ServerID, or
        /// locally through SP_DELETE_LOG_FILES with no parameters. Failures are written to
        /// AppUtil.writeToLog and not rethrown.
        /// </summary>
        public void deleteLogTables()
        {
            try
            {
                if (AppUtil.servisTipi == 1)
                {
                    LoraNetWSV2.localhost.ResponseObj robj = AppUtil.getInetWS().RS485_DeleteLogTables(AppUtil.tokenID, AppUtil.appParams.ServerID);
                    if (robj == null)
                        throw new Exception("Servis cevap hatasi!");
                    if (robj.error != 0)
                        throw new Exception("Servis cevap hatasi!\r\n" + robj.msg);
                    return;
                }

                using (SqlConnection cnn = new SqlConnection())
                {
                    cnn.ConnectionString = connectionString;

                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.Connection = cnn;
                        cmd.CommandText = " EXEC dbo.SP_DELETE_LOG_FILES ";


                        try
                        {
                            cnn.Open();
                            cmd.ExecuteNonQuery();
                            cnn.Close();
                            cmd.Dispose();
                        }
                        catch (Exception ex)
                        {
                            cnn.Close();
                            throw ex;
                        }
                    }
                }
            }
            catch (Exception ee1)
            {
                AppUtil.writeToLog(-1, "DeleteLogTables Error : ", ee1.Message);
            }
        }

        public void brokerEnable()
        {
        }
    }
}
