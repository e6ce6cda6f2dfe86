/*
 * Runs as a Windows service that, depending on its start arguments, either stores the local
 * Bluetooth radio's details in an OLE DB database or keeps discovering nearby devices and pushing
 * a campaign's media file to each of them over OBEX. A one-shot timer picks the mode. In send
 * mode, SendMainProc runs on its own thread: it searches for devices, filters each one through
 * OneFileSentForCondition and ProcessQExist, and hands it to a worker slot that runs
 * OneFileThreadSendingSUB. BeamProcessQ rows mark devices that are in flight between dispatch and
 * the end of their worker. The BeamResult rows that workers write drive later resend decisions.
 * Status lines go to BluetoothSendStatus and the console, and a second timer stops the service
 * when a named process is absent.
 */
using BlueToothClassLibrary;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using System;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Linq;
using System.ServiceProcess;

namespace PelveRix
{
    public partial class BTService : System.ServiceProcess.ServiceBase
    {
        /// <summary>
        /// Mode taken from the first start argument. "0" stops the service on the first timer tick,
        /// "1" records the radio info and then stops, and any other value runs the sending loop.
        /// The default "0" applies when no argument is given.
        /// </summary>
        string ExecType = "0";
        /// <summary>
        /// Campaign key taken from the second start argument. The queries on Campaign,
        /// BeamProcessQ, BeamResult and BeamReport filter by it as in_cid.
        /// </summary>
        string CampaignID = "0";
        /// <summary>
        /// Serializes most database commands between the sending thread and the worker threads,
        /// each of which opens its own connection per call.
        /// </summary>
        object dbLocking = new object();
        /// <summary>
        /// Guards increments and decrements of sendCount, which the dispatcher and every worker
        /// change concurrently.
        /// </summary>
        object thisLock = new object();
        /// <summary>
        /// One-shot startup timer that picks the mode; the second timer watches for the companion
        /// process for as long as the service runs.
        /// </summary>
        System.Timers.Timer BlueToothCheck;
        System.Timers.Timer BlueToothAppCheck;

        /// <summary>
        /// Worker slots, one thread per device being sent to. Only the first MaxThreads entries (7
        /// or 1) are used, so the array length must stay at least 7.
        /// </summary>
        Thread[] ProcThread = new Thread[7];
        /// <summary>
        /// Watcher threads paired with ProcThread by index. Each watcher is named with its slot
        /// index so killblockthread knows which worker to wait on.
        /// </summary>
        Thread[] KillThread = new Thread[7];
        /// <summary>
        /// Set by AbortAllThread; only the outermost loop of SendMainProc reads it, between
        /// inquiries.
        /// </summary>
        bool _shouldStop = false;
        /// <summary>
        /// Count of workers treated as running. It is raised under thisLock after a worker starts
        /// and lowered once on each exit path of OneFileThreadSendingSUB, and the dispatcher waits
        /// while it exceeds MaxThreads.
        /// </summary>
        int sendCount;
        Thread SendThread;
        /// <summary>
        /// Separator between the fields packed into a worker thread's Name. OneFileThreadSendingSUB
        /// splits the name on it with a Regex, so the text must not occur inside a device address
        /// or device name, or the field indexes shift.
        /// </summary>
        string boundary = "1234567890ABCDEFGHIJK";
        /// <summary>
        /// Each outcome tally below has its own lock so that workers finishing at the same moment
        /// do not lose increments.
        /// </summary>
        object RefusedSendCountLocking = new object();
        object TimeOutSendCountLocking = new object();
        object SuccessSendCountLocking = new object();
        private int RefusedSendCount;
        private int TimeOutSendCount;
        private int SuccessSendCount;

        /// <summary>
        /// Resend intervals kept as text and parsed with Convert.ToInt16 in
        /// OneFileSentForCondition. GetCampaignData overwrites them only with values that SysLib
        /// reports as numeric; otherwise the default 10 stays.
        /// </summary>
        string RepeatMinute = "10";
        string RepeatDay = "10";
        /// <summary>
        /// Set by GetCampaignData from tx_method. OneFileSentForCondition tests RepeatStatus first,
        /// so if both flags were set the minute rule would decide.
        /// </summary>
        bool RepeatStatus = false;
        bool RepeatDayStatus = false;

        /// <summary>
        /// Each worker copies these from tx_mediaPath and tx_title when it starts. All workers
        /// share them and push the same campaign file.
        /// </summary>
        string MediaFilePath = "";
        string mycampaignTitle = "";
        /// <summary>
        /// Columns of the campaign row, filled by GetCampaignData. tx_title and tx_mediaPath name
        /// the pushed file, and tx_method, in_day and in_min set the resend rule.
        /// </summary>
        string in_cid = "", tx_title = "", tx_mediaPath = "", tx_method = "",
                tm_start = "", tm_end = "", th_start = "", th_end = "", in_day = "", in_min = "";

        public BTService()
        {
            InitializeComponent();
        }

        static void DebugMode()
        {
        }

        /// <summary>
        /// 指定當服務啟動時執行的動作。
        /// </summary>
        /// <param name="args"></param>
        protected override void OnStart(string[] args)
        {
            // Only the first two arguments are read and any extra ones are ignored. Arguments that
            // are missing leave ExecType and CampaignID at "0", so the first tick then requests a
            // stop.
            SetStatusText("藍芽服務開始");
            for (int i = 0; i < args.Length; i++)
            {
                if (i == 0)
                {
                    ExecType = args[i];
                }
                if (i == 1)
                {
                    CampaignID = args[i];
                }
            }
            // AutoReset false makes this fire exactly once, 1 s after start, on a thread-pool
            // thread. OnStart therefore returns at once and the chosen mode runs outside the
            // service start call.
            BlueToothCheck = new System.Timers.Timer();
            BlueToothCheck.Elapsed += new ElapsedEventHandler(BlueToothCheck_Elapsed);
            BlueToothCheck.AutoReset = false;
            BlueToothCheck.Interval = 1000.0;
            BlueToothCheck.Enabled = true;

            // AutoReset keeps its default of true, so this check runs every 3 s in every mode and
            // can stop the service within about 3 s of the watched process disappearing.
            BlueToothAppCheck = new System.Timers.Timer();
            BlueToothAppCheck.Elapsed += new ElapsedEventHandler(BlueToothAppCheck_Elapsed);
            BlueToothAppCheck.Interval = 3000.0;
            BlueToothAppCheck.Enabled = true;
        }

