/*
 * Runs the management program against a local vendor site. The constructor writes accounts,
 * campaigns and media into a data folder, then starts VendorSite.exe under mono on a free loopback
 * port. It also rewrites the program's config so that the download, upload and register addresses
 * point to that site. Tests open the program's dialogs through Ui and read the status lines those
 * dialogs show. They then check the database, the uploads the site records and the registry.
 * Dispose points the config at loopback port 9, stops the site and deletes the downloaded files.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Xml.Linq;
using garmeRix;
using Microsoft.Win32;
using Xunit;
using Settings = garmeRix.Properties.Settings;

namespace Tests
{
    /// <summary>Web-ordered campaigns, registration, with the vendor site stand-in on a free loopback port.</summary>
    public class WebTests : ProgramTests
    {
        /// <summary>
        /// Deleted and rebuilt for every test, so each site starts from the same accounts and
        /// files.
        /// </summary>
        readonly string data = Path.Combine(Radio.Folder, "vendor-data");
        readonly Process site;
        readonly string address;

        public WebTests()
        {
            if (Directory.Exists(data))
            {
                Directory.Delete(data, true);
            }
            Directory.CreateDirectory(data);
            // shop3 is an account with no campaign rows; shop2 has rows with a missing file and
            // with an empty title, and "nobody" is no account at all.
            File.WriteAllText(Path.Combine(data, "accounts.txt"), "shop1\nshop2\nshop3\n");
            // Every campaign started yesterday at 10:30, and ends either 3 or 10 days from today
            // at 18:45.
            string start = DateTime.Today.AddDays(-1).ToString("yyyy/MM/dd") + " 10:30";
            string soon = DateTime.Today.AddDays(3).ToString("yyyy/MM/dd") + " 18:45";
            string later = DateTime.Today.AddDays(10).ToString("yyyy/MM/dd") + " 18:45";
            // Tab-separated rows: account, web id, title, media file, a number, start, end, method
            // and two more numbers; all files but gone.3gp are written below.
            File.WriteAllLines(Path.Combine(data, "campaigns.tsv"), new[]
            {
                string.Join("\t", "shop1", "W100", "Spring sale", "spring.3gp", "100", start, later, "once", "30", "10"),
                string.Join("\t", "shop1", "W200", "Summer sale", "summer.3gp", "50", start, soon, "repeat", "30", "20"),
                string.Join("\t", "shop2", "S1", "First", "spring.3gp", "10", start, later, "once", "30", "10"),
                string.Join("\t", "shop2", "S2", "Lost file", "gone.3gp", "10", start, later, "once", "30", "10"),
                string.Join("\t", "shop2", "S3", "Third", "summer.3gp", "10", start, later, "once", "30", "10"),
                string.Join("\t", "shop2", "S4", "", "summer.3gp", "10", start, later, "once", "30", "10"),
            });
            File.WriteAllText(Path.Combine(data, "spring.3gp"), "spring");
            File.WriteAllText(Path.Combine(data, "summer.3gp"), "summer");

            // Binding port 0 makes the system pick a free port, which is read and released for the
            // site to use.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            site = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Radio.Folder, "VendorSite.exe") + "\" " + port + " \"" + data + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // Reads one line of the site's output before any request is made.
            site.StandardOutput.ReadLine();
            address = "http://127.0.0.1:" + port + "/bluetooth/";
            PointAt(address);
            // Saved, so the program starts with shop1 as its account.
            Settings.Default.SMSGO_ID = "shop1";
            Settings.Default.Save();
        }

        public override void Dispose()
        {
            base.Dispose();
            // Leaves the config at an address that RegistrationShowsAnUnreachableServer also uses,
            // not at a site that is about to end.
            PointAt("http://127.0.0.1:9/");
            if (!site.HasExited)
            {
                site.Kill();
            }
            // The download keeps its files beside the program, which in a test is the test host.
            string downloads = Path.Combine(Application.StartupPath, "DownloadWebFile");
            if (Directory.Exists(downloads))
            {
                Directory.Delete(downloads, true);
            }
        }

        /// <summary>Points the program's appSettings at the vendor site, in its config file.</summary>
        static void PointAt(string site)
        {
            // The current AppDomain's config file, which in a test is the test host's file; it is
            // created if it is missing.
            string file = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            XDocument config = File.Exists(file) ? XDocument.Load(file) : new XDocument(new XElement("configuration"));
            config.Root.Elements("appSettings").Remove();
            // Replaces all appSettings with three keys; for example, Register becomes RegisterUrl
            // with the value site + "Register.aspx".
            config.Root.Add(new XElement("appSettings", new[] { "DownloadWebCampaign", "UploadWebCampaign", "Register" }.Select(page =>
                new XElement("add", new XAttribute("key", page == "Register" ? "RegisterUrl" : page + "Url"), new XAttribute("value", site + page + ".aspx")))));
            config.Save(file);
            // Mono's RefreshSection does nothing: its configuration system's cached file is dropped instead.
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            system.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(system, null);
        }

        static string[] Lines(Form dialog)
        {
            // The text of each line in the dialog's lb_ShowStatus list, in display order.
            return Private.Get<ListBox>(dialog, "lb_ShowStatus").Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        /// <summary>The download dialog's lines, for the account.</summary>
        static string[] Download(string account)
        {
            Settings.Default.SMSGO_ID = account;
            string[] lines = null;
            // When the watcher finds the modal dialog, it copies the dialog's lines and closes it
            // with OK; returning true keeps the default answer away.
            Ui.Dialog = dialog =>
            {
                lines = Lines(dialog);
                dialog.DialogResult = DialogResult.OK;
                return true;
            };
            Ui.Run(() => new WebCampaignDownload().ShowDialog());
            // Cleared so later dialogs are answered the default way again.
            Ui.Dialog = null;
            return lines;
        }

        string[] Uploads()
        {
            string uploads = Path.Combine(data, "uploads.tsv");
            // Drops the first column of each line the site recorded, and is empty until anything
            // has been uploaded.
            return File.Exists(uploads) ? File.ReadAllLines(uploads).Select(l => string.Join("\t", l.Split('\t').Skip(1))).ToArray() : new string[0];
        }

        [Fact]
        public void DownloadMakesWebCampaignsWithTheirFiles()
        {
            Open();
            string[] lines = Dialog("downloadToolStripMenuItem_Click", Lines);
            // shop1 has two campaigns, and both download, each with its own success line.
            Assert.Equal(new[] { "連結遠端伺服器", "準備下載", "第1筆下載成功", "第2筆下載成功", "連線完成，請關閉視窗" }, lines);
            Assert.Equal(new[] { "W100", "W200" }, Db.Column("select in_web_cid from Campaign where in_web = 1 order by in_cid"));
            Assert.Equal("summer", File.ReadAllText(Db.Column("select tx_mediaPath from Campaign where in_web_cid = 'W200'")[0]));
            Assert.Equal("repeat", Db.Column("select tx_method from Campaign where in_web_cid = 'W200'")[0]);
            Assert.Equal(2, Ui.Run(() => Get<ListView>("WebCampaignlistView").Items.Count));
        }

        [Fact]
        public void DownloadReportsEachItem()
        {
            // Of shop2's four items, the missing file and the empty title each fail with their own
            // line, so only S1 and S3 are stored.
            Assert.Equal(new[] { "連結遠端伺服器", "準備下載", "第1筆下載成功", "發生錯誤，下載失敗", "第3筆下載成功", "資料不全，下載失敗", "連線完成，請關閉視窗" }, Download("shop2"));
            Assert.Equal(new[] { "S1", "S3" }, Db.Column("select in_web_cid from Campaign order by in_cid"));
        }

        [Fact]
        public void DownloadShowsTheServersAnswers()
        {
            // An unknown account is shown with its name; an account with no campaigns gets only
            // the no-data line.
            Assert.Equal(new[] { "連結遠端伺服器", "準備下載", "查無此帳號：nobody", "連線完成，請關閉視窗" }, Download("nobody"));
            Assert.Equal(new[] { "連結遠端伺服器", "目前無資料可下載", "連線完成，請關閉視窗" }, Download("shop3"));
            Assert.Empty(Db.Column("select in_cid from Campaign"));
        }

        [Fact]
        public void DownloadNeedsTheAdapterAndTheServer()
        {
            // Without an adapter the download stops after the first line.
            Radio.None();
            Assert.Equal(new[] { "請先插上藍芽裝置", "連線完成，請關閉視窗" }, Download("shop1"));
            Radio.Write(ShopRadio);
            // With the site gone, the no-data line carries the connection error after "Error:".
            site.Kill();
            site.WaitForExit();
            string[] lines = Download("shop1");
            Assert.StartsWith("目前無資料可下載 Error:", lines[0]);
        }

        [Fact]
        public void UploadPostsEachWebCampaignsCounts()
        {
            // A web campaign that ended 30 days ago, with 5 successes and 2 failures.
            Db.Exec("insert into Campaign (tx_title, tm_end, in_web, in_web_cid, in_succ, in_fail) values (?, ?, 1, ?, ?, ?)", "Spring sale", DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd"), "W100", 5, 2);
            Open();
            // Opening the program uploads once by itself, and the menu upload posts the same row
            // again, so two identical lines are recorded: account, adapter address, web id,
            // successes and failures.
            Assert.True(Ui.WaitFor(() => Uploads().Length == 1), "the start-up upload");
            Assert.Equal(new[] { "連結遠端伺服器", "第1筆上傳成功：OK", "連線完成，請關閉視窗" }, Dialog("uploadToolStripMenuItem_Click", Lines));
            Assert.Equal(new[] { "shop1\t0010C6A1B2C3\tW100\t5\t2", "shop1\t0010C6A1B2C3\tW100\t5\t2" }, Uploads());
        }

        [Fact]
        public void RegistrationRefusedStoresNothing()
        {
            Open();
            string status = Dialog("authorizeToolStripMenuItem_Click", dialog =>
            {
                // A serial that the site refuses; the handler presses Register itself and returns
                // the status label.
                Private.Get<TextBox>(dialog, "SerialtextBox").Text = "ABCD-1234";
                Private.Call(dialog, "Registerbutton_Click", dialog, EventArgs.Empty);
                return Private.Get<Label>(dialog, "lb_Status").Text;
            });
            Assert.Equal("註冊失敗：序號錯誤，註冊未通過", status);
            // A refused registration creates no registry key, and mode 2 of the service still
            // reports that the machine is unregistered.
            Assert.Null(Registry.LocalMachine.OpenSubKey(BlueToothClassLibrary.SysLib.RegisterKey));
            // Cleared so that only this service run's status rows are read.
            Db.Exec("delete from BluetoothSendStatus");
            ServiceController service = new ServiceController("DorlerexBlueTooth");
            service.Start(new[] { "2", Db.Campaign("Promo", media) });
            service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
            Assert.Contains("您尚未註冊，請先註冊", Db.Column("select tx_status from BluetoothSendStatus"));
        }

        [Fact]
        public void RegistrationShowsAnUnreachableServer()
        {
            // Nothing answers at loopback port 9, so the status shows that the server could not be
            // reached.
            PointAt("http://127.0.0.1:9/");
            Open();
            string status = Dialog("authorizeToolStripMenuItem_Click", dialog =>
            {
                Private.Call(dialog, "Registerbutton_Click", dialog, EventArgs.Empty);
                return Private.Get<Label>(dialog, "lb_Status").Text;
            });
            Assert.StartsWith("無法連線註冊伺服器：", status);
        }

        [Fact]
        public void WebModeSendsTheDownloadedCampaign()
        {
            Open();
            Dialog("downloadToolStripMenuItem_Click", Lines);
            // Web mode sends the newest downloaded campaign, W200, after the dialog has stored
            // both campaigns.
            Ui.Run(() => Get<CheckBox>("WebCampaignCheckBox").Checked = true);
            Click("bt_SendStart_Click");
            Assert.Equal(Db.Column("select in_cid from Campaign where in_web_cid = 'W200'")[0], Get<int>("CampaignID").ToString());
            Assert.Contains("重新啟動藍芽SmsgoBlueTooth服務完成", Status());
            Assert.True(Ui.WaitFor(Idle));
        }
    }
}
