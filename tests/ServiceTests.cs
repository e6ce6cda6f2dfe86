/*
 * Tests the Bluetooth service in two ways. ServiceModeTests start the DorlerexBlueTooth service
 * with a mode argument, wait for it to stop, and read back the status rows it left. SendTests
 * build a BTService in this process, load a campaign into it, and call its send loop, its worker
 * and its skip rule directly. Each class clears the database in its constructor. The assembly
 * attribute turns off parallel runs, because the tests share the database, the media file, the
 * registry key and the service name. Adapters and phones are set up with Radio lines before the
 * service is run or built.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using BlueToothClassLibrary;
using Microsoft.Win32;
using PelveRix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The service's modes, run by mono-service through the Service Control Manager stand-in.</summary>
    public class ServiceModeTests
    {
        /// <summary>
        /// The Mode1 test expects the second, third and fourth fields of this line to come back as
        /// the adapter's address, name and software stack.
        /// </summary>
        const string ShopRadio = "radio,0010C6A1B2C3,ShopRadio,Microsoft";

        /// <summary>
        /// xUnit builds a new instance for every test, so this constructor runs before each one and
        /// no rows carry over between tests.
        /// </summary>
        public ServiceModeTests()
        {
            Db.Clear();
        }

        /// <summary>
        /// Only suits modes that end on their own, since it blocks until the service stops; it
        /// returns every status text of the run in id order.
        /// </summary>
        static string[] RunService(params string[] args)
        {
            ServiceController service = new ServiceController("DorlerexBlueTooth");
            service.Start(args);
            // WaitForStatus throws a timeout exception if the service is still running after 30
            // seconds, which fails the test instead of hanging it.
            service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
            return Db.Column("select tx_status from BluetoothSendStatus order by id");
        }

        [Fact]
        public void Mode0StopsAtOnce()
        {
            // Mode 0 must produce exactly these three rows, in this order, and nothing else.
            Assert.Equal(new[] { "藍芽服務開始", "服務停止", "藍芽服務結束" }, RunService("0"));
        }

        [Fact]
        public void Mode1WritesTheRadioRow()
        {
            Radio.Write(ShopRadio);
            RunService("1");
            // Single throws unless there is exactly one row, so both a missing and a duplicated
            // device row fail here.
            DataRow row = Db.Rows("select * from BluetoothDeviceInfo").Rows.Cast<DataRow>().Single();
            Assert.Equal("0010C6A1B2C3", row["BT_Mac_Address"]);
            Assert.Equal("ShopRadio", row["BT_Name"]);
            Assert.Equal("Microsoft", row["BT_Software_Stack"]);
        }

        [Fact]
        public void Mode1WithoutRadioWritesTheZeroAddress()
        {
            Radio.None();
            RunService("1");
            DataRow row = Db.Rows("select * from BluetoothDeviceInfo").Rows.Cast<DataRow>().Single();
            // With no adapter, mode 1 still writes one row, holding twelve zeros as the address
            // and an empty name.
            Assert.Equal("000000000000", row["BT_Mac_Address"]);
            Assert.Equal("", row["BT_Name"]);
        }

        [Fact]
        public void Mode2StopsAtTheLicenceCheck()
        {
            Radio.Write(ShopRadio);
            // Mode 2 takes the campaign id as its second argument; the media path leads nowhere,
            // which does not matter because the run is expected to end at the licence check.
            string cid = Db.Campaign("Promo", "/nowhere/clip.3gp");
            string[] status = RunService("2", cid);
            Assert.Contains("您尚未註冊，請先註冊", status);
            Assert.Equal("藍芽服務結束", status.Last());
            // The adapter row is written even though the check fails, and the empty BeamResult
            // shows that no phone was sent anything.
            Assert.Equal(new[] { "0010C6A1B2C3" }, Db.Column("select BT_Mac_Address from BluetoothDeviceInfo"));
            Assert.Empty(Db.Column("select * from BeamResult"));
        }

        [Fact]
        public void Mode2WithoutRadioAsksForTheAdapter()
        {
            Radio.None();
            string[] status = RunService("2", Db.Campaign("Promo", "/nowhere/clip.3gp"));
            Assert.Contains("找不到藍芽裝置，請先插上藍芽裝置", status);
            // Without an adapter the licence message must not appear, so the adapter check comes
            // before the licence check.
            Assert.DoesNotContain("您尚未註冊，請先註冊", status);
        }

        [Fact]
        public void Mode2RefusesARegistrationForAnotherAdapter()
        {
            Radio.Write(ShopRadio);
            // Stores a registration whose adapter address differs from the radio's address,
            // 0010C6A1B2C3.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SysLib.RegisterKey))
            {
                key.SetValue("BTMacID", "FFFFFFFFFFFF");
                key.SetValue("Serial", "serial-of-another-adapter");
            }
            try
            {
                string[] status = RunService("2", Db.Campaign("Promo", "/nowhere/clip.3gp"));
                Assert.Contains("您的藍芽裝置識別碼與註冊時不同，請插上正確的藍芽裝置", status);
            }
            finally
            {
                // Runs even when the assertion fails, so later tests see an unregistered machine;
                // RegistrationRefusedStoresNothing expects this key to be absent.
                Registry.LocalMachine.DeleteSubKeyTree(SysLib.RegisterKey);
            }
        }
    }

    /// <summary>The send loop behind the licence check, and the rules it rests on, in the service's own code.</summary>
    public class SendTests
    {
        /// <summary>
        /// RunWorker joins seven fields into the worker thread's Name with this between them.
        /// </summary>
        const string Boundary = "1234567890ABCDEFGHIJK";
        /// <summary>
        /// Rewritten with the text "media" before every test; the send test checks that the
        /// delivered copy holds that same text.
        /// </summary>
        readonly string media = Path.Combine(Radio.Folder, "clip.3gp");

        public SendTests()
        {
            Db.Clear();
            File.WriteAllText(media, "media");
        }

        /// <summary>A service with the campaign loaded as the timer loads it.</summary>
        static BTService ServiceFor(string cid)
        {
            // CampaignID is set before GetCampaignData runs, so that call has an id to load.
            BTService service = new BTService();
            Private.Set(service, "CampaignID", cid);
            Private.Call(service, "GetCampaignData");
            return service;
        }

        static string[] Results(string cid)
        {
            // Orders by phone address, so the three phones ending 01 to 03 give Alice's, Bob's and
            // Carol's results in that order.
            return Db.Column("select StatusCode from BeamResult where in_cid = ? order by SentBlueID", cid);
        }

        [Fact]
        public void SendLoopPushesToEachPhoneAndRecordsTheResults()
        {
            // One adapter and three phones; the last field of each phone line is how it answers a
            // push.
            Radio.Write("radio,0010C6A1B2C3,ShopRadio,Microsoft",
                "phone,AABBCC000001,Alice,CellPhone,accept",
                "phone,AABBCC000002,Bob,SmartPhone,reject",
                "phone,AABBCC000003,Carol,CellPhone,timeout");
            string cid = Db.Campaign("Promo", media);
            BTService service = ServiceFor(cid);
            // The loop runs on a thread stored in SendTread's field SendThread, the same way the
            // service stores its own, before AbortAllThread is called on it.
            Thread send = new Thread(() => Private.Call(service, "SendMainProc"));
            Private.Set(service, "SendThread", send);
            send.Start();
            // Polls every 100 ms for at most 400 rounds, about 40 seconds, until three results
            // exist; if time runs out, the assertion below fails.
            for (int i = 0; i < 400 && Results(cid).Length < 3; i++)
            {
                Thread.Sleep(100);
            }
            // Stops the loop before asserting, so no further rows appear while the results are
            // checked.
            Private.Call(service, "AbortAllThread");

            // An accepted push ends as "OK, Final"; the rejecting phone ends as Reject and the
            // silent one as TimeOut.
            Assert.Equal(new[] { "OK, Final", "Reject", "TimeOut" }, Results(cid));
            Assert.Equal(new[] { "CellPhone.BMP", "SmartPhone.BMP", "CellPhone.BMP" }, Db.Column("select classdevice from BluetoothDeviceListView order by deviceaddress"));
            // The queue is empty afterwards, so each worker removed its own BeamProcessQ row.
            Assert.Empty(Db.Column("select devicemac from BeamProcessQ"));
            // The accepted file lands under the phone's address, named by the campaign title with
            // the media file's extension; the rejecting phone gets no folder.
            Assert.Equal("media", File.ReadAllText(Path.Combine(Radio.Folder, "BlueToothInbox", "AABBCC000001", "Promo.3gp")));
            Assert.False(Directory.Exists(Path.Combine(Radio.Folder, "BlueToothInbox", "AABBCC000002")));
        }

        [Fact]
        public void StopEndsTheSendLoopWithNoPhoneInRange()
        {
            Radio.Write("radio,0010C6A1B2C3,ShopRadio,Microsoft");
            BTService service = ServiceFor(Db.Campaign("Promo", media));
            // Background threads, so a loop or a stop that never returns cannot keep the test
            // process alive.
            Thread send = new Thread(() => Private.Call(service, "SendMainProc")) { IsBackground = true };
            Private.Set(service, "SendThread", send);
            send.Start();
            Thread.Sleep(1000);
            // The stop runs on its own thread so that Join can bound it: AbortAllThread must
            // return within 30 seconds while the loop finds no phone in range.
            Thread stop = new Thread(() => Private.Call(service, "AbortAllThread")) { IsBackground = true };
            stop.Start();
            Assert.True(stop.Join(TimeSpan.FromSeconds(30)));
        }

        /// <summary>One worker, dispatched as the send loop dispatches it: queued and counted.</summary>
        static void RunWorker(BTService service, string mac)
        {
            // Puts the worker in the state the loop leaves it in: its phone queued for the
            // campaign and one send counted.
            Db.Exec("insert into BeamProcessQ (devicemac, in_cid) values (?, ?)", mac, Private.Get<string>(service, "CampaignID"));
            Private.Set(service, "sendCount", 1);
            string now = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
            Thread worker = new Thread(() => Private.Call(service, "OneFileThreadSendingSUB"));
            worker.Name = string.Join(Boundary, mac, "Gone", "CellPhone", "obex", now, now, "0");
            worker.Start();
            // Waits for the worker, so its result and its clean-up are done before the test checks
            // them.
            worker.Join();
        }

        [Fact]
        public void PhoneOutOfRangeIsRecordedAsRefused()
        {
            Radio.Write("radio,0010C6A1B2C3,ShopRadio,Microsoft");
            string cid = Db.Campaign("Promo", media);
            // No phone with this address is listed on the radio, and the failed push is expected
            // to be recorded as Refused.
            RunWorker(ServiceFor(cid), "AABBCC000009");
            Assert.Equal(new[] { "Refused" }, Results(cid));
            Assert.Empty(Db.Column("select devicemac from BeamProcessQ"));
        }

        [Fact]
        public void WorkerThatCannotReadTheMediaFreesItsSlotAndQueueRow()
        {
            // The media cannot be read in two ways: the path does not exist, or the file is held
            // open with FileShare.None so that any other open fails.
            BTService missing = ServiceFor(Db.Campaign("Promo", Path.Combine(Radio.Folder, "gone.3gp")));
            RunWorker(missing, "AABBCC000001");
            BTService locked = ServiceFor(Db.Campaign("Promo", media));
            using (new FileStream(media, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                RunWorker(locked, "AABBCC000001");
            }
            Assert.Empty(Db.Column("select devicemac from BeamProcessQ"));
            // In both cases sendCount goes from 1 back to 0, and the queue row is gone as well.
            Assert.Equal(0, Private.Get<int>(missing, "sendCount"));
            Assert.Equal(0, Private.Get<int>(locked, "sendCount"));
        }

        /// <summary>
        /// True when OneFileSentForCondition says to skip this phone for the campaign; each call
        /// builds a fresh service.
        /// </summary>
        static bool Skipped(string cid, string mac = "AABBCC000001")
        {
            return (bool)Private.Call(ServiceFor(cid), "OneFileSentForCondition", mac, "CellPhone");
        }

        static void Result(string cid, string status, TimeSpan ago, string mac = "AABBCC000001")
        {
            // Backdates the result row by the given span, so the tests can place attempts before
            // or after a time limit.
            Db.Exec("insert into BeamResult (SentBlueID, StatusCode, in_cid, tm_update) values (?, ?, ?, ?)", mac, status, cid, Db.Ago(ago));
        }

        [Fact]
        public void IgnoredPhoneIsSkipped()
        {
            string cid = Db.Campaign("Promo", media);
            // An empty database gives no skip; a single IgnoreList row for the address is enough
            // to skip.
            Assert.False(Skipped(cid));
            Db.Exec("insert into IgnoreList (devicemac, devicename) values (?, ?)", "AABBCC000001", "Alice");
            Assert.True(Skipped(cid));
        }

        [Fact]
        public void SuccessBlocksTheCampaignWithoutRepeat()
        {
            string cid = Db.Campaign("Promo", media);
            // Without a repeat method, one success skips the phone even after 60 days.
            Result(cid, "OK, Final", TimeSpan.FromDays(60));
            Assert.True(Skipped(cid));
        }

        [Fact]
        public void RepeatByMinutesWaitsFromTheNewestSuccess()
        {
            // With a 10-minute repeat, successes 30 and 11 minutes old leave the newest past 10
            // minutes, so no skip; a third success 9 minutes old is newer than the limit, so the
            // phone is skipped.
            string cid = Db.Campaign("Promo", media, "repeat", min: "10");
            Result(cid, "OK, Final", TimeSpan.FromMinutes(30));
            Result(cid, "OK, Final", TimeSpan.FromMinutes(11));
            Assert.False(Skipped(cid));
            Result(cid, "OK, Final", TimeSpan.FromMinutes(9));
            Assert.True(Skipped(cid));
        }

        [Fact]
        public void RepeatByDaysWaitsFromTheNewestSuccess()
        {
            // Same rule in days: a success 11 days old allows a send, but one 9 days old skips.
            string cid = Db.Campaign("Promo", media, "repeatday", day: "10");
            Result(cid, "OK, Final", TimeSpan.FromDays(11));
            Assert.False(Skipped(cid));
            Result(cid, "OK, Final", TimeSpan.FromDays(9));
            Assert.True(Skipped(cid));
        }

        [Fact]
        public void ReportRowSkipsThePhone()
        {
            string cid = Db.Campaign("Promo", media);
            // Any BeamReport row for this campaign and phone skips it, even one whose status is
            // Reject.
            Db.Exec("insert into BeamReport (in_cid, SentBlueID, StatusCode) values (?, ?, ?)", cid, "AABBCC000001", "Reject");
            Assert.True(Skipped(cid));
        }

        [Fact]
        public void AtMostThreeAttempts()
        {
            string cid = Db.Campaign("Promo", media);
            // Two failed attempts, the newest 4 minutes old and so past the one-minute gap, still
            // allow a send; a third makes three and skips.
            Result(cid, "Reject", TimeSpan.FromMinutes(5));
            Result(cid, "TimeOut", TimeSpan.FromMinutes(4));
            Assert.False(Skipped(cid));
            Result(cid, "Refused", TimeSpan.FromMinutes(3));
            Assert.True(Skipped(cid));
        }

        [Fact]
        public void OneMinuteGapAfterAnAttempt()
        {
            string cid = Db.Campaign("Promo", media);
            // An attempt 20 seconds old skips that phone only; another address is not held back.
            Result(cid, "Reject", TimeSpan.FromSeconds(20));
            Assert.True(Skipped(cid));
            Assert.False(Skipped(cid, "AABBCC000002"));
        }
    }
}
