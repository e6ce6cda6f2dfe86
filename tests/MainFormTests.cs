/*
 * Drives the desktop program's main form end to end. The base class seeds a fixed state in its
 * constructor and gets the form either shown directly (Open) or under its own message loop as at
 * program start (Run). Dispose waits for the Bluetooth service to stop and then ends the form the
 * way it was started. The tests seed campaign, result and device rows, call handlers by name, and
 * assert on the form's controls, the stored rows and the saved settings. Every helper reads the
 * form field, so Open or Run must come first. Dialog sets a callback, clicks, then clears it, so
 * its calls never overlap.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using garmeRix;
using Xunit;
using Settings = garmeRix.Properties.Settings;

namespace Tests
{
    /// <summary>Runs MainForm as Program starts it, and calls its handlers as a click calls them.</summary>
    public abstract class ProgramTests : IDisposable
    {
        /// <summary>
        /// Comma-separated radio record written before every test. Its address and name fields are
        /// the values AdapterInfoShowsTheRadio expects in the info dialog.
        /// </summary>
        protected const string ShopRadio = "radio,0010C6A1B2C3,ShopRadio,Microsoft";
        protected MainForm form;
        /// <summary>
        /// Set only by Run. It tells Dispose whether to pass the form to Ui.Stop, as for a form
        /// with its own loop, or to dispose it as a plain form.
        /// </summary>
        private bool running;
        /// <summary>
        /// Media path inside the radio folder. Tests that need the file to exist write it
        /// themselves; the others only store the path.
        /// </summary>
        protected readonly string media = Path.Combine(Radio.Folder, "clip.3gp");

        /// <summary>
        /// Every test starts from the same state: data cleared, one radio written, no messages or
        /// dialog callback left over, and auto-send and start-minimized off. The compaction date is
        /// now, so start-up compacts only when a test backdates it. Save writes these values to the
        /// stored settings rather than only the in-memory copy.
        /// </summary>
        protected ProgramTests()
        {
            Db.Clear();
            Radio.Write(ShopRadio);
            Ui.Messages.Clear();
            Ui.Dialog = null;
            Settings.Default.AutoSend = 0;
            Settings.Default.FormMinimum = 0;
            Settings.Default.DBCompactDate = DateTime.Now;
            Settings.Default.Save();
        }

        public virtual void Dispose()
        {
            // The callback is cleared first so that no leftover callback acts on dialogs raised
            // during teardown.
            Ui.Dialog = null;
            // Waits up to thirty seconds for the service to reach Stopped, so the next test does
            // not begin while a send from this one is still running. If the service does not stop
            // in time, WaitForStatus throws, which fails this test.
            new ServiceController("DorlerexBlueTooth").WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
            // A form from Run goes to Ui.Stop, and a form from Open is disposed inside Ui.Run. If
            // neither helper ran, form is null and nothing is done.
            if (running)
            {
                Ui.Stop(form);
            }
            else if (form != null)
            {
                Ui.Run(() => form.Dispose());
            }
        }

        /// <summary>
        /// Builds and shows the form inside Ui.Run and keeps it in the field every helper reads. It
        /// leaves running false, so Dispose disposes this form instead of stopping it.
        /// </summary>
        protected MainForm Open()
        {
            form = Ui.Run(() =>
            {
                MainForm main = new MainForm();
                main.Show();
                return main;
            });
            return form;
        }

        /// <summary>Runs MainForm as Program.Main does, with Application.Run on a thread of its own; returns after Load.</summary>
        protected void Run()
        {
            // Set by the form's Load handler. Run blocks on it, so a test only reaches the form
            // after Load has finished.
            ManualResetEvent loaded = new ManualResetEvent(false);
            running = true;
            Ui.Start(() =>
            {
                form = new MainForm();
                // The handler is attached before the form is handed back, so a Load raised when
                // the form first shows still sets the event.
                form.Load += (s, e) => loaded.Set();
                return form;
            });
            Ui.Wait(loaded);
        }

        /// <summary>
        /// Reads the form member named by field. The type argument must match it, as in
        /// Get&lt;bool&gt;("ExecSendStatus").
        /// </summary>
        protected T Get<T>(string field)
        {
            return Ui.Run(() => Private.Get<T>(form, field));
        }

        /// <summary>
        /// Passes the form itself as sender with empty arguments, so a handler that inspects its
        /// sender sees the form and not a button.
        /// </summary>
        protected void Click(string handler)
        {
            Ui.Run(() => Private.Call(form, handler, form, EventArgs.Empty));
        }

        protected string[] Status()
        {
            // The status lines as strings, in display order. Tests compare the array whole or
            // search it.
            return Ui.Run(() => Get<ListBox>("StatuslistBox").Items.Cast<object>().Select(i => i.ToString()).ToArray());
        }

        /// <summary>
        /// Both conditions must hold: the start button is enabled again and ExecSendStatus is
        /// false.
        /// </summary>
        protected bool Idle()
        {
            return Get<Button>("bt_SendStart").Enabled && !Get<bool>("ExecSendStatus");
        }

        protected void Select(string list, string text)
        {
            Ui.Run(() =>
            {
                foreach (ListViewItem item in Get<ListView>(list).Items)
                {
                    // Every item is assigned, so only the items whose text matches stay selected
                    // and any earlier selection is cleared. With no match, nothing is left
                    // selected.
                    item.Selected = item.Text == text;
                }
            });
        }

        protected void Mouse(string handler, string list, MouseButtons button)
        {
            // The list is the sender, and the arguments carry a single press of the given button
            // at (5, 5) inside it, which lets the handler branch on left or right.
            Ui.Run(() => Private.Call(form, handler, Get<ListView>(list), new MouseEventArgs(button, 1, 5, 5, 0)));
        }

        /// <summary>A right-click on the list opens its menu; then the menu's item is clicked.</summary>
        protected void RightClick(string handler, string list, string item)
        {
            Mouse(handler, list, MouseButtons.Right);
            // The menu item is clicked only after the mouse-up handler has returned, so it acts on
            // the selection made beforehand.
            Ui.Run(() => Get<ToolStripMenuItem>(item).PerformClick());
        }

        /// <summary>Opens a dialog by its menu handler and reads it with the given function before closing it.</summary>
        protected T Dialog<T>(string handler, Func<Form, T> read) where T : class
        {
            // Stays null when the click opens no dialog other than message boxes, and the caller
            // then gets null.
            T seen = null;
            Ui.Dialog = dialog =>
            {
                // Returning false for any form whose type name starts with MessageBox keeps read
                // from being applied to a message box shown along the way.
                if (dialog.GetType().Name.StartsWith("MessageBox"))
                {
                    return false;
                }
                seen = read(dialog);
                // In Windows Forms, setting DialogResult on a modal form closes it, so the
                // handler's ShowDialog returns OK once the dialog has been read.
                dialog.DialogResult = DialogResult.OK;
                return true;
            };
            Click(handler);
            // Cleared right after the click so the callback cannot catch dialogs opened by later
            // steps. If the handler throws, this line is skipped and Dispose clears the callback
            // instead.
            Ui.Dialog = null;
            return seen;
        }

        protected static string[] Cells(Form dialog, string grid, string column)
        {
            // Returns the named column of every row, in row order, converted with ToString.
            return Private.Get<DataGridView>(dialog, grid).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[column].Value.ToString()).ToArray();
        }

    }

    /// <summary>The desktop program's jobs, through MainForm as Program starts it.</summary>
    public class MainFormTests : ProgramTests
    {
        [Fact]
        public void StartShowsTheNewestLocalCampaignAndTheLists()
        {
            // Two local campaigns and one web campaign. The title is expected from the newest
            // local one, with two items in the local list and one in the web list.
            Db.Campaign("Older", "/media/a.3gp");
            Db.Campaign("Newest", "/media/b.3gp");
            Db.Campaign("Web", "/media/c.3gp", web: 1);
            Db.Exec("insert into IgnoreList (devicemac, devicename) values (?, ?)", "AABBCC000001", "Alice");
            Open();
            Assert.Equal("Newest", Get<TextBox>("TitletextBox").Text);
            Assert.Equal(2, Ui.Run(() => Get<ListView>("CampaignlistView").Items.Count));
            Assert.Equal(1, Ui.Run(() => Get<ListView>("WebCampaignlistView").Items.Count));
            Assert.Equal("AABBCC000001", Ui.Run(() => Get<ListView>("IgnoreListView").Items[0].Text));
            // The top-left pixel of the adapter picture tells the icons apart: blue above red when
            // a radio is present, and red equal to blue (gray) in the next test.
            Color icon = Ui.Run(() => ((Bitmap)Get<PictureBox>("BlueToothpictureBox").Image).GetPixel(0, 0));
            Assert.True(icon.B > icon.R, "blue adapter icon");
        }

        [Fact]
        public void StartWithoutRadioShowsTheGrayIcon()
        {
            // With no radio, start-up is expected to show the gray icon, which the equal red and
            // blue channels check.
            Radio.None();
            Open();
            Color icon = Ui.Run(() => ((Bitmap)Get<PictureBox>("BlueToothpictureBox").Image).GetPixel(0, 0));
            Assert.Equal(icon.R, icon.B);
        }

        [Fact]
        public void StartCountsMovesFinishesPurgesAndCompacts()
        {
            // The open campaign gets three results from a day ago, two OK and one rejection.
            // Start-up should then store in_succ 2 and in_fail 1, move all three into BeamReport
            // and leave BeamResult empty.
            string open = Db.Campaign("Open", media);
            // Ended forty days ago, while the web campaign ended five days ago. Both should be
            // marked finished, but only the old local one loses its report rows.
            string ended = Db.Campaign("Ended long ago", media, endDays: -40);
            string webEnded = Db.Campaign("Web ended lately", media, web: 1, endDays: -5);
            foreach (string status in new[] { "OK, Final", "OK, Final", "Reject" })
            {
                Db.Exec("insert into BeamResult (SentBlueID, StatusCode, in_cid, tm_update) values (?, ?, ?, ?)", "AABBCC000001", status, open, Db.Ago(TimeSpan.FromDays(1)));
            }
            Db.Exec("insert into BeamReport (in_cid, SentBlueID, StatusCode) values (?, ?, ?)", ended, "AABBCC000002", "Reject");
            Db.Exec("insert into BeamReport (in_cid, SentBlueID, StatusCode) values (?, ?, ?)", webEnded, "AABBCC000003", "Reject");
            // Leftover status and device rows are expected to be emptied at start-up.
            Db.Exec("insert into BluetoothSendStatus (tx_status) values (?)", "from an earlier run");
            Db.Exec("insert into BluetoothDeviceListView (deviceaddress) values (?)", "AABBCC000004");
            // A compaction date eight days back makes start-up compact and store a fresh date,
            // which the last assertion expects to fall within the last five minutes.
            Settings.Default.DBCompactDate = DateTime.Now.AddDays(-8);
            Settings.Default.Save();
            Open();
            Assert.Equal(new[] { "2", "1" }, Db.Rows("select in_succ, in_fail from Campaign where in_cid = ?", open).Rows[0].ItemArray.Select(v => v.ToString()));
            Assert.Empty(Db.Column("select SentID from BeamResult"));
            Assert.Equal(3, Db.Column("select id from BeamReport where in_cid = ?", open).Length);
            Assert.Equal(new[] { "0", "1", "1" }, Db.Column("select in_finish from Campaign order by in_cid"));
            Assert.Empty(Db.Column("select id from BeamReport where in_cid = ?", ended));
            Assert.Single(Db.Column("select id from BeamReport where in_cid = ?", webEnded));
            Assert.Empty(Db.Column("select id from BluetoothSendStatus"));
            Assert.Empty(Db.Column("select id from BluetoothDeviceListView"));
            // Reload rereads the stored settings, so the assertion sees the date the form saved
            // and not the in-memory copy.
            Settings.Default.Reload();
            Assert.True(Settings.Default.DBCompactDate > DateTime.Now.AddMinutes(-5));
        }

        [Fact]
        public void MinimizeAndAutoSendAtStart()
        {
            // The media file is written so that the campaign points at a real file when auto-send
            // runs.
            File.WriteAllText(media, "media");
            Db.Campaign("Promo", media);
            Settings.Default.AutoSend = 1;
            Settings.Default.FormMinimum = 1;
            Settings.Default.Save();
            // Run instead of Open, so the start-up options act as at program start, with the form
            // on its own message loop.
            Run();
            // Start-minimized hides the form and shows the tray icon. This is awaited through
            // Ui.WaitFor because it happens after Load returns.
            Assert.True(Ui.WaitFor(() => !form.Visible && Get<NotifyIcon>("notifyIcon2").Visible));
            Assert.True(Ui.WaitFor(Idle));
            // Exactly one status line equals the restart-complete message, so auto-send started
            // the service once.
            Assert.Single(Status(), "重新啟動藍芽SmsgoBlueTooth服務完成");
            Ui.Run(() => Get<ToolStripMenuItem>("icon_displayform").PerformClick());
            // The tray's show item is given two seconds before the form and the tray icon are
            // checked.
            Thread.Sleep(2000);
            Assert.True(Ui.Run(() => form.Visible && !Get<NotifyIcon>("notifyIcon2").Visible));
        }

        [Fact]
        public void NewDefaultAndSaveInsertThenUpdate()
        {
            // The defaults are set in memory and not saved. The default button is expected to fill
            // the form from them.
            Settings.Default.DefaultCampaign = "Default Promo";
            Settings.Default.DefaultMediaPath = media;
            Settings.Default.StoreMethd = "repeat";
            Settings.Default.StoreRepeatMin = 15;
            Open();
            Click("Newbutton_Click");
            Assert.Equal("", Get<TextBox>("TitletextBox").Text);
            Click("DefaultButton_Click");
            Assert.Equal("Default Promo", Get<TextBox>("TitletextBox").Text);
            Assert.True(Get<RadioButton>("RepeatradioButton").Checked);
            // -99 marks a campaign that is not yet saved. The first save inserts a row and
            // replaces it with that row's id, so the second save updates the same row instead of
            // adding one.
            Assert.Equal(-99, Get<int>("CampaignID"));
            Click("Savebutton_Click");
            DataRow row = Db.Rows("select * from Campaign").Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "Default Promo", media, "repeat", "15" }, new[] { row["tx_title"], row["tx_mediaPath"], row["tx_method"], row["in_min"] });
            // The end date is expected seven days from today, and the end time of day is expected
            // to come from StoreEndTime.
            Assert.Equal(DateTime.Today.AddDays(7), row["tm_end"]);
            Assert.Equal(Settings.Default.StoreEndTime.TimeOfDay, ((DateTime)row["th_end"]).TimeOfDay);
            Assert.Equal(Convert.ToInt32(row["in_cid"]), Get<int>("CampaignID"));
            Ui.Run(() => Get<TextBox>("TitletextBox").Text = "Renamed");
            Click("Savebutton_Click");
            Assert.Equal(new[] { "Renamed" }, Db.Column("select tx_title from Campaign"));
            Assert.Contains("Renamed", Ui.Run(() => Get<ListView>("CampaignlistView").Items[0].Text));
        }

        [Fact]
        public void SaveRefusesAnIncompleteCampaign()
        {
            // Each save fails on one more field than the one before: a blank title, then no media,
            // then repeat with no minutes, then once with an end in the past. Four messages in
            // that order are expected and no campaign row.
            Open();
            Click("Newbutton_Click");
            Click("Savebutton_Click");
            Ui.Run(() => Get<TextBox>("TitletextBox").Text = "Promo");
            Click("Savebutton_Click");
            Ui.Run(() =>
            {
                Get<TextBox>("mediatextBox").Text = media;
                Get<RadioButton>("RepeatradioButton").Checked = true;
                Get<TextBox>("RepeatMintextBox").Text = "";
            });
            Click("Savebutton_Click");
            Ui.Run(() =>
            {
                Get<RadioButton>("OnceradioButton").Checked = true;
                Get<DateTimePicker>("EnddateTimePicker").Value = DateTime.Now.AddDays(-1);
            });
            Click("Savebutton_Click");
            Assert.Equal(new[] { "標題不可為空白", "請選擇檔案", "請輸入分鐘數", "結束時間須大於今日" }, Ui.Messages);
            Assert.Empty(Db.Column("select in_cid from Campaign"));
        }

        [Fact]
        public void ChooseTheMediaFile()
        {
            File.WriteAllText(media, "media");
            Open();
            // The callback fills the file dialog's own name box and presses its open button, so
            // the chosen path reaches the form through the dialog.
            Ui.Dialog = dialog =>
            {
                OpenFileDialog files = Private.Get<OpenFileDialog>(form, "openFileDialog1");
                Private.Get<ComboBox>(files, "fileNameComboBox").Text = media;
                Private.Get<Button>(files, "openSaveButton").PerformClick();
                return true;
            };
            Click("Filebutton_Click");
            Assert.Equal(media, Get<TextBox>("mediatextBox").Text);
        }

        [Fact]
        public void CampaignListLoadsAndRemoves()
        {
            // Older gets a result row and a report row, so removing it can be seen to delete its
            // history as well.
            string older = Db.Campaign("Older", media);
            Db.Campaign("Newest", media);
            Db.Exec("insert into BeamResult (SentBlueID, StatusCode, in_cid) values (?, ?, ?)", "AABBCC000001", "Reject", older);
            Db.Exec("insert into BeamReport (in_cid, SentBlueID, StatusCode) values (?, ?, ?)", older, "AABBCC000001", "Reject");
            Open();
            Select("CampaignlistView", "Older");
            // A left mouse-up loads the selected campaign directly; the right-click below goes
            // through the menu's load item.
            Mouse("CampaignlistView_MouseUp", "CampaignlistView", MouseButtons.Left);
            Assert.Equal("Older", Get<TextBox>("TitletextBox").Text);
            Select("CampaignlistView", "Newest");
            RightClick("CampaignlistView_MouseUp", "CampaignlistView", "LoadtoolStripMenuItem2");
            Assert.Equal("Newest", Get<TextBox>("TitletextBox").Text);
            Select("CampaignlistView", "Older");
            RightClick("CampaignlistView_MouseUp", "CampaignlistView", "removetoolStripMenuItem4");
            // One confirmation is expected. After it, the campaign, its results and its reports
            // are gone and the list keeps one item.
            Assert.Equal(new[] { "確定刪除此標題嗎?相關紀錄亦將一併刪除" }, Ui.Messages);
            Assert.Equal(new[] { "Newest" }, Db.Column("select tx_title from Campaign"));
            Assert.Empty(Db.Column("select SentID from BeamResult"));
            Assert.Empty(Db.Column("select id from BeamReport"));
            Assert.Equal(1, Ui.Run(() => Get<ListView>("CampaignlistView").Items.Count));
        }

        [Fact]
        public void RemoveIsRefusedWhileSending()
        {
            Db.Campaign("Promo", media);
            Open();
            // Setting ExecSendStatus to true puts the form in its sending state, so remove must
            // refuse with one message and keep the row.
            Ui.Run(() => Private.Set(form, "ExecSendStatus", true));
            Select("CampaignlistView", "Promo");
            RightClick("CampaignlistView_MouseUp", "CampaignlistView", "removetoolStripMenuItem4");
            Assert.Equal(new[] { "請先停止發送再進行刪除！" }, Ui.Messages);
            Assert.Single(Db.Column("select in_cid from Campaign"));
        }

        [Fact]
        public void StoreSettingsFillTheCampaignForm()
        {
            Open();
            // The callback fills the store dialog and calls its OK handler itself. The main form
            // should then copy the choices into the campaign fields and save repeatday as the
            // method.
            Ui.Dialog = dialog =>
            {
                Private.Get<TextBox>(dialog, "DefaultCampaigntextBox").Text = "Store Promo";
                Private.Get<TextBox>(dialog, "DefaultMediaPathtextBox").Text = media;
                Private.Get<RadioButton>(dialog, "RepeatDayradioButton").Checked = true;
                Private.Get<NumericUpDown>(dialog, "StoreRepeatDayUpDown").Value = 5;
                Private.Call(dialog, "Okbutton_Click", dialog, EventArgs.Empty);
                return true;
            };
            Click("storeToolStripMenuItem_Click");
            Assert.Equal("Store Promo", Get<TextBox>("TitletextBox").Text);
            Assert.Equal(media, Get<TextBox>("mediatextBox").Text);
            Assert.True(Get<RadioButton>("RepeatDayradioButton").Checked);
            Assert.Equal("5", Get<TextBox>("RepeatDaytextBox").Text);
            Assert.Equal("repeatday", Settings.Default.StoreMethd);
        }

        [Fact]
        public void SendNamesTheAdapterStartsTheServiceAndReturnsToIdle()
        {
            // Registry entry for a USB device with a class GUID and an empty Device Parameters
            // key. After a send, that key is expected to hold the campaign title as UTF-8 bytes
            // under Local Name.
            const string usb = @"SYSTEM\CurrentControlSet\Enum\USB\VID_0A12&PID_0001";
            using (Microsoft.Win32.RegistryKey device = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(usb + @"\5&1A2B3C"))
            {
                device.SetValue("ClassGUID", "{e0cbf06c-cd8b-4647-bb8a-263b43f0f974}");
                device.CreateSubKey("Device Parameters").Close();
            }
            try
            {
                File.WriteAllText(media, "media");
                string cid = Db.Campaign("Promo", media);
                Open();
                // Rows are inserted after Open and picked up by the info tick, which is called by
                // hand: the device list should show the name and the result list the status.
                Db.Exec("insert into BluetoothDeviceListView (deviceaddress, devicename, classdevice) values (?, ?, ?)", "AABBCC000001", "Alice", "CellPhone.BMP");
                Db.Exec("insert into BeamResult (SentName, SentBlueID, StatusCode, in_cid) values (?, ?, ?, ?)", "Alice", "AABBCC000001", "OK, Final", cid);
                Click("bt_SendStart_Click");
                // The status lines are expected in exactly this order, from naming the adapter to
                // the service restart completing.
                Assert.Equal(new[] { "設定標題名稱", "Can not find Local Name for BT/Create one", "重新啟動藍芽設備", "重新啟動藍芽SmsgoBlueTooth服務", "重新啟動藍芽SmsgoBlueTooth服務完成" }, Status());
                Click("tmrInfo_Tick");
                Assert.Equal("Alice", Ui.Run(() => Get<ListView>("DevicelistView").Items[0].Text));
                Assert.Equal("OK, Final", Ui.Run(() => Get<ListView>("CampaignResultlistView").Items[0].SubItems[2].Text));
                using (Microsoft.Win32.RegistryKey parameters = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(usb + @"\5&1A2B3C\Device Parameters"))
                {
                    Assert.Equal(System.Text.Encoding.UTF8.GetBytes("Promo"), (byte[])parameters.GetValue("Local Name"));
                }
                // The send finishes after the click returns, so the registration message and the
                // return to idle are waited for.
                Assert.True(Ui.WaitFor(() => Status().Contains("您尚未註冊，請先註冊") && Idle()));
            }
            finally
            {
                // The whole USB key is deleted in finally, so the device entry does not outlive
                // the test even when an assertion fails.
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(usb);
            }
        }

        [Fact]
        public void StatusTickOutlivesAnUnreachableDatabase()
        {
            Open();
            string db = Path.Combine(Radio.Folder, "BlueTooth.mdb");
            // The database file is moved aside and a folder with the same name takes its place, so
            // opening the database fails during the tick.
            File.Move(db, db + ".away");
            Directory.CreateDirectory(db);
            try
            {
                // The tick must not throw, and it is still expected to add its timing line last.
                Click("tmrInfo_Tick");
            }
            finally
            {
                // The folder is removed before the file moves back, since the move cannot land on
                // an existing folder.
                Directory.Delete(db);
                File.Move(db + ".away", db);
            }
            Assert.StartsWith("Time Resent:", Status().Last());
        }

        [Fact]
        public void StopStopsTheService()
        {
            File.WriteAllText(media, "media");
            Db.Campaign("Promo", media);
            Open();
            // A manual send is started from the menu and stopped at once. Stop is expected to
            // leave the form idle and the service Stopped without any waiting.
            Click("manualSendToolStripMenuItem_Click");
            Click("stopToolStripMenuItem_Click");
            Assert.True(Idle());
            Assert.Equal(ServiceControllerStatus.Stopped, new ServiceController("DorlerexBlueTooth").Status);
        }

        [Fact]
        public void WebModeLocksEditingAndLoadsTheNewestWebCampaign()
        {
            Db.Campaign("Local", media);
            Db.Campaign("Web one", media, web: 1);
            Db.Campaign("Web two", media, web: 1);
            Open();
            // Turning on web mode should load the newest web campaign, disable title editing and
            // switch to the web tab.
            Ui.Run(() => Get<CheckBox>("WebCampaignCheckBox").Checked = true);
            Assert.Equal("Web two", Get<TextBox>("TitletextBox").Text);
            Assert.False(Get<TextBox>("TitletextBox").Enabled);
            Assert.Equal("WebCampaignPage", Ui.Run(() => Get<TabControl>("AlltabControl").SelectedTab.Name));
        }

        [Fact]
        public void WebStartPicksTheUnfinishedCampaignEndingSoonest()
        {
            File.WriteAllText(media, "media");
            // Three web campaigns end in 10, 3 and 0 days. Starting should pick the 3-day one, so
            // the one ending today is passed over.
            Db.Campaign("Ends later", media, web: 1, endDays: 10);
            string soonest = Db.Campaign("Ends soonest", media, web: 1, endDays: 3);
            Db.Campaign("Ends today", media, web: 1, endDays: 0);
            Open();
            Ui.Run(() => Get<CheckBox>("WebCampaignCheckBox").Checked = true);
            Click("bt_SendStart_Click");
            Assert.Equal("Ends soonest", Get<TextBox>("TitletextBox").Text);
            Assert.Equal(soonest, Get<int>("CampaignID").ToString());
            Assert.Empty(Ui.Messages);
            Assert.Contains("重新啟動藍芽SmsgoBlueTooth服務完成", Status());
            Assert.True(Ui.WaitFor(Idle));
        }

        [Fact]
        public void WebStartWithoutWebCampaignLeavesWebMode()
        {
            // Only a local campaign exists, so starting in web mode should show one message, turn
            // web mode back off and re-enable title editing.
            Db.Campaign("Local", media);
            Open();
            Ui.Run(() => Get<CheckBox>("WebCampaignCheckBox").Checked = true);
            Click("bt_SendStart_Click");
            Assert.Equal(new[] { "無網路代發行銷可發送，請選擇本店行銷" }, Ui.Messages);
            Assert.False(Get<CheckBox>("WebCampaignCheckBox").Checked);
            Assert.True(Get<TextBox>("TitletextBox").Enabled);
        }

        [Fact]
        public void ReportsListTheirCampaignsAndDetails()
        {
            string local = Db.Campaign("Local", media);
            Db.Campaign("Web", media, web: 1);
            Open();
            // The report row is inserted after Open but before the dialog opens, so the report
            // reads it when the dialog loads.
            Db.Exec("insert into BeamReport (in_cid, SentName, SentBlueID, StatusCode) values (?, ?, ?, ?)", local, "Alice", "AABBCC000001", "OK, Final");
            string[][] report = Dialog("reportToolStripMenuItem_Click", dialog =>
            {
                DataGridView list = Private.Get<DataGridView>(dialog, "dataGridView_SendList");
                // Clicking the show_details cell of the first row is expected to fill the detail
                // grid with that campaign's sends.
                Private.Call(dialog, "dataGridView_SendList_CellContentClick", list, new DataGridViewCellEventArgs(list.Columns["show_details"].Index, 0));
                return new[] { Cells(dialog, "dataGridView_SendList", "tx_title"), Cells(dialog, "dataGridView_SendDetail", "SentBlueID") };
            });
            Assert.Equal(new[] { "Local" }, report[0]);
            Assert.Equal(new[] { "AABBCC000001" }, report[1]);
            // The web report is expected to list only the web campaign.
            string[] web = Dialog("WebReportToolStripMenuItem_Click", dialog => Cells(dialog, "dataGridView_SendList", "tx_title"));
            Assert.Equal(new[] { "Web" }, web);
        }

        [Fact]
        public void IgnoreListAddsAListedPhoneAndRemovesIt()
        {
            Open();
            // AddDeviceItem puts the phone in the device list directly, so the ignore-list menu
            // has an item to act on.
            Ui.Run(() => Private.Call(form, "AddDeviceItem", "AABBCC000001", "Alice", "CellPhone.BMP"));
            Select("DevicelistView", "Alice");
            RightClick("DevicelistView_MouseUp", "DevicelistView", "insertIntoIgnoreListToolStripMenuItem");
            Assert.Equal(new[] { "Alice" }, Db.Column("select devicename from IgnoreList where devicemac = ?", "AABBCC000001"));
            Assert.Equal("AABBCC000001", Ui.Run(() => Get<ListView>("IgnoreListView").Items[0].Text));
            Ui.Run(() => Get<TabControl>("AlltabControl").SelectedTab = Get<TabPage>("IgnoretabPage"));
            // Removal acts on the selected ignore-list item. Afterwards both the table and the
            // list should be empty.
            Select("IgnoreListView", "AABBCC000001");
            Click("RemoveIgnoreToolStripMenuItem_Click");
            Assert.Empty(Db.Column("select devicemac from IgnoreList"));
            Assert.Equal(0, Ui.Run(() => Get<ListView>("IgnoreListView").Items.Count));
        }

        [Fact]
        public void AdapterInfoShowsTheRadio()
        {
            Open();
            // The info dialog's lines are expected to include the name and address from ShopRadio.
            string[] info = Dialog("helpToolStripMenuItem2_Click", dialog => Private.Get<ListBox>(dialog, "binfolistBox").Items.Cast<object>().Select(i => i.ToString()).ToArray());
            Assert.Contains("Name: ShopRadio", info);
            Assert.Contains("Radio, address: 0010C6A1B2C3", info);
        }

        [Fact]
        public void OptionsAreSavedAcrossStarts()
        {
            Open();
            // Each menu click toggles its option and saves it. After one click both read 1 on
            // reload; a second click brings AutoSend back to 0.
            Click("autoToolStripMenuItem_Click");
            Click("minimum_ToolStripMenuItem_Click");
            Settings.Default.Reload();
            Assert.Equal(new[] { 1, 1 }, new[] { Settings.Default.AutoSend, Settings.Default.FormMinimum });
            Click("autoToolStripMenuItem_Click");
            Settings.Default.Reload();
            Assert.Equal(0, Settings.Default.AutoSend);
        }

        [Fact]
        public void TrayHidesShowsAndExits()
        {
            Open();
            // Hiding swaps the form for the tray icon. A left click on the tray icon shows the
            // form again, and the close item disposes it.
            Ui.Run(() => Private.Call(form, "HideMainForm"));
            Assert.False(Ui.Run(() => form.Visible));
            Assert.True(Ui.Run(() => Get<NotifyIcon>("notifyIcon2").Visible));
            Ui.Run(() => Private.Call(form, "notifyIcon2_MouseClick", form, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
            Assert.True(Ui.Run(() => form.Visible));
            Click("icon_closeform_Click");
            Assert.True(Ui.Run(() => form.IsDisposed));
        }

        [Fact]
        public void AboutShowsTheNameAndVersion()
        {
            Open();
            // The labels tall enough for a line of their text: Mono draws nothing in a lower one.
            string[] about = Dialog("aboutToolStripMenuItem2_Click", dialog => dialog.Controls.OfType<Label>()
                .Where(l => l.Height >= TextRenderer.MeasureText(l.Text, l.Font).Height).Select(l => l.Text).ToArray());
            // Only labels that pass the height filter count, so a name or version shown in a label
            // too short for its text fails here.
            Assert.Contains("藍芽行銷系統", about);
            Assert.Contains("版本 1.0.0.0", about);
        }

        [Fact]
        public void HelpLinksOpenTheRegisteredBrowser()
        {
            // A shell script named browser.exe is registered as the http open command. It writes
            // the arguments it gets to opened.txt.
            string folder = Path.Combine(Path.GetTempPath(), "garmerix-browser");
            string opened = Path.Combine(folder, "opened.txt");
            Directory.CreateDirectory(folder);
            // Deleting any earlier output first means the wait below only sees this run's file.
            File.Delete(opened);
            File.WriteAllText(Path.Combine(folder, "browser.exe"), "#!/bin/sh\necho \"$@\" > " + opened + "\n");
            // The script is marked executable so that the registered command can run it.
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(folder, "browser.exe")).WaitForExit();
            using (Microsoft.Win32.RegistryKey command = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(@"HTTP\shell\open\command"))
            {
                command.SetValue("", "\"" + Path.Combine(folder, "browser.exe") + "\" \"%1\"");
            }
            Open();
            Click("contentToolStripMenuItem_Click");
            // Waits at most fifty tries of 100 ms, about five seconds, because the script writes
            // its file from a separate process.
            for (int i = 0; i < 50 && !File.Exists(opened); i++)
            {
                Thread.Sleep(100);
            }
            // The single argument is expected to be the content page link, with the program
            // version as its query.
            Assert.Equal("http://www.vendor.example/bluetooth/content.aspx?version=1.0.0.0", File.ReadAllText(opened).Trim());
        }
    }
}
