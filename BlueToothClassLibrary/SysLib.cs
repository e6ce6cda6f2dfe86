using System;
using System.Configuration;
using System.IO;
using InTheHand.Net.Bluetooth;
using Microsoft.Win32;

namespace BlueToothClassLibrary
{
    /// <summary>
    /// What the desktop program and the service share: the database, the adapter and the licence.
    /// </summary>
    public class SysLib
    {
        public enum CheckRegisterErrList
        {
            None,
            NotRegist,
            WrongID,
        }

        /// <summary>Why the last CheckUserRegister failed.</summary>
        public static CheckRegisterErrList CheckRegisterErr = CheckRegisterErrList.None;

        /// <summary>Where the registration dialog stores an accepted registration, under HKEY_LOCAL_MACHINE.</summary>
        public const string RegisterKey = @"SOFTWARE\garmeRix\Register";

        private const string JetProvider = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=";

        /// <summary>The database file BlueTooth.mdb in the program's folder.</summary>
        public static string ConnStr()
        {
            return JetProvider + DatabasePath();
        }

        private static string DatabasePath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BlueTooth.mdb");
        }

        /// <summary>The vendor site's campaign download address (appSetting DownloadWebCampaignUrl).</summary>
        public static string DownloadWebCampaignUrl
        {
            get
            {
                return ConfigurationManager.AppSettings["DownloadWebCampaignUrl"]
                    ?? "http://www.vendor.example/bluetooth/DownloadWebCampaign.aspx";
            }
        }

        /// <summary>The primary radio's address, 12 hex digits, or 000000000000 when there is no radio.</summary>
        public static string getBlueToothMacID()
        {
            try
            {
                BluetoothRadio radio = BluetoothRadio.PrimaryRadio;
                if (radio != null)
                {
                    return radio.LocalAddress.ToString();
                }
            }
            catch
            {
            }
            return "000000000000";
        }

        public static bool CheckNumeric(string value)
        {
            double number;
            return double.TryParse(value, out number);
        }

        /// <summary>Compacts the database into a temporary file that then replaces it.</summary>
        public static void DBCompact()
        {
            string database = DatabasePath();
            string compacted = database + ".compact";
            if (File.Exists(compacted))
            {
                File.Delete(compacted);
            }
            new JRO.JetEngine().CompactDatabase(ConnStr(), JetProvider + compacted);
            File.Delete(database);
            File.Move(compacted, database);
        }

        /// <summary>
        /// True when a registration accepted by the licence server is stored for this adapter; else
        /// false, with the reason in CheckRegisterErr.
        /// </summary>
        public bool CheckUserRegister()
        {
            string macID = null;
            string serial = null;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegisterKey))
            {
                if (key != null)
                {
                    macID = key.GetValue("BTMacID") as string;
                    serial = key.GetValue("Serial") as string;
                }
            }
            if (string.IsNullOrEmpty(macID) || string.IsNullOrEmpty(serial))
            {
                CheckRegisterErr = CheckRegisterErrList.NotRegist;
                return false;
            }
            if (!string.Equals(macID, getBlueToothMacID(), StringComparison.OrdinalIgnoreCase))
            {
                CheckRegisterErr = CheckRegisterErrList.WrongID;
                return false;
            }
            CheckRegisterErr = CheckRegisterErrList.None;
            return true;
        }
    }
}