        /// <summary>
        /// 指定當服務停止時執行的動作。
        /// </summary>
        protected override void OnStop()
        {
            // The timers are disabled before teardown so that no new tick starts work while the
            // threads are being stopped.
            BlueToothCheck.Enabled = false;
            BlueToothAppCheck.Enabled = false;
            AbortAllThread();
            SetStatusText("藍芽服務結束");
        }

        private void BlueToothCheck_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            DebugMode();
            // With "1" the radio info is written before the stop request. Every other non-"0"
            // value loads the campaign first, so the resend settings are in place before
            // OneFileSentForCondition runs for the first time.
            if (this.ExecType == "0")
            {
                AutoStopService();
                return;
            }
            if (this.ExecType == "1")
            {
                getBlueToothInfo();
                AutoStopService();
                return;
            }

            GetCampaignData();

            BlueToothSend();
        }

        private void BlueToothAppCheck_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            CheckAppExists();
        }

        /// <summary>
        /// 取得藍芽資訊
        /// </summary>
        private void getBlueToothInfo()
        {
            // Every detail starts empty and the address starts as the all-zero value, so a missing
            // radio still produces a stored row, with that address and empty details.
            string DeviceName = "";
            string LmpSubversion = "";
            string LocalAddress = "000000000000";
            string HardwareStatus = "";
            string SoftwareManufacturer = "";
            string BTMode = "";
            string ClassOfDevice = "";
            string ClassOfDeviceDevice = "";
            string Manufacturer = "";

            try
            {
                // A radio that reports the all-zero address is treated as absent. If a property
                // read throws part way through, the values read before it are kept, the rest stay
                // empty, and the insert below still runs.
                BluetoothRadio primaryRadio = BluetoothRadio.PrimaryRadio;
                if (primaryRadio != null)
                {
                    if (primaryRadio.LocalAddress.ToString().ToLower() != "000000000000")
                    {
                        DeviceName = primaryRadio.Name.ToString();
                        LmpSubversion = primaryRadio.LmpSubversion.ToString();
                        LocalAddress = primaryRadio.LocalAddress.ToString();
                        HardwareStatus = primaryRadio.HardwareStatus.ToString();
                        SoftwareManufacturer = primaryRadio.SoftwareManufacturer.ToString();
                        BTMode = primaryRadio.Mode.ToString();
                        ClassOfDevice = primaryRadio.ClassOfDevice.ToString();
                        ClassOfDeviceDevice = primaryRadio.ClassOfDevice.Device.ToString();
                        Manufacturer = primaryRadio.Manufacturer.ToString();
                    }
                }
            }
            catch
            {
            }

            try
            {
                OleDbConnection myconn = new OleDbConnection(SysLib.ConnStr());
                myconn.Open();

                OleDbCommand myc1 = new OleDbCommand();
                myc1.Connection = myconn;
                // The table is emptied before the insert, so once both commands succeed it holds a
                // single row that describes the current radio.
                myc1.CommandText = "delete from BluetoothDeviceInfo";
                myc1.CommandType = System.Data.CommandType.Text;
                myc1.ExecuteNonQuery();

                OleDbCommand myc = new OleDbCommand();
                myc.Connection = myconn;
                myc.CommandText = "insert into BluetoothDeviceInfo(BT_Name,BT_LmpSubversion,BT_Mac_Address,BT_Status,BT_Software_Stack,BT_Mode,BT_ClassOfDevice,BT_Device,BT_Manufacture) values(?,?,?,?,?,?,?,?,?)";
                myc.Parameters.AddWithValue("@BT_Name", DeviceName);
                myc.Parameters.AddWithValue("@BT_LmpSubversion", LmpSubversion);
                myc.Parameters.AddWithValue("@BT_Mac_Address", LocalAddress);
                myc.Parameters.AddWithValue("@BT_Status", HardwareStatus);
                myc.Parameters.AddWithValue("@BT_Software_Stack", SoftwareManufacturer);
                myc.Parameters.AddWithValue("@BT_Mode", BTMode);
                myc.Parameters.AddWithValue("@BT_ClassOfDevice", ClassOfDevice);
                myc.Parameters.AddWithValue("@BT_Device", ClassOfDeviceDevice);
                myc.Parameters.AddWithValue("@BT_Manufacture", Manufacturer);
                myc.CommandType = System.Data.CommandType.Text;
                myc.ExecuteNonQuery();

                myconn.Close();
                SetStatusText("取得藍芽資訊");
            }
            catch (Exception er)
            {
                // Database errors here go only to standard error and are not written to the status
                // table.
                Console.Error.WriteLine(er.Message);
            }
        }

        //檢查藍芽裝置與註冊
        private bool CheckBlueToothRegisterAndVerify()
        {
            // Returns false with a status message when no radio address is available or when
            // SysLib's registration check fails. The message depends on the error kind that SysLib
            // records, and error kinds other than the two tested add no message.
            if (SysLib.getBlueToothMacID().ToLower() == "000000000000")
            {
                SetStatusText("找不到藍芽裝置，請先插上藍芽裝置");
                return false;
            }

            SysLib myl = new SysLib();
            if (!myl.CheckUserRegister())
            {
                if (SysLib.CheckRegisterErr == SysLib.CheckRegisterErrList.NotRegist)
                {
                    SetStatusText("您尚未註冊，請先註冊");
                }
                else if (SysLib.CheckRegisterErr == SysLib.CheckRegisterErrList.WrongID)
                {
                    SetStatusText("您的藍芽裝置識別碼與註冊時不同，請插上正確的藍芽裝置");
                }
                return false;
            }

            return true;
        }

        //藍芽啟動
        private void BlueToothSend()
        {
            // Refreshes the stored radio info first. It then either starts the sending loop on a
            // highest-priority thread and returns, or requests a service stop when the check
            // fails.
            getBlueToothInfo();
            bool checkRegistResult = CheckBlueToothRegisterAndVerify();

            if (checkRegistResult)
            {
                SendThread = new Thread(SendMainProc);
                SendThread.Priority = ThreadPriority.Highest;
                SendThread.Start();
                return;
            }

            AutoStopService();
        }

        //藍芽啟動
        private void SendMainProc()
        {
            // This connection serves only the initial BeamProcessQ reset; the helper methods
            // called inside the loop each open and close their own.
            OleDbConnection conn = new OleDbConnection(SysLib.ConnStr());
            conn.Open();

            // Number of worker slots: 7 when the stack's manufacturer name starts with
            // "MICROSOFT", otherwise 1. The larger value matches the length of ProcThread and
            // KillThread.
            int MaxThreads = 1;
            int i = 0;

            //偵測藍牙裝置
            BluetoothRadio primaryRadio = BluetoothRadio.PrimaryRadio;
            bool FoundDevice = true;
            string SoftwareManufacturer = null;

            if (primaryRadio != null)
            {
                if (primaryRadio.LocalAddress.ToString().ToLower() != "000000000000")
                {
                    SoftwareManufacturer = primaryRadio.SoftwareManufacturer.ToString();
                    //MicroSoft ON Vista & XP
                    if (SoftwareManufacturer.ToUpper().StartsWith("MICROSOFT"))
                    {
                        MaxThreads = 7;
                    }
                    else
                    {
                        MaxThreads = 1;
                    }

                    //Reset ProcessQ
                    OleDbCommand ProReset = new OleDbCommand();
                    ProReset.Connection = conn;
                    // Clears queue rows that an earlier run left for this campaign. Without this,
                    // ProcessQExist would treat those devices as still in flight and skip them,
                    // because only their own worker ever deletes the row.
                    ProReset.CommandText = "DELETE FROM BeamProcessQ where in_cid=?";
                    ProReset.Parameters.AddWithValue("@in_cid", CampaignID);
                    lock (dbLocking)
                    {
                        ProReset.ExecuteNonQuery();
                    }

                    // Each pass runs one inquiry and then dispatches workers for the devices
                    // found. It ends only when _shouldStop is set between passes.
                    while (!_shouldStop)
                    {
                        BluetoothDeviceInfo[] peers = null;
                        bool Searching = true;
                        // A new client is created for each inquiry; with a Microsoft stack its
                        // inquiry length is capped at 10 seconds.
                        BluetoothClient cli = new BluetoothClient();

                        //Microsoft Mode 10s TimeOut
                        if (SoftwareManufacturer.ToUpper().StartsWith("MICROSOFT"))
                        {
                            cli.InquiryLength = new TimeSpan(0, 0, 10);
                        }

                        // Repeats the inquiry until at least one device is found. An empty result
                        // waits about 5.1 s in total, and an exception waits 1 s before the next
                        // try.
                        while (Searching)
                        {
                            try
                            {
                                SetStatusText("開始搜尋藍芽裝置");
                                // The first argument caps the number of devices returned: 255 with
                                // a Microsoft stack and 1 with any other stack. The non-Microsoft
                                // path therefore dispatches at most one device per inquiry.
                                if (primaryRadio.SoftwareManufacturer.ToString().ToUpper().StartsWith("MICROSOFT"))
                                {   //Microsoft Mode Can Not Get Device Clss
                                    peers = cli.DiscoverDevices(255, false, false, true, false);
                                }
                                else
                                {   //CAN Get Device Class
                                    peers = cli.DiscoverDevices(1, false, false, true, false);
                                }
                                SetStatusText("搜尋藍芽裝置執行於" + DateTime.Now.ToString());

                                //Microsoft MODE CANNOT GET DEVICE CLASS
                                ClearDeviceItem();
                                for (i = 0; i < peers.Length; i++)
                                {
                                    //更新藍牙裝置取得完整資訊
                                    peers[i].Update();
                                    //挑出可用的藍牙裝置序號
                                    AddDeviceItem(
                                        peers[i].DeviceAddress.ToString(),
                                        peers[i].DeviceName.ToString(),
                                        peers[i].ClassOfDevice.Device.ToString());
                                }
                                if (peers.Length == 0)
                                {
                                    Thread.Sleep(100);
                                }
                                else
                                {
                                    Searching = false;
                                }

                                if (Searching)
                                {
                                    SetStatusText("找不到任何藍芽裝置");
                                    Thread.Sleep(5000);
                                }
                            }
                            catch (Exception ex)
                            {
                                SetStatusText("搜尋藍芽裝置失敗，原因：" + ex.Message);
                                Thread.Sleep(1000);
                                Searching = true;
                            }
                        }

                        SetStatusText(DateTime.Now.ToString() + " 搜尋到 " + peers.Length + " 個藍芽裝置");
                        // Any error during dispatch is swallowed, and the outer loop moves on to a
                        // new inquiry.
                        try
                        {
                            //自動傳送
                            FoundDevice = false;
                            bool AllChecked = false;
                            // Repeats passes over the same peer list until one pass meets no busy
                            // slot. Example with MaxThreads 7 and slots 0 and 1 busy: a new device
                            // waits 1 s at each busy slot, is given slot 2, and the pass is marked
                            // unfinished. The next pass skips that device because its queue row
                            // now exists.
                            while (!AllChecked)
                            {
                                AllChecked = true;
                                for (i = 0; i < peers.Length; i++)
                                {
                                    // A device is dispatched only when the resend rules allow it
                                    // and no queue row shows a worker already serving it.
                                    bool skipDevice = OneFileSentForCondition(peers[i].DeviceAddress.ToString().Trim(), peers[i].ClassOfDevice.Device.ToString().Trim());
                                    {
                                        if ((!skipDevice) && (!ProcessQExist(peers[i].DeviceAddress.ToString().Trim())))
                                        {
                                            // Blocks the whole dispatcher while more workers are
                                            // counted than there are slots.
                                            while ((sendCount) > (MaxThreads))
                                            {
                                                SetStatusText("錯誤：執行緒已滿");
                                                Thread.Sleep(1000);
                                            }
                                            if (ProcThread == null)
                                            {
                                                SetStatusText("錯誤：執行緒為空");
                                            }

                                            for (int j = 0; j < MaxThreads; j++)
                                            {
                                                // A slot is free when it has never been used or its
                                                // worker has finished; the loop stops at the first
                                                // free slot.
                                                if (ProcThread[j] == null || ProcThread[j].ThreadState == System.Threading.ThreadState.Stopped)
                                                {

                                                    //update Processing Q
                                                    InsertProcessQ(peers[i].DeviceAddress.ToString().Trim());
                                                    SetStatusText("建立新執行緒： " + peers[i].DeviceName.ToString());
                                                    ProcThread[j] = new System.Threading.Thread(OneFileThreadSendingSUB);

                                                    //this Way to pass variable into Named Thread
                                                    ProcThread[j].Name = peers[i].DeviceAddress + boundary + peers[i].DeviceName + boundary + peers[i].ClassOfDevice.Device + boundary +
                                                                         "obex" + boundary +
                                                                         DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + boundary +
                                                                         DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + boundary +
                                                                         j.ToString();

                                                    ProcThread[j].Priority = ThreadPriority.Highest;
                                                    ProcThread[j].Start();
                                                    SetStatusText("執行緒 " + peers[i].DeviceName.ToString() + " 已啟動");

                                                    lock (thisLock)
                                                    {
                                                        // Counted only after Start, so the slot scan above
                                                        // relies on ThreadState rather than on sendCount to
                                                        // find free slots.
                                                        sendCount++;
                                                    }

                                                    FoundDevice = true;
                                                    break;

                                                }
                                                else
                                                {
                                                    // A busy slot marks the pass unfinished and, if no
                                                    // watcher for that slot is running, starts one that
                                                    // waits up to 10 s on the worker. The 1 s sleep
                                                    // paces the scan of the remaining slots.
                                                    AllChecked = false;
                                                    SetStatusText("執行緒 " + peers[i].DeviceName.ToString() + " 未執行，準備停止");
                                                    if (KillThread[j] == null || KillThread[j].ThreadState == System.Threading.ThreadState.Stopped)
                                                    {
                                                        KillThread[j] = new System.Threading.Thread(this.killblockthread);
                                                        KillThread[j].Name = j.ToString();
                                                        KillThread[j].Start();
                                                    }
                                                    Thread.Sleep(1000);
                                                }
                                            }


                                        }
                                        // The 100 ms pause follows every peer, skipped or not, so
                                        // a pass over n peers takes at least n × 100 ms.
                                        Thread.Sleep(100);
                                    }
                                }
                            }

                        }
                        catch
                        {
                        }
                        if (FoundDevice == true)
                        {
                            Thread.Sleep(10);
                        }
                        else
                        {
                            Thread.Sleep(100);
                        }
                    }

                }
                else
                {
                    // With no usable radio, the thread requests a service stop and ends without
                    // searching.
                    SetStatusText("藍芽裝置沒有發現！");
                    AutoStopService();
                }

            }
            else
            {
                SetStatusText("藍芽裝置沒有發現！");
                AutoStopService();
            }
            // Reached when _shouldStop ends the outer loop or when no radio was found.
            conn.Close();
        }


        /// <summary>
        /// Returns true to skip a device and false to send to it. The checks run in order: the
        /// ignore list, an earlier full success under the campaign's resend rule, any BeamReport
        /// row, the number of BeamResult rows, a recent result, and the device class. On an
        /// exception, the catch returns skipDevice as it stands, which is still false unless a
        /// branch already set it, so a failing query lets the device through.
        /// </summary>
        private bool OneFileSentForCondition(string devicemac, string deviceclass)
        {
            OleDbConnection conn = new OleDbConnection(SysLib.ConnStr());
            conn.Open();
            bool skipDevice = false;

            try
            {
                //條件：全部藍牙裝置
                DataSet ds3 = new DataSet();
                // Any IgnoreList row for this address skips the device in every campaign, because
                // this query has no campaign filter.
                OleDbDataAdapter odda3 = new OleDbDataAdapter("SELECT devicemac FROM IgnoreList WHERE (devicemac = ?)", conn);
                odda3.SelectCommand.Parameters.AddWithValue("@devicemac", devicemac);
                lock (dbLocking)
                {
                    odda3.Fill(ds3, "HUDA");
                }
                if (ds3.Tables["HUDA"].Rows.Count != 0)
                {
                    skipDevice = true;
                    return skipDevice;
                }



                //20120121 Modify 所有內容只要發送過成功結果將不重送
                //判斷初步：發送後如果檔案未下載成功則進入重送流程
                DataSet ds = new DataSet();
                // Only rows with StatusCode "OK, Final" count as a finished send, and they are
                // ordered newest first, so Rows[0] is the latest success.
                OleDbDataAdapter odda = new OleDbDataAdapter("SELECT SentBlueID, StatusCode, tm_update FROM BeamResult " +
                        " WHERE (SentBlueID = ?) AND (in_cid = ?) AND (StatusCode = 'OK, Final') order by tm_update desc", conn);
                odda.SelectCommand.Parameters.AddWithValue("@SentBlueID", devicemac);
                odda.SelectCommand.Parameters.AddWithValue("@in_cid", this.CampaignID);

                lock (dbLocking)
                {
                    odda.Fill(ds, "HUDA");
                }
                if (ds.Tables["HUDA"].Rows.Count != 0)
                {
                    // With RepeatMinute 10 and the last success at 12:00, a check at 12:05 gives
                    // 12:10 >= 12:05 and skips, while a check at 12:11 sends again. A value
                    // outside the Int16 range throws into the catch.
                    if (RepeatStatus)
                    {

                        if (Convert.ToDateTime(ds.Tables["HUDA"].Rows[0]["tm_update"]).AddMinutes(Convert.ToInt16(RepeatMinute)) >= DateTime.Now)
                        {
                            skipDevice = true;
                            return skipDevice;
                        }
                        else
                        {
                            skipDevice = false;
                            return skipDevice;
                        }

                    }
                    else if (RepeatDayStatus)
                    {


                        // The same rule counted in days: with RepeatDay 10, a device becomes
                        // eligible again once ten full days have passed since its latest success.
                        if (Convert.ToDateTime(ds.Tables["HUDA"].Rows[0]["tm_update"]).AddDays(Convert.ToInt16(RepeatDay)) >= DateTime.Now)
                        {
                            skipDevice = true;
                            return skipDevice;
                        }
                        else
                        {
                            skipDevice = false;
                            return skipDevice;
                        }

                    }
                    // With neither repeat mode set, a single full success skips the device for the
                    // rest of this campaign.
                    skipDevice = true;
                    return skipDevice;
                }


                //判斷時先判斷不重送，條件1：發頭次

                string RepeatTest = "No";
                // Together with RepeatTest just above, these fixed values select the branches
                // below: "No" takes the resend branch, and "All" accepts every device class.
                string Condition = "All";
                int RepeatCount = 2;
                //1.不重送模式
                if (RepeatTest == "Yes")
                {
                    //沒送過才搜尋條件，否則跳過
                    if (ds.Tables["HUDA"].Rows.Count == 0)
                    {
                        #region 條件
                        if (Condition.Trim() == "NormalAndSmart")
                        {
                            if (deviceclass == "CellPhone" | deviceclass == "SmartPhone")
                            {
                                skipDevice = false;
                            }
                            else
                            {
                                skipDevice = true;
                            }
                        }
                        else if (Condition.Trim() == "PDA")
                        {
                            if (deviceclass == "PdaComputer")
                            {
                                skipDevice = false;
                            }
                            else
                            {
                                skipDevice = true;
                            }
                        }
                        else if (Condition.Trim() == "NormalAndSmartAndPDA")
                        {
                            if (deviceclass == "CellPhone" | deviceclass == "SmartPhone" | deviceclass == "PdaComputer")
                            {
                                skipDevice = false;
                            }
                            else
                            {
                                skipDevice = true;
                            }
                        }
                        else if (Condition.Trim() == "All")
                        {
                            skipDevice = false;
                        }
                        #endregion
                    }
                    else
                    {
                        skipDevice = true;
                    }
                }
                //2.重送模式
                else if (RepeatTest == "No")
                {
                    //條件2：
                    //        第三次開始不要再收了
                    DataSet ds2_1 = new DataSet();
                    OleDbDataAdapter odda2_1 = new OleDbDataAdapter("SELECT SentBlueID, StatusCode FROM BeamReport " +
                        " WHERE (SentBlueID = ?) AND (in_cid = ?)", conn);
                    odda2_1.SelectCommand.Parameters.AddWithValue("@SentBlueID", devicemac);
                    odda2_1.SelectCommand.Parameters.AddWithValue("@in_cid", this.CampaignID);
                    lock (dbLocking)
                    {
                        odda2_1.Fill(ds2_1, "HUDA4");
                    }
                    // Any BeamReport row for this device and campaign skips it, whatever its
                    // status.
                    if (ds2_1.Tables["HUDA4"].Rows.Count == 0)
                    {

                        DataSet ds2 = new DataSet();
                        OleDbDataAdapter odda2 = new OleDbDataAdapter("SELECT SentBlueID, StatusCode FROM BeamResult " +
                            " WHERE (SentBlueID = ?) AND (in_cid = ?)", conn);
                        odda2.SelectCommand.Parameters.AddWithValue("@SentBlueID", devicemac);
                        odda2.SelectCommand.Parameters.AddWithValue("@in_cid", this.CampaignID);
                        lock (dbLocking)
                        {
                            odda2.Fill(ds2, "HUDA");
                        }
                        // Up to RepeatCount result rows of any status allow another try. With
                        // RepeatCount 2, a device with two earlier rows is tried again, and one
                        // with three rows is skipped.
                        if (ds2.Tables["HUDA"].Rows.Count <= RepeatCount)
                        {
                            //條件3：一分鐘內不送
                            DataSet ds6 = new DataSet();
                            // DateDiff with "n" counts the minute boundaries crossed between
                            // tm_update and now(). A row therefore matches when their minutes
                            // differ by at most one; for example, 12:00:10 against 12:01:50 gives
                            // 1, and the device is skipped.
                            OleDbDataAdapter odda6 = new OleDbDataAdapter("SELECT SentBlueID, StatusCode FROM BeamResult " +
                                " WHERE (SentBlueID = ?) AND (in_cid = ?) AND DateDiff(\"n\", tm_update, now()) <= 1 ", conn);
                            odda6.SelectCommand.Parameters.AddWithValue("@SentBlueID", devicemac);
                            odda6.SelectCommand.Parameters.AddWithValue("@in_cid", this.CampaignID);
                            lock (dbLocking)
                            {
                                odda6.Fill(ds6, "HUDA3");
                            }
                            if (ds6.Tables["HUDA3"].Rows.Count == 0)
                            {

                                #region 條件
                                // deviceclass is the ClassOfDevice.Device text that SendMainProc
                                // passes in, so these comparisons depend on that enum's member
                                // names.
                                if (Condition.Trim() == "NormalAndSmart")
                                {
                                    if (deviceclass == "CellPhone" | deviceclass == "SmartPhone")
                                    {
                                        skipDevice = false;
                                    }
                                    else
                                    {
                                        skipDevice = true;
                                    }
                                }
                                else if (Condition.Trim() == "PDA")
                                {
                                    if (deviceclass == "PdaComputer")
                                    {
                                        skipDevice = false;
                                    }
                                    else
                                    {
                                        skipDevice = true;
                                    }
                                }
                                else if (Condition.Trim() == "NormalAndSmartAndPDA")
                                {
                                    if (deviceclass == "CellPhone" | deviceclass == "SmartPhone" | deviceclass == "PdaComputer")
                                    {
                                        skipDevice = false;
                                    }
                                    else
                                    {
                                        skipDevice = true;
                                    }
                                }
                                else if (Condition.Trim() == "All")
                                {
                                    skipDevice = false;
                                }
                                #endregion

                            }
                            else
                            {
                                skipDevice = true;
                            }
                        }
                        else
                        {
                            skipDevice = true;
                        }
                    }
                    else
                    {
                        skipDevice = true;
                    }
                }
                conn.Close();

                return skipDevice;
            }
            catch (Exception er)
            {
                SetStatusText("發送條件判斷失敗，原因：" + er.Message);
                conn.Close();
                return skipDevice;
            }
            finally
            {
                // Close also runs in finally, so the early returns inside the try still close the
                // connection.
                conn.Close();
            }


        }
        /// <summary>
        /// Returns true when a queue row for this device and campaign exists. A failed query also
        /// returns true, so the device is held back rather than dispatched while the queue state is
        /// unknown.
        /// </summary>
        private bool ProcessQExist(string devicemac)
        {
            OleDbConnection conn = new OleDbConnection(SysLib.ConnStr());
            conn.Open();

            try
            {
                DataSet ds = new DataSet();
                OleDbDataAdapter odda = new OleDbDataAdapter("SELECT devicemac, procDate FROM BeamProcessQ WHERE " +
                                                             " (devicemac = ? and in_cid=?)", conn);
                odda.SelectCommand.Parameters.AddWithValue("@devicemac", devicemac.Trim());
                odda.SelectCommand.Parameters.AddWithValue("@in_cid", this.CampaignID);
                lock (dbLocking)
                {
                    odda.Fill(ds, "HUDA");
                }

                if (ds.Tables["HUDA"].Rows.Count == 0)
                {
                    conn.Close();
                    return false;
                }
                else
                {
                    conn.Close();
                    return true;
                }
            }
            catch
            {
                conn.Close();
                return true;
            }

        }


        /// <summary>
        /// Errors are swallowed. If the insert fails, the worker still starts, but ProcessQExist
        /// will not see the device as in flight, and a later pass may dispatch it again.
        /// </summary>
        private void InsertProcessQ(string devicemac)
        {
            try
            {
                OleDbConnection conn = new OleDbConnection(SysLib.ConnStr());
                conn.Open();

                OleDbCommand uppc;
                lock (dbLocking)
                {
                    uppc = new OleDbCommand();
                    uppc.Connection = conn;
                    uppc.CommandText = "INSERT INTO BeamProcessQ (devicemac,in_cid) VALUES (?,?)";
                    uppc.Parameters.AddWithValue("@devicemac", devicemac.Trim());
                    uppc.Parameters.AddWithValue("@in_cid", this.CampaignID);
                    uppc.ExecuteNonQuery();
                }
                conn.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes every queue row for this device and campaign, so duplicate rows from repeated
        /// inserts are cleared together.
        /// </summary>
        private void DeleteProcessQ(string devicemac)
        {
            try
            {
                OleDbConnection conn = new OleDbConnection(SysLib.ConnStr());
                conn.Open();

                OleDbCommand uppc;
                lock (dbLocking)
                {
                    uppc = new OleDbCommand();
                    uppc.Connection = conn;
                    uppc.CommandText = "DELETE From BeamProcessQ where (BeamProcessQ.devicemac =? and in_cid=?)";
                    uppc.Parameters.AddWithValue("@devicemac", devicemac.Trim());
                    uppc.Parameters.AddWithValue("@in_cid", this.CampaignID);
                    uppc.ExecuteNonQuery();
                }
                conn.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Looks up a manufacturer by the first six characters of the device address, falling back
        /// to "UnKnown", then writes one BeamResult row; these rows are what
        /// OneFileSentForCondition counts. All errors are swallowed, including an address shorter
        /// than six characters, and in that case no row is written.
        /// </summary>
        private void SaveProcessResult(string DeviceAddress, string DeviceName, string ClassOfDevice, string service,
                                        string LastSeen, string LastUsed, string resultmsg, string mediaName, string duration)
        {
            try
            {
                OleDbConnection conn = new OleDbConnection(SysLib.ConnStr());
                conn.Open();

                DataSet ds = new DataSet();
                OleDbDataAdapter odda = new OleDbDataAdapter("SELECT BluetoothManufactureTEXT FROM BluetoothManufactures WHERE (BluetoothManufactureUniqeID LIKE ?)", conn);
                // For the address text "A1B2C3D4E5F6" the pattern becomes "A1B2C3%", which matches
                // manufacturer IDs that start with those six characters. This lookup runs outside
                // dbLocking.
                odda.SelectCommand.Parameters.AddWithValue("@BluetoothManufactureUniqeID", DeviceAddress.Substring(0, 6) + "%");
                odda.Fill(ds, "HUDA");
                string ManuFactureText = null;
                if (ds.Tables["HUDA"].Rows.Count != 0)
                {
                    ManuFactureText = ds.Tables["HUDA"].Rows[0]["BluetoothManufactureTEXT"].ToString();
                }
                else
                {
                    ManuFactureText = "UnKnown";
                }

                OleDbCommand uppc;
                lock (dbLocking)
                {
                    uppc = new OleDbCommand();
                    uppc.Connection = conn;
                    // The service column receives the "obex" field, and both time columns receive
                    // the dispatch time as text. The duration is also stored as text.
                    uppc.CommandText = "INSERT INTO BeamResult " +
                        " (SentName, SentBlueID, ClassOfDevice, ManuFacture, StatusCode, LastSeen, LastUse, FileName, InstalledServices, DuSec,in_cid) " +
                        " VALUES     (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                    uppc.Parameters.AddWithValue("@SentName", DeviceName.Trim());
                    uppc.Parameters.AddWithValue("@SentBlueID", DeviceAddress);
                    uppc.Parameters.AddWithValue("@ClassOfDevice", ClassOfDevice);
                    uppc.Parameters.AddWithValue("@ManuFacture", ManuFactureText.Trim());
                    uppc.Parameters.AddWithValue("@StatusCode", resultmsg);
                    uppc.Parameters.AddWithValue("@LastSeen", LastSeen);
                    uppc.Parameters.AddWithValue("@LastUse", LastUsed);
                    uppc.Parameters.AddWithValue("@FileName", mediaName);
                    uppc.Parameters.AddWithValue("@InstalledServices", service);
                    uppc.Parameters.AddWithValue("@DuSec", duration);
                    uppc.Parameters.AddWithValue("@in_cid", this.CampaignID);
                    uppc.ExecuteNonQuery();
                }
                conn.Close();

            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on a watcher thread whose Name is the slot index. It blocks for at most 10 s while
        /// that slot's worker finishes and then ends; it does not act on the worker itself.
        /// </summary>
        private void killblockthread()
        {
            int killthreadindex = Convert.ToInt16(Thread.CurrentThread.Name);
            ProcThread[killthreadindex].Join(10000);
        }

        private void AbortAllThread()
        {
            // The sending thread is stopped first so that no new worker is dispatched while the
            // existing workers and watchers are being aborted.
            if (SendThread != null)
            {
                // The outer loop of SendMainProc reads _shouldStop to end its inquiries. Its inner
                // search and wait loops don't, so a loop still running after 10 s is aborted.
                _shouldStop = true;
                SendThread.Join(10000);
                SendThread.Abort();
            }

            // An aborted worker lands in the ThreadAbortException handler of
            // OneFileThreadSendingSUB, which records a Refused result and clears the device's
            // queue row.
            for (int j = 0; j < ProcThread.Length; j++)
            {
                if (ProcThread[j] != null)
                {
                    ProcThread[j].Abort();
                }
            }

            for (int k = 0; k < KillThread.Length; k++)
            {
                if (KillThread[k] != null)
                {
                    KillThread[k].Abort();
                }
            }
        }

        //自動發送藍芽檔
        private void OneFileThreadSendingSUB()
        {
            // Worker body for one device. It unpacks the device details from the thread Name,
            // checks that the campaign file can be opened, pushes it over OBEX and records the
            // outcome. Each exit path lowers sendCount once and deletes the device's queue row. A
            // BeamResult row is written on each path except an unrecognised status, a missing
            // file, or a file that cannot be opened.
            MediaFilePath = tx_mediaPath;
            mycampaignTitle = tx_title;

            ObexWebResponse response = null;
            string[] arrDevice = null;
            System.DateTime time;
            Regex Reg = new Regex(boundary);
            // Splitting on the separator gives the seven fields in the order they were joined in
            // SendMainProc.
            arrDevice = Reg.Split(Thread.CurrentThread.Name);

            //arrDevice(0)  :DeviceAddress
            //arrDevice(1)  :DeviceName
            //arrDevice(2)  :ClassOfDevice
            //arrDevice(3)  :"obex"
            //arrDevice(4)  :Last Seen Date
            //arrDevice(5)  :Last Used Date
            //arrDevice(6)  :Thread No (index No)


            string fileName = MediaFilePath;
            //send file to each remote device
            //sending thread here
            try
            {
                int du_sec = 0;
                time = System.DateTime.Now;
                int idlethread = System.Convert.ToInt16(arrDevice[6].ToString().Trim());
                if (System.IO.File.Exists(fileName))
                {
                    try
                    {
                        // Opening and then closing the file for reading, while allowing others to
                        // read and write it, checks that it can be read before a request is built.
                        // A failure ends the worker without a result row.
                        FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        fs.Close();
                    }
                    catch (Exception er)
                    {
                        SetStatusText(er.GetType().ToString() + ": " + er.Message + "開始檔案失敗，可能原因：檔案不存在或是其他程式使用中");
                        lock (thisLock)
                        {
                            sendCount--;
                        }
                        DeleteProcessQ(arrDevice[0]);
                        return;
                    }
                    Uri uri;
                    ObexWebRequest request;
                    TimeSpan tss;
                    SetStatusText("Uri: " + "obex-push://" + arrDevice[0] + "/" + this.mycampaignTitle + Path.GetExtension(fileName));
                    try
                    {
                        uri = new Uri("obex-push://" + arrDevice[0] + "/" + this.mycampaignTitle + Path.GetExtension(fileName));
                        request = new ObexWebRequest(uri);
                        request.ReadFile(fileName);

                        // Exceptions thrown while building the request, reading the file or
                        // waiting for the reply are caught below and recorded as Refused.
                        response = (ObexWebResponse)request.GetResponse();
                        // Each status is compared both with and without the Final flag set, so
                        // either form of the same code matches.
                        if (response.StatusCode == ObexStatusCode.Forbidden || response.StatusCode == (ObexStatusCode.Forbidden | ObexStatusCode.Final))
                        {
                            lock (RefusedSendCountLocking)
                            {
                                RefusedSendCount++;
                            }
                            SaveProcessResult(arrDevice[0], arrDevice[1], arrDevice[2], arrDevice[3], arrDevice[4], arrDevice[5], "Reject", fileName, "0");
                            lock (thisLock)
                            {
                                sendCount--;
                            }
                            DeleteProcessQ(arrDevice[0]);
                            response.Close();
                            return;
                        }
                        else if (response.StatusCode == ObexStatusCode.BadRequest || response.StatusCode == (ObexStatusCode.BadRequest | ObexStatusCode.Final))
                        {
                            lock (RefusedSendCountLocking)
                            {
                                RefusedSendCount++;
                            }
                            SaveProcessResult(arrDevice[0], arrDevice[1], arrDevice[2], arrDevice[3], arrDevice[4], arrDevice[5], "Unauthorized", fileName, "0");
                            lock (thisLock)
                            {
                                sendCount--;
                            }
                            DeleteProcessQ(arrDevice[0]);
                            response.Close();
                            return;
                        }
                        else if (response.StatusCode == ObexStatusCode.RequestTimeout || response.StatusCode == (ObexStatusCode.RequestTimeout | ObexStatusCode.Final))
                        {
                            lock (TimeOutSendCountLocking)
                            {
                                TimeOutSendCount++;
                            }
                            SaveProcessResult(arrDevice[0], arrDevice[1], arrDevice[2], arrDevice[3], arrDevice[4], arrDevice[5], "TimeOut", fileName, "0");
                            lock (thisLock)
                            {
                                sendCount--;
                            }
                            DeleteProcessQ(arrDevice[0]);
                            response.Close();
                            return;
                        }
                        else if (response.StatusCode == ObexStatusCode.OK || response.StatusCode == (ObexStatusCode.OK | ObexStatusCode.Final))
                        {
                            // sendCount and the success tally change before the result row is
                            // written, so a slot can be reused before BeamResult shows the
                            // success. BeamProcessQ still holds the device until the
                            // DeleteProcessQ call below.
                            lock (thisLock)
                            {
                                sendCount--;
                            }
                            lock (SuccessSendCountLocking)
                            {
                                SuccessSendCount++;
                            }
                            SetStatusText(arrDevice[1] + " 傳送成功");
                        }
                        else
                        {
                            // An unrecognised status counts as refused but writes no BeamResult
                            // row, so OneFileSentForCondition finds no record of this attempt.
                            SetStatusText("無法傳送，原因： " + response.StatusCode.ToString());
                            lock (RefusedSendCountLocking)
                            {
                                RefusedSendCount++;
                            }
                            lock (thisLock)
                            {
                                sendCount--;
                            }
                            DeleteProcessQ(arrDevice[0]);
                            response.Close();
                            return;
                        }

                        response.Close();
                        // The duration runs from worker start, including the file check, and is
                        // truncated; 12.7 s is stored as "12".
                        tss = System.DateTime.Now - time;
                        du_sec = (int)tss.TotalSeconds;
                        SaveProcessResult(arrDevice[0], arrDevice[1], arrDevice[2], arrDevice[3], arrDevice[4], arrDevice[5], "OK, Final", fileName, du_sec.ToString());
                        DeleteProcessQ(arrDevice[0]);
                    }
                    catch (WebException ex)
                    {
                        // Handled like any other failure below: a Refused row, a decrement and
                        // removal from the queue.
                        lock (RefusedSendCountLocking)
                        {
                            RefusedSendCount++;
                        }
                        SaveProcessResult(arrDevice[0], arrDevice[1], arrDevice[2], arrDevice[3], arrDevice[4], arrDevice[5], "Refused", fileName, "0");
                        lock (thisLock)
                        {
                            sendCount--;
                        }
                        DeleteProcessQ(arrDevice[0]);
                        SetStatusText("發生錯誤： " + arrDevice[1] + " 原因：" + ex.Message);
                    }
                    catch (Exception ex)
                    {
                        lock (RefusedSendCountLocking)
                        {
                            RefusedSendCount++;
                        }
                        SaveProcessResult(arrDevice[0], arrDevice[1], arrDevice[2], arrDevice[3], arrDevice[4], arrDevice[5], "Refused", fileName, "0");
                        lock (thisLock)
                        {
                            sendCount--;
                        }
                        DeleteProcessQ(arrDevice[0]);
                        SetStatusText("發生錯誤： " + arrDevice[1] + " 原因：" + ex.Message);
                    }
                }
                else
                {
                    SetStatusText(fileName + "檔案不存在");
                    lock (thisLock)
                    {
                        sendCount--;
                    }
                    DeleteProcessQ(arrDevice[0]);
                }

                SetStatusText("執行緒執行完成 " + arrDevice[0]);
            }
            catch (ThreadAbortException ex)
            {
                // Reached when AbortAllThread aborts the worker. The runtime rethrows the abort
                // after this handler, so the thread still ends.
                lock (RefusedSendCountLocking)
                {
                    RefusedSendCount++;
                }
                SaveProcessResult(arrDevice[0], arrDevice[1], arrDevice[2], arrDevice[3], arrDevice[4], arrDevice[5], "Refused", fileName, "0");
                lock (thisLock)
                {
                    sendCount--;
                }
                DeleteProcessQ(arrDevice[0]);
                SetStatusText("發生錯誤： " + arrDevice[1] + " 原因：" + ex.Message);
            }

        }


        #region library functions

        /// <summary>
        /// Appends a row stamped with the database's now(), then writes the same message to the
        /// console. Database failures are swallowed, so the console line is written in every case.
        /// </summary>
        private void SetStatusText(string tx_message)
        {
            try
            {
                OleDbConnection conn = new OleDbConnection(SysLib.ConnStr());
                conn.Open();

                OleDbCommand uppc;
                lock (dbLocking)
                {
                    uppc = new OleDbCommand();
                    uppc.Connection = conn;
                    uppc.CommandText = "INSERT INTO BluetoothSendStatus (tx_status, tm_add) VALUES (?, now())";
                    uppc.Parameters.AddWithValue("@tx_status", tx_message.Trim());
                    uppc.ExecuteNonQuery();
                }
                conn.Close();
            }
            catch
            {
            }
            Console.WriteLine(tx_message);
        }
        private void ClearStatusText()
        {
            try
            {
                OleDbConnection conn = new OleDbConnection(SysLib.ConnStr());
                conn.Open();

                OleDbCommand uppc;
                lock (dbLocking)
                {
                    uppc = new OleDbCommand();
                    uppc.Connection = conn;
                    uppc.CommandText = "delete from BluetoothSendStatus";
                    uppc.ExecuteNonQuery();
                }
                conn.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The class name is stored with ".BMP" appended, so "CellPhone" becomes "CellPhone.BMP".
        /// </summary>
        private void AddDeviceItem(string deviceaddress, string devicename, string classdevice)
        {
            try
            {
                OleDbConnection conn = new OleDbConnection(SysLib.ConnStr());
                conn.Open();

                OleDbCommand uppc;
                lock (dbLocking)
                {
                    uppc = new OleDbCommand();
                    uppc.Connection = conn;
                    uppc.CommandText = "INSERT INTO BluetoothDeviceListView (deviceaddress, devicename, classdevice) VALUES (?, ?, ?)";
                    uppc.Parameters.AddWithValue("@deviceaddress", deviceaddress.Trim());
                    uppc.Parameters.AddWithValue("@devicename", devicename.Trim());
                    uppc.Parameters.AddWithValue("@classdevice", classdevice.Trim() + ".BMP");
                    uppc.ExecuteNonQuery();
                }
                conn.Close();
            }
            catch
            {
            }

        }
        /// <summary>
        /// Empties the whole list table; the rows are not filtered by campaign.
        /// </summary>
        private void ClearDeviceItem()
        {

            try
            {
                OleDbConnection conn = new OleDbConnection(SysLib.ConnStr());
                conn.Open();

                OleDbCommand uppc;
                lock (dbLocking)
                {
                    uppc = new OleDbCommand();
                    uppc.Connection = conn;
                    uppc.CommandText = "delete from BluetoothDeviceListView";
                    uppc.ExecuteNonQuery();
                }
                conn.Close();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Asks the service controller to stop this service by its own name, and OnStop then
        /// disables the timers and aborts the threads. It is called from the timer ticks and from
        /// the sending thread.
        /// </summary>
        private void AutoStopService()
        {
            SetStatusText("服務停止");
            ServiceController serviceController = new ServiceController(this.ServiceName);
            serviceController.Stop();
        }



        #endregion

        /// <summary>
        /// Reads the campaign row for CampaignID into the tx_ fields and sets the resend mode. An
        /// unknown campaign leaves the fields empty, and workers then report the empty file path as
        /// missing.
        /// </summary>
        private void GetCampaignData()
        {
            try
            {
                OleDbConnection myconn = new OleDbConnection(SysLib.ConnStr());

                myconn.Open();
                OleDbCommand myc = new OleDbCommand();
                myc.Connection = myconn;
                myc.CommandText = "select in_cid,tx_title,tx_mediaPath,tx_method,tm_start,tm_end,th_start,th_end,in_day,in_min from Campaign where in_cid = ?";
                myc.Parameters.AddWithValue("@in_cid", this.CampaignID);
                myc.CommandType = System.Data.CommandType.Text;
                OleDbDataReader myread = myc.ExecuteReader();
                while (myread.Read())
                {
                    in_cid = myread["in_cid"].ToString();
                    tx_title = myread["tx_title"].ToString();
                    tx_mediaPath = myread["tx_mediaPath"].ToString();
                    tx_method = myread["tx_method"].ToString();
                    tm_start = myread["tm_start"].ToString();
                    tm_end = myread["tm_end"].ToString();
                    th_start = myread["th_start"].ToString();
                    th_end = myread["th_end"].ToString();
                    in_day = myread["in_day"].ToString();
                    in_min = myread["in_min"].ToString();

                    // "repeat" selects the minute rule and "repeatday" selects the day rule. Any
                    // other method leaves both flags false, which makes one full success final.
                    if (tx_method == "repeat")
                    {
                        this.RepeatStatus = true;
                        if (SysLib.CheckNumeric(in_min))
                        {
                            this.RepeatMinute = in_min;
                        }
                    }
                    else if (tx_method == "repeatday")
                    {
                        this.RepeatDayStatus = true;
                        if (SysLib.CheckNumeric(in_day))
                        {
                            this.RepeatDay = in_day;
                        }
                    }
                }
                myread.Close();
                myconn.Close();
            }
            catch (Exception er)
            {
                Console.Error.Write(er.Message);
            }

        }


        /// <summary>
        /// Compares every running process name with a fixed name, case-sensitively. If none
        /// matches, it requests a service stop, and this repeats on each 3 s tick until OnStop
        /// disables the timer.
        /// </summary>
        private void CheckAppExists()
        {
            bool appexists = false;
            foreach (Process p in Process.GetProcesses())
            {
                if (p.ProcessName == "garmeRix")
                {
                    appexists = true;
                    break;
                }
            }
            if (!appexists)
            {
                AutoStopService();
            }
        }
    }
}
