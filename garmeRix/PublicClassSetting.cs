using System;
using System.ServiceProcess;

namespace garmeRix
{
    public class PublicClassSetting
    {
        /// <summary>
        /// Starts the service with "1" when it is not running, so that it writes the adapter's row,
        /// and then waits until it has stopped again. The result is always true.
        /// </summary>
        public static bool getBlueToothInfoForWinService()
        {
            ServiceController bsc = new ServiceController("DorlerexBlueTooth");
            if (bsc.Status != ServiceControllerStatus.Running)
            {
                string[] args = { "1" };

                bsc.Start(args);
                bsc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(30000));
            }

            return true;
        }
    }
}
