/*
 * Runs the program as a Windows service host that gives one BTService instance to the service
 * control manager.
 */
using System.ServiceProcess;

namespace PelveRix
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
			{ 
			new BTService() 
			};
            // Blocks while the service runs, and works only when the service control manager
            // starts the process.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
