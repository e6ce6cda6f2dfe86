using System;
using InTheHand.Net.Bluetooth;

namespace BlueToothClassLibrary
{
    public class RestartBlueTooth
    {
        /// <summary>
        /// Restarts the primary radio: its mode goes to power off and back. Returns false when there
        /// is no radio or it refused the change.
        /// </summary>
        public static bool restartBlueTooth()
        {
            try
            {
                BluetoothRadio radio = BluetoothRadio.PrimaryRadio;
                if (radio == null)
                {
                    return false;
                }
                RadioMode mode = radio.Mode == RadioMode.PowerOff ? RadioMode.Connectable : radio.Mode;
                radio.Mode = RadioMode.PowerOff;
                radio.Mode = mode;
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
