/*
 * Starts the process as a Windows service: a single LoraNetWS instance is handed to
 * ServiceBase.Run, which blocks until the service stops.
 */
using System.Collections.Concurrent;
using System.ServiceProcess;

namespace LoraNetWSV2
{
    static class Program
    {
        /// <summary>
        /// Uygulamanın ana girdi noktası.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
            {
                new LoraNetWS()
            };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
