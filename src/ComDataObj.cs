/*
 * Data carrier for one decoded device message. It holds error state, identifiers, sensor, valve,
 * pressure, meter and relay readings, device time, raw data and a device-info DataTable. Instead
 * of relying on zero defaults, the constructor sets -9999 for the humidity and temperature fields,
 * -1 for deviceType, the masks, the sensor rows and the relay fields, zero for pressures and
 * meters, and the Unix epoch for cihazZamanDT.
 */
using System;
using System.Data;

namespace LoraNetWSV2
{
    public class ComDataObj
    {
        public int error { get; set; }
        public string errorMsg { get; set; }
        public int deviceId { get; set; }
        public int deviceType { get; set; }
        public int processId { get; set; }
        public int commandId { get; set; }
        public int comPeriod { get; set; }
        public int transNo { get; set; }        
        public int crc { get; set; }
        public int humidityToprak { get; set; }
        public int humidityKutu { get; set; }
        public int pilVoltaj { get; set; }
        public int sicaklikKutu { get; set; }
        public double cxn { get; set; }
        public double cyn { get; set; }
        public int vanaOtomatikModeMaskesi { get; set; }
        public int vanaSelenoidHataMaskesi { get; set; }
        public int vanaVanaAcikKapaliMaskesi { get; set; }
        public int basinc1 { get; set; }
        public int basinc2 { get; set; }
        public int basinc3 { get; set; }
        public int basinc4 { get; set; }
        public int suSayac1 { get; set; }
        public int suSayac2 { get; set; }
        public int suSayac3 { get; set; }
        public int suSayac4 { get; set; }
        public long cihazZamanInt { get; set; }
        public DateTime cihazZamanDT { get; set; }
        public int pompaLatchRoleAcik { get; set; }
        public int pompaLatchRoleHataLog { get; set; }
        public int sensorRow1 { get; set; }
        public int sensorRow2 { get; set; }
        public int sensorRow3 { get; set; }
        public int sensorRow4 { get; set; }
        public long waterMeterIndex { get; set; }
        public int[] dzAnalogSensors { get; set; }
        public string rawDataStr { get; set; }
        public byte[] rawDataArray { get; set; }



        /// <summary>
        /// The constructor leaves this table null, as it does the raw data fields.
        /// </summary>
        public DataTable dtDevInfo { get; set; }

        public ComDataObj()
        {
            error = 0;
            errorMsg ="";
            processId = 0;
            deviceType = -1;
            humidityKutu = -9999;
            humidityToprak = -9999;
            sicaklikKutu = -9999;
            pilVoltaj = 0;   
            // A mask of -1 has every bit set.
            vanaOtomatikModeMaskesi = -1;
            vanaSelenoidHataMaskesi = -1;
            vanaVanaAcikKapaliMaskesi = -1;
            basinc1 = 0;
            basinc2 = 0;
            basinc3 = 0;
            basinc4 = 0;
            suSayac1 = 0;
            suSayac2 = 0;
            suSayac3 = 0;
            suSayac4 = 0;
            cihazZamanInt = 0;
            cihazZamanDT = new DateTime(1970,1,1);
            sensorRow1 = -1;
            sensorRow2 = -1;
            sensorRow3 = -1;
            sensorRow4 = -1;
            cxn = 0;
            cyn = 0;
            pompaLatchRoleAcik = -1;
            pompaLatchRoleHataLog = -1;
            
            // Only one analog slot is allocated here; a caller that needs more must assign a new
            // array.
            dzAnalogSensors = new int[1];

            for (int i = 0; i < dzAnalogSensors.Length; i++)
            {
                dzAnalogSensors[i] = 0;
            }
            
            
        }
    }
}
