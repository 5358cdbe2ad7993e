/*
 * Plain data holder: seven auto-properties with public getters and setters, with no logic or
 * validation. Each property starts at 0 or null until a caller sets it.
 */
namespace LoraNetWSV2
{
    public class LogItem
    {
        public int ServerID
        {
            get;
            set;
        }
        public int devSoketNo {
            get;set;
        }
        public int devId {
            get; set;
        }
        public string macid {
            get; set;
        }
        public string posTermId
        {
            get;
            set;
        }
        public string prmData {
            get; set;
        }
        public int logType {
            get;set;
        }

    }

   
}
