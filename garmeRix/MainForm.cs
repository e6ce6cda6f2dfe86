/*
 * Runs the main window of a Bluetooth campaign sender: it edits campaign rows in an OleDb
 * database, starts and stops a Windows service that does the sending, and shows what that service
 * writes back. A campaign is loaded into the editor controls by LoadCampaign, which also sets
 * CampaignID. InsertNewCampaign then inserts or updates the row for that id, where -99 marks an
 * editor that has not been saved. StartToSendCampaign validates the editor, writes the title as
 * the adapter's local name in the registry, restarts the adapter and restarts the service with the
 * campaign id as an argument. tmrInfo_Tick then polls the status, device and result tables every
 * few seconds, using the string watermarks BluetoothSendStatusID and BluetoothBeamResultID, and
 * calls CheckServiceStatus to return to idle if the service stops. Most database writes take the
 * static dbLocking lock, and startup housekeeping in InitSettingExec must run before any campaign
 * is read.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using BlueToothClassLibrary;

using System.IO.Ports;
using System.IO;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Threading;
using System.Security.AccessControl;

namespace garmeRix
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// True while a send is running. Only StartToSendCampaign sets it to true, and only after
        /// restartBlueToothForWinService succeeds; StopToSendCampaign clears it. tmrInfo_Tick,
        /// CheckServiceStatus and the campaign remove handler read it to decide what they may do.
        /// </summary>
        private bool ExecSendStatus;
        private object thisLock = new object();
        /// <summary>
        /// Holds the title chosen when the last send started: the title box text, or the saved
        /// DefaultCampaign setting when the box is empty.
        /// </summary>
        private string mycampaignTitle = "";
        /// <summary>
        /// Watermark for BluetoothSendStatus. It is kept as a string because it is spliced straight
        /// into the query text. It starts at "0", so the first tick fetches every row with an id
        /// above zero, and each later tick asks only for newer rows.
        /// </summary>
        private string BluetoothSendStatusID = "0";
        /// <summary>
        /// Watermark for BeamResult rows, which are compared by SentID. For example, once rows up
        /// to SentID 12 have been shown, the next tick queries SentID &gt; 12 and so adds only
        /// newer results to CampaignResultlistView.
        /// </summary>
        private string BluetoothBeamResultID = "0";
        /// <summary>
        /// Adapter address that MainForm_Load reads from SysLib. It is used only to pick the blue
        /// or gray Bluetooth icon.
        /// </summary>
        private string BlueToothMacID = "";

        /// <summary>
        /// Only builds the controls. All database, registry and service work waits for
        /// MainForm_Load.
        /// </summary>
        public MainForm()
        {
            
            InitializeComponent();
        }

        /// <summary>
        /// Startup sequence. The logo is shown first, then housekeeping runs, then the icon is set,
        /// the newest local campaign is loaded into the editor, and the three lists are filled.
        /// After that the tray and auto-send options are applied, and polling starts last.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Mono raises Load again each time ShowInTaskbar re-creates the window: start up once.
            this.Load -= MainForm_Load;
            // The logo dialog is modal, so startup work begins only after it closes.
            LogoForm LF = new LogoForm();
            LF.ShowDialog();

            // Must run before any campaign is read. It marks expired campaigns finished, so
            // LoadLatestCampaign and showCampaign skip them.
            InitSettingExec();
            BlueToothMacID = SysLib.getBlueToothMacID();
            // An all-zero address from SysLib is treated as no adapter present.
            if (BlueToothMacID != "000000000000" )
            { BlueToothpictureBox.Image = garmeRix.Properties.Resources.bluetooth_blue; }
            else
            { BlueToothpictureBox.Image = garmeRix.Properties.Resources.bluetooth_gray; }

            // Fills the editor with the unfinished local campaign that has the highest id and sets
            // CampaignID. When there is none, the editor gets defaults and CampaignID becomes -99.
            LoadLatestCampaign();

            // Argument 0 fills the local campaign list and 1 fills the web list. Each call opens
            // its own connection.
            showCampaign(0);
            showCampaign(1);
            // Reads the IgnoreList table into IgnoreListView. Errors go to the status list.
            ShowIgnoreList();

            //hide stop btn
            stopToolStripMenuItem.Enabled = false;

            // The form is hidden to the tray before auto-send starts, when that is configured.
            if (garmeRix.Properties.Settings.Default.FormMinimum == 1)
            {
                
                // The menu check mirrors the saved setting, so toggling it later writes the
                // opposite value.
                minimum_ToolStripMenuItem.Checked = true;
                // Hidden once the form has been shown: a form hidden during its own Load is shown anyway.
                BeginInvoke(new MethodInvoker(HideMainForm));

            }

            // With auto-send on, sending starts immediately for whatever campaign the editor now
            // holds. StartToSendCampaign validates first, so an empty or expired editor shows a
            // prompt instead of starting the service.
            if (garmeRix.Properties.Settings.Default.AutoSend== 1)
            {

                autoToolStripMenuItem.Checked = true;
                StartToSendCampaign();

            }

            // The database is polled every 3 s for status, devices and results.
            tmrInfo.Interval=3000;
            // The timer is enabled last, so its first tick sees the ExecSendStatus that the
            // auto-send above left behind.
            tmrInfo.Enabled = true;
        }

        /// <summary>
        /// The path is taken only when the dialog returns OK and the chosen file exists. A
        /// cancelled dialog leaves the previous path in place.
        /// </summary>
        private void Filebutton_Click(object sender, EventArgs e)
        {
            DialogResult DR = openFileDialog1.ShowDialog();

            if (DR == DialogResult.OK && File.Exists(openFileDialog1.FileName))
            {
                mediatextBox.Text = openFileDialog1.FileName;
                // Choosing a media file makes the manual send item available again.
                manualSendToolStripMenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// Resets the editor to blank defaults, marks it unsaved with -99, and refreshes the local
        /// list.
        /// </summary>
        private void Newbutton_Click(object sender, EventArgs e)
        {
            newCampaign();
            
        }

        /// <summary>
        /// Saves the editor as a new row or an update, depending on CampaignID. The local list is
        /// refreshed afterwards even when validation stopped the save.
        /// </summary>
        private void Savebutton_Click(object sender, EventArgs e)
        {
            InsertNewCampaign();
            showCampaign(0);
            
        }
        /// <summary>
        /// Fills the editor from the saved store settings. The start date is today and the end date
        /// is a week later; pressed on day D, the end date becomes D+7. Resetting CampaignID to -99
        /// makes the next save insert a new row instead of overwriting the campaign that was
        /// loaded.
        /// </summary>
        private void DefaultButton_Click(object sender, EventArgs e)
        {
            TitletextBox.Text = garmeRix.Properties.Settings.Default.DefaultCampaign;
            StartdateTimePicker.Value = System.DateTime.Now.Date;
            StartTimePicker.Value = garmeRix.Properties.Settings.Default.StoreStartTime;
            EnddateTimePicker.Value = System.DateTime.Now.AddDays(7).Date;
            EndTimePicker.Value = garmeRix.Properties.Settings.Default.StoreEndTime;
            RepeatDaytextBox.Text = garmeRix.Properties.Settings.Default.StoreRepeatDay.ToString();
            // The saved method is trimmed and compared case-insensitively. Any value other than
            // once, repeat or repeatday leaves the radio buttons as they were.
            if (garmeRix.Properties.Settings.Default.StoreMethd.ToLower().Trim() == "once")
            {
                OnceradioButton.Checked = true;
            }
            if (garmeRix.Properties.Settings.Default.StoreMethd.ToLower().Trim() == "repeat")
            {
                RepeatradioButton.Checked = true;
                RepeatMintextBox.Text = garmeRix.Properties.Settings.Default.StoreRepeatMin.ToString();
            }
            if (garmeRix.Properties.Settings.Default.StoreMethd.ToLower().Trim() == "repeatday")
            {
                RepeatDayradioButton.Checked = true;
                RepeatDaytextBox.Text = garmeRix.Properties.Settings.Default.StoreRepeatDay.ToString();
            }
            mediatextBox.Text = garmeRix.Properties.Settings.Default.DefaultMediaPath;
            CampaignID=-99;
        }
        /// <summary>
        /// On right click, a prompt appears when no device is selected. The menu is still shown,
        /// and its Opening handler then hides it for an empty selection.
        /// </summary>
        private void DevicelistView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (DevicelistView.SelectedItems.Count == 0)
                {
                    MessageBox.Show("請選取藍芽設備！");
                }
                contextMenuStrip1.Show(sender as Control, e.X, e.Y);
            }
        }

        /// <summary>
        /// Same path as the manual send menu item and the auto-send at startup.
        /// </summary>
        private void bt_SendStart_Click(object sender, EventArgs e)
        {
            StartToSendCampaign();
        }
        /// <summary>
        /// Same path as the stop menu item and the automatic stop in CheckServiceStatus.
        /// </summary>
        private void bt_SendStop_Click(object sender, EventArgs e)
        {
            StopToSendCampaign();
        }

        /// <summary>
        /// Goes through CloseMainForm, so both tray icons are disposed before AppExit closes the
        /// form.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CloseMainForm();
        }

        /// <summary>
        /// Flips the check and stores FormMinimum as 0 or 1, saving right away. The value takes
        /// effect at the next start, in MainForm_Load.
        /// </summary>
        private void minimum_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (minimum_ToolStripMenuItem.Checked)
            {
                minimum_ToolStripMenuItem.Checked = false;
                garmeRix.Properties.Settings.Default.FormMinimum = 0;
            }
            else
            {
                minimum_ToolStripMenuItem.Checked = true;
                garmeRix.Properties.Settings.Default.FormMinimum = 1;
            }

            garmeRix.Properties.Settings.Default.Save();
        }
        /// <summary>
        /// Opens the store settings dialog. On OK the editor is refilled from the saved settings,
        /// in the same way as DefaultButton_Click, except that the dates come from the stored start
        /// and end dates.
        /// </summary>
        private void storeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StoreInfo StoreInfo = new StoreInfo();
            StoreInfo.StartPosition = FormStartPosition.CenterParent;
            DialogResult DR= StoreInfo.ShowDialog();
            if (DR == DialogResult.OK)
            {
                
                // This id from the dialog is replaced further down by the DefaultCampaignID
                // setting, and that later value is the one that stays.
                CampaignID = StoreInfo.CampaignID;
                TitletextBox.Text = garmeRix.Properties.Settings.Default.DefaultCampaign;
                StartdateTimePicker.Value = garmeRix.Properties.Settings.Default.StoreStartDate.Date;
                StartTimePicker.Value = garmeRix.Properties.Settings.Default.StoreStartTime;
                EnddateTimePicker.Value = garmeRix.Properties.Settings.Default.StoreEnddate.Date;
                EndTimePicker.Value = garmeRix.Properties.Settings.Default.StoreEndTime;

                RepeatDaytextBox.Text = garmeRix.Properties.Settings.Default.StoreRepeatDay.ToString();
                if (garmeRix.Properties.Settings.Default.StoreMethd.ToLower().Trim() == "once")
                {
                    OnceradioButton.Checked = true;
                }
                if (garmeRix.Properties.Settings.Default.StoreMethd.ToLower().Trim() == "repeat")
                {
                    RepeatradioButton.Checked = true;
                    RepeatMintextBox.Text = garmeRix.Properties.Settings.Default.StoreRepeatMin.ToString();
                }
                if (garmeRix.Properties.Settings.Default.StoreMethd.ToLower().Trim() == "repeatday")
                {
                    RepeatDayradioButton.Checked = true;
                    RepeatDaytextBox.Text = garmeRix.Properties.Settings.Default.StoreRepeatDay.ToString();
                }
                mediatextBox.Text = garmeRix.Properties.Settings.Default.DefaultMediaPath;

                // A later save updates the row with this id if one exists; otherwise it inserts a
                // new row.
                CampaignID = garmeRix.Properties.Settings.Default.DefaultCampaignID;
                showCampaign(0);
            }
            
        }
        /// <summary>
        /// Shows the local report dialog modally, centered on this form.
        /// </summary>
        private void reportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LocalReport LR = new LocalReport();
            LR.StartPosition = FormStartPosition.CenterParent;
            LR.ShowDialog();
        }


        /// <summary>
        /// After the download dialog closes, the web list is reloaded so downloaded campaigns
        /// appear.
        /// </summary>
        private void downloadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            
            WebCampaignDownload WCD = new WebCampaignDownload();
            WCD.StartPosition = FormStartPosition.CenterParent;
            WCD.ShowDialog();
            showCampaign(1);
        }
        /// <summary>
        /// Shows the web report dialog modally. Nothing on this form changes afterwards.
        /// </summary>
        private void WebReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WebReport WR = new WebReport();
            WR.StartPosition = FormStartPosition.CenterParent;
            WR.ShowDialog();
        }

        /// <summary>
        /// Shows the upload dialog modally. The same upload also runs in the background at startup
        /// through autoUploadWebData.
        /// </summary>
        private void uploadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WebUpload WU = new WebUpload();
            WU.StartPosition = FormStartPosition.CenterParent;
            WU.ShowDialog();
        }
        /// <summary>
        /// Flips the check and stores AutoSend as 0 or 1. It is read at startup by InitSettingExec
        /// and MainForm_Load.
        /// </summary>
        private void autoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (autoToolStripMenuItem.Checked)
            {
                autoToolStripMenuItem.Checked = false;
                garmeRix.Properties.Settings.Default.AutoSend = 0;
            }
            else
            {
                autoToolStripMenuItem.Checked = true;
                garmeRix.Properties.Settings.Default.AutoSend = 1;
            }

            garmeRix.Properties.Settings.Default.Save();
        }
        /// <summary>
        /// Same start path as the start button.
        /// </summary>
        private void manualSendToolStripMenuItem_Click(object sender, EventArgs e)
        {

            StartToSendCampaign();

        }
        private void stopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StopToSendCampaign();
        }

        /// <summary>
        /// The wait cursor stays while the Bluetooth info dialog is built and shown, and it is
        /// restored once the dialog closes.
        /// </summary>
        private void helpToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            blueToothInfoForm BT = new blueToothInfoForm();
            BT.StartPosition = FormStartPosition.CenterParent;
            BT.ShowDialog();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Runs the browser executable found by getDefaultBrowser with the purchase page as its
        /// argument. If the registry lookup throws, the exception leaves this handler and no
        /// process starts.
        /// </summary>
        private void purchaseToolStripMenuItem1_Click(object sender, EventArgs e)
        {

            Process p = new Process();
            p.StartInfo.FileName = getDefaultBrowser();
            p.StartInfo.Arguments = "http://www.vendor.example/software/smsblue.asp";
            p.Start();
            

        }

        /// <summary>
        /// Shows the registration dialog modally under a wait cursor.
        /// </summary>
        private void authorizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            Register RG = new Register();
            RG.StartPosition = FormStartPosition.CenterParent;
            RG.ShowDialog();
            this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// The running assembly's four-part version is appended as a query value, so the page can
        /// compare it.
        /// </summary>
        private void checkUpdatetoolStripMenuItem5_Click(object sender, EventArgs e)
        {
            Process p = new Process();
            p.StartInfo.FileName = getDefaultBrowser();
            p.StartInfo.Arguments = "http://www.vendor.example/bluetooth/checkupdate.aspx?version=" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            p.Start();
        }

        /// <summary>
        /// Shows the about dialog modally, centered on this form.
        /// </summary>
        private void aboutToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            About A = new About();
            A.StartPosition = FormStartPosition.CenterParent;
            A.ShowDialog();
        }
        /// <summary>
        /// Loads the selected local campaign into the editor. Without a selection it does nothing.
        /// </summary>
        private void LoadtoolStripMenuItem2_Click(object sender, EventArgs e)
        {
            if (CampaignlistView.SelectedItems.Count == 0)
            {
                return;
            }
            
            ListViewItem lvitem = CampaignlistView.SelectedItems[0];

            ListViewItem.ListViewSubItemCollection subitem = lvitem.SubItems;
            ListViewItem.ListViewSubItem cidSubItem = subitem[5]; //get campaign id


            // Sub-item 5 is the "cid" column filled by showCampaign, and it must fit Int16.
            int selectedCampaignID = Convert.ToInt16(cidSubItem.Text);
            // LoadCampaign changes the editor and CampaignID only if a row with this id exists.
            LoadCampaign(selectedCampaignID);

        }

        /// <summary>
        /// Three checks come before deletion: a row must be selected, no send may be running, and
        /// the user must confirm.
        /// </summary>
        private void removetoolStripMenuItem4_Click(object sender, EventArgs e)
        {

            if (CampaignlistView.SelectedItems.Count == 0)
            {
                return;
            }

            // A campaign cannot be deleted during a send, because the service may still be writing
            // results for it.
            if (ExecSendStatus == true)
            {
                MessageBox.Show("請先停止發送再進行刪除！");
                return;
            }

            // Only a Yes answer deletes. Any other answer leaves the campaign and its records
            // alone.
            DialogResult result = MessageBox.Show("確定刪除此標題嗎?相關紀錄亦將一併刪除", "刪除標題", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                // This overload reads the id from sub-item 5, deletes the campaign rows, and
                // refreshes the local list.
                DeleteCampaign(CampaignlistView.SelectedItems[0]);
            }
        }

        /// <summary>
        /// Adds the selected device to the ignore list. The item's Name holds the device address,
        /// because AddDeviceItem uses the address as the key, and its Text holds the device name.
        /// </summary>
        private void insertIntoIgnoreListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DevicelistView.SelectedItems.Count == 0)
            {
                return;
            }
            InsertIgnoreList(DevicelistView.SelectedItems[0].Name, DevicelistView.SelectedItems[0].Text);

        }
        /// <summary>
        /// Runs just before the device context menu appears.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            if (DevicelistView.SelectedItems.Count == 0)
            {
                // The menu is hidden when no device is selected, so ignore-list insert gets a row
                // to act on.
                contextMenuStrip1.Hide();
                return;
            }
        }
        /// <summary>
        /// Runs before the campaign context menu appears. It hides the menu when no campaign is
        /// selected, so Load and Remove always act on a row.
        /// </summary>
        private void contextMenuStrip2_Opening(object sender, CancelEventArgs e)
        {
            if (CampaignlistView.SelectedItems.Count == 0)
            {
                contextMenuStrip2.Hide();
                return;
            }
        }
        /// <summary>
        /// Each ignore row's Text is the MAC address, because ShowIgnoreList puts devicemac in the
        /// first column. Every deletion reloads the list.
        /// </summary>
        private void RemoveIgnoreToolStripMenuItem_Click(object sender, EventArgs e)
        {

            ListView.SelectedListViewItemCollection ilc = IgnoreListView.SelectedItems;
            foreach (ListViewItem ilvi in ilc)
            {
                DeleteIgnoreList(ilvi.Text);
            }
        }

        private void IgnoreListView_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// The list's own context menu, contextMenuStrip4, opens by itself on right click. This
        /// handler only sets whether its Remove item is enabled.
        /// </summary>
        private void IgnoreListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Removing is only possible when an ignore-list row is selected.
                if (IgnoreListView.SelectedItems.Count == 0)
                {
                    RemoveIgnoreToolStripMenuItem.Enabled = false;
                }
                else
                {
                    RemoveIgnoreToolStripMenuItem.Enabled = true;
                }
            }
        }

        /// <summary>
        /// A right click opens the load/remove menu, unless web mode is on. A left click loads the
        /// selected campaign into the editor straight away.
        /// </summary>
        private void CampaignlistView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {

                // Local campaigns cannot be loaded or removed while web mode is on.
                if (WebCampaignCheckBox.Checked)
                {
                    MessageBox.Show("請先取消\"啟動網路代發行銷\"");
                    return;
                }
                // The menu is already open when the Enabled states below are set, so they apply to
                // the visible menu.
                contextMenuStrip2.Show(sender as Control, e.X, e.Y);

                if (CampaignlistView.SelectedItems.Count == 0)
                {
                    LoadtoolStripMenuItem2.Enabled=false;
                    removetoolStripMenuItem4.Enabled = false;
                }
                else
                {
                    LoadtoolStripMenuItem2.Enabled = true;
                    removetoolStripMenuItem4.Enabled = true;
                }
            }
            else if (e.Button == MouseButtons.Left)
            {
                // This local variable hides the CampaignID field. It takes the last selected row's
                // id, or 0 when nothing is selected, which loads nothing.
                int CampaignID=0;
                ListView.SelectedListViewItemCollection ilc = CampaignlistView.SelectedItems;
                foreach (ListViewItem ilvi in ilc)
                {
                    // The sub-item is found by the name "cid" that showCampaign gives it, not by
                    // position.
                    CampaignID = System.Convert.ToInt32(ilvi.SubItems["cid"].Text);
                }
                LoadCampaign(CampaignID);
                
            }

        }
        /// <summary>
        /// Switches between web mode and local mode. Web mode locks the editor and loads the newest
        /// web campaign. Local mode unlocks the editor and loads the newest local campaign. This
        /// also runs when StartToSendCampaign clears the box in code.
        /// </summary>
        private void WebCampaignCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (WebCampaignCheckBox.Checked)
            {
                UnableToModifyCampaign();
                LoadLatestWebCampaign(); 
                
                // The tab is looked up by the control Name set in the designer.
                AlltabControl.SelectedTab = AlltabControl.TabPages["WebCampaignPage"];
            }
            else
            {
                EnableToModifyCampaign();
                LoadLatestCampaign();
                AlltabControl.SelectedTab = AlltabControl.TabPages["CampaigntabPage"];
            }
        }

        private void timer_RunSchedule_Tick(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Runs on the UI thread every 3 s on one connection. It appends status lines newer than
        /// the watermark, rebuilds the device list while sending, and appends new results. After
        /// the connection closes it checks whether the service has stopped by itself.
        /// </summary>
        private void tmrInfo_Tick(object sender, EventArgs e)
        {
            OleDbConnection oledbConn2;
            oledbConn2 = new OleDbConnection();
            oledbConn2.ConnectionString = SysLib.ConnStr();

            OleDbCommand oleDB;
            oleDB = new OleDbCommand();
            oleDB.Connection = oledbConn2;
            //get status
            oleDB.CommandText = "select id, tx_status, tm_add from BluetoothSendStatus where id > " + BluetoothSendStatusID;
            oleDB.CommandType = CommandType.Text;
            try
            {
                oledbConn2.Open();
                OleDbDataReader DBResource = oleDB.ExecuteReader();
                while (DBResource.Read())
                {
                    SetStatusText(DBResource["tx_status"].ToString());
                    // The watermark becomes the id of the last row read, and the next tick starts
                    // after it.
                    BluetoothSendStatusID = DBResource["id"].ToString();
                }
                DBResource.Close();

                // ExecSendStatus is true only after the service restarted without error, so
                // devices are polled only while a send is running.
                if (ExecSendStatus)
                {

                    OleDbCommand oleDB2;
                    oleDB2 = new OleDbCommand();
                    oleDB2.Connection = oledbConn2;
                    //get Device
                    oleDB2.CommandText = "select deviceaddress, devicename, classdevice from BluetoothDeviceListView";
                    oleDB2.CommandType = CommandType.Text;
                    OleDbDataReader DBResource2 = oleDB2.ExecuteReader();
                    // Clear() removes the items and the columns as well. The device list is
                    // rebuilt from the table on every tick while sending.
                    DevicelistView.Clear();
                    while (DBResource2.Read())
                    {
                        // The address becomes the item key, the name its text, and the class
                        // string its image key.
                        AddDeviceItem(DBResource2["deviceaddress"].ToString(), DBResource2["devicename"].ToString(), DBResource2["classdevice"].ToString());
                        // The item just added is always the last one, so its Tag gets the device
                        // address.
                        DevicelistView.Items[DevicelistView.Items.Count - 1].Tag = DBResource2["deviceaddress"].ToString();
                        
                    }
                    DBResource2.Close();

                }
                else
                {
                    // When nothing is being sent, the device list is kept empty.
                    DevicelistView.Clear();
                }
                OleDbCommand oleDB3;
                oleDB3 = new OleDbCommand();
                oleDB3.Connection = oledbConn2;
                //get Beam Result
                oleDB3.CommandText = "select SentID, SentName, SentBlueID, StatusCode, tm_update from BeamResult where SentID > " + BluetoothBeamResultID + " order by SentID asc";
                oleDB3.CommandType = CommandType.Text;
                OleDbDataReader DBResource3 = oleDB3.ExecuteReader();
                while (DBResource3.Read())
                {

                    // Columns follow CampaignResultlistView: device name, device id, status code,
                    // update time.
                    ListViewItem listviewitem = new ListViewItem(DBResource3["SentName"].ToString());
                    listviewitem.SubItems.Add(DBResource3["SentBlueID"].ToString());
                    listviewitem.SubItems.Add(DBResource3["StatusCode"].ToString());
                    listviewitem.SubItems.Add(DBResource3["tm_update"].ToString());
                    CampaignResultlistView.Items.Add(listviewitem);
                    BluetoothBeamResultID = DBResource3["SentID"].ToString();

                }
                DBResource3.Close();
                
            }
            catch (Exception ee)
            {
                // Errors are written to the status list rather than shown in a dialog, so a
                // failing database does not pop up a box every 3 s.
                SetStatusText("Time Resent:" + ee.Message);
            }
            finally
            {
                // Runs on success and on error, so every tick releases its connection.
                oledbConn2.Close();
            }

            // This runs after the connection is closed. If the service stopped on its own during a
            // send, the form goes back to the idle state.
            CheckServiceStatus();
        }

        /// <summary>
        /// Both timers are stopped first, so no tick touches controls while the form closes. The
        /// settings are then saved and Close raises FormClosing.
        /// </summary>
        private void AppExit()
        {

            try
            {
                timer_RunSchedule.Enabled = false;
                tmrInfo.Enabled = false;
                garmeRix.Properties.Settings.Default.Save();
                Close();
            }
            catch
            {
                // If a normal close throws, the process is ended outright.
                Environment.Exit(0);
            }

        }

        /// <summary>
        /// Stops the service if it is running, waits for it to stop, then starts it again with the
        /// send arguments. It returns true once Start has been called, without waiting for the
        /// Running state. Any failure is shown in a message box and returns false.
        /// </summary>
        private bool restartBlueToothForWinService()
        {
            bool ok = false;

            try
            {
                System.ServiceProcess.ServiceController bsc = new System.ServiceProcess.ServiceController("DorlerexBlueTooth");
                if (bsc.Status == System.ServiceProcess.ServiceControllerStatus.Running)
                {
                    // Only a Running service is sent Stop. Other states go straight to the wait.
                    bsc.Stop();
                }
                // This waits up to 30 s for the service to stop. If it has not stopped by then, a
                // TimeoutException is thrown and caught below, and the method returns false.
                bsc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(30000));

                
                // The service is started only once it is confirmed stopped, so the new arguments
                // take effect.
                if (bsc.Status == System.ServiceProcess.ServiceControllerStatus.Stopped)
                {

                    // The service is started with a mode argument first. "2" is followed by the
                    // current campaign id, and getBlueToothInfoForWinService uses "1" alone. If
                    // CampaignID is still -99 here, that value is what gets passed.
                    string[] args = { "2", CampaignID.ToString() };

                    // Start returns without waiting for the service to reach Running. Later ticks
                    // and CheckServiceStatus observe the result.
                    bsc.Start(args);
                    ok = true;
                }
            }
            catch (Exception e)
            {
                ok = false;
                MessageBox.Show("Can not ReStart Service:" + e.Message);
            }
            
            return ok;
        }

        /// <summary>
        /// Returns true only when the service reaches Stopped within 30 s. Every exception,
        /// including a timeout, gives false.
        /// </summary>
        private bool StopBlueToothForWinService()
        {
            try
            {
                System.ServiceProcess.ServiceController bsc = new System.ServiceProcess.ServiceController("DorlerexBlueTooth");
                bsc.Stop();
                // Stop() throws if the service is already stopped, and that makes this method
                // return false.
                bsc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(30000));
                
                return true;
            }
            catch
            {
                return false;
            }

            
        }

        /// <summary>
        /// Has no try block, so an exception from Status or Start reaches the caller.
        /// </summary>
        private bool getBlueToothInfoForWinService()
        {
            System.ServiceProcess.ServiceController bsc = new System.ServiceProcess.ServiceController("DorlerexBlueTooth");
            // The service is started only when it is not running, and the result is always true.
            if (bsc.Status != System.ServiceProcess.ServiceControllerStatus.Running)
            {
                string[] args = { "1"};

                bsc.Start(args);
            }

            return true;
        }


        /// <summary>
        /// Writes localName as UTF-8 bytes into the "Local Name" value under each USB device's
        /// Device Parameters key. It returns true if at least one device was written. Any registry
        /// exception stops the whole walk and returns false.
        /// </summary>
        private bool setDeviceName(string localName)
        {
            bool ok = false;

            try
            {
                RegistryKey localmachine = Registry.LocalMachine;
                // OpenSubKey returns null when the key is missing. The next call then throws, and
                // the catch below handles it.
                localmachine = localmachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB");

                // Every USB device instance is walked, and only instances that have a ClassGUID
                // value are considered.
                string[] ids = localmachine.GetSubKeyNames();
                foreach (string id in ids)
                {

                    // Each level is reopened from HKLM with its full path and read-only access.
                    // Only Device Parameters is opened for writing.
                    RegistryKey localmachineEnumUSB = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\" + id);

                    string[] serialnos = localmachineEnumUSB.GetSubKeyNames();

                    foreach (string serialno in serialnos)
                    {
                        // Each serial-number subkey is one device instance. Its ClassGUID decides
                        // whether it is considered at all.
                        RegistryKey tmpRK = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\" + id + @"\" + serialno);
                        object keyValueClassGUID;
                        keyValueClassGUID = tmpRK.GetValue("ClassGUID");
                        if (keyValueClassGUID != null)
                        {

                            RegistryKey DirectoryRK;
                            object keyValueLN;

                            // The key is opened writable, so this needs rights to change HKLM. Any
                            // failure lands in the catch and is shown in the status list.
                            DirectoryRK = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\" + id + @"\" + serialno + @"\Device Parameters", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);

                            // Instances without a Device Parameters key are skipped.
                            if (DirectoryRK != null)
                            {

                                keyValueLN = DirectoryRK.GetValue("Local Name");

                                if (keyValueLN != null)
                                {
                                    UTF8Encoding utf8 = new UTF8Encoding(true);
                                    // GetBytes does not emit the byte-order mark even though the
                                    // encoding was built with one. Passing a byte[] to SetValue
                                    // stores the name as a binary value.
                                    byte[] nameBytes = utf8.GetBytes(localName);
                                    
                                    DirectoryRK.SetValue("Local Name", nameBytes);
                                    // ok becomes true once any matching device gets the name, and
                                    // later devices may overwrite it too.
                                    ok = true;
                                }
                                else
                                {

                                    
                                    // A "Local Name" value is created only for devices whose
                                    // ClassGUID matches this one. Other devices without the value
                                    // are left alone.
                                    if (keyValueClassGUID.ToString().ToUpper() == "{E0CBF06C-CD8B-4647-BB8A-263B43F0F974}")
                                    {
                                        // Logged before the value is created, so the status list
                                        // shows which path was taken.
                                        SetStatusText("Can not find Local Name for BT/Create one");

                                        UTF8Encoding utf8 = new UTF8Encoding(true);
                                        byte[] nameBytes = utf8.GetBytes(localName);
                                        // This creates a subkey named "Local Name" and then sets a
                                        // value with the same name on the parent key.
                                        DirectoryRK.CreateSubKey("Local Name", RegistryKeyPermissionCheck.ReadWriteSubTree);
                                        DirectoryRK.SetValue("Local Name", nameBytes);
                                        ok = true;
                                        
                                    }
                                }
                                DirectoryRK.Close();
                            }
                        }
                        // Each instance key is closed inside the loop, so handles do not pile up
                        // over many devices.
                        tmpRK.Close();
                    }
                    localmachineEnumUSB.Close();
                }
                localmachine.Close();
            }
            catch (Exception ee)
            {
                // The error message goes to the status list, and the method reports failure.
                SetStatusText("Set device Name Error:" + ee.Message);
                ok = false;
            }

            return ok;
        }


        //ignorelist
        private void InsertIgnoreList(string devicemac, string devicename)
        {
            // Inserts one row under the shared lock, with trimmed values. The list is reloaded
            // afterwards even if the insert failed.
            try
            {
                // dbLocking is static, so every MainForm and any other user of this lock share one
                // database lock.
                lock (dbLocking)
                {
                    OleDbConnection oledbConn;
                    oledbConn = new OleDbConnection();
                    oledbConn.ConnectionString = SysLib.ConnStr();
                    oledbConn.Open();

                    OleDbCommand DB;
                    DB = new OleDbCommand();
                    DB.Connection = oledbConn;
                    // The ? placeholders are positional, so the two AddWithValue calls must stay
                    // in column order.
                    DB.CommandText = "INSERT INTO IgnoreList (devicemac, devicename) VALUES (?, ?)";
                    DB.Parameters.AddWithValue("@devicemac", devicemac.Trim());
                    DB.Parameters.AddWithValue("@devicename", devicename.Trim());
                    DB.ExecuteNonQuery();


                    oledbConn.Close();
                }
            }
            catch (Exception e)
            {
                SetStatusText("Insert IgnoreList  error:" + e.Message);
            }

            // Called outside the lock. ShowIgnoreList takes dbLocking itself.
            ShowIgnoreList();

        }
        /// <summary>
        /// Deletes every ignore row whose address equals the trimmed argument, then reloads the
        /// list.
        /// </summary>
        private void DeleteIgnoreList(string devicemac)
        {
            try
            {
                lock (dbLocking)
                {
                    OleDbConnection oledbConn;
                    oledbConn = new OleDbConnection();
                    oledbConn.ConnectionString = SysLib.ConnStr();
                    oledbConn.Open();

                    OleDbCommand DB;
                    DB = new OleDbCommand();
                    DB.Connection = oledbConn;
                    DB.CommandText = "DELETE From IgnoreList   where (IgnoreList.devicemac = ?)";
                    DB.Parameters.AddWithValue("@devicemac", devicemac.Trim());
                    DB.ExecuteNonQuery();


                    oledbConn.Close();
                }
            }
            catch (Exception e)
            {
                SetStatusText("IgnoreList delete error:" + e.Message);
            }

            ShowIgnoreList();

        }

        /// <summary>
        /// Rebuilds IgnoreListView from the table with the MAC in the first column and the name in
        /// the second. The items are cleared only after the query has run, so a failed open leaves
        /// the old list on screen.
        /// </summary>
        private void ShowIgnoreList()
        {
            try
            {
                lock (dbLocking)
                {
                    OleDbConnection oledbConn;
                    oledbConn = new OleDbConnection();
                    oledbConn.ConnectionString = SysLib.ConnStr();
                    oledbConn.Open();

                    OleDbCommand DB;
                    DB = new OleDbCommand();
                    DB.Connection = oledbConn;
                    DB.CommandText = "select devicename, devicemac from ignoreList";

                    OleDbDataReader DBResource = DB.ExecuteReader();


                    IgnoreListView.Items.Clear();

                    while (DBResource.Read())
                    {
                        ListViewItem tmpItem = new ListViewItem(DBResource["devicemac"].ToString());
                        tmpItem.SubItems.Add(DBResource["devicename"].ToString());
                        IgnoreListView.Items.Add(tmpItem);
                    }

                    DBResource.Close();

                    oledbConn.Close();
                }

                

            }
            catch (Exception e)
            {
                SetStatusText("Show IgnoreList  error:" + e.Message);
            }



        }


        /// <summary>
        /// Loads unfinished campaigns with the given in_web flag, newest creation first, into the
        /// matching list. A date that fails to convert ends the loop, and the rows added so far
        /// stay. The named sub-items let handlers find columns by name.
        /// </summary>
        public void showCampaign(int in_web)
        {
            try
            {
                OleDbConnection cnn = new OleDbConnection();
                cnn.ConnectionString = SysLib.ConnStr();
                cnn.Open();


                DataSet DS = new DataSet();

                // The flag is spliced into the SQL. The code uses 0 for local campaigns and 1 for
                // web ones.
                OleDbDataAdapter DA = new OleDbDataAdapter("SELECT * from Campaign where in_web = " + in_web + " and in_finish = 0 order by tm_cdate desc", cnn);

                ListView campaignList;
                if (in_web == 1)
                {
                    campaignList = WebCampaignlistView;
                }
                else
                {
                    campaignList = CampaignlistView;
                }

                // "HUDA" is only the table key inside this DataSet.
                DA.Fill(DS, "HUDA");
                
                campaignList.Items.Clear();
                for (int iRow = 0; iRow < DS.Tables["HUDA"].Rows.Count; iRow++)
                {


                    DataRow row = DS.Tables["HUDA"].Rows[iRow];
                    if (row.RowState != DataRowState.Deleted)
                    {
                        // Create new item
                        ListViewItem item = new ListViewItem(row["tx_title"].ToString());
                        item.SubItems.Add(row["tx_mediaPath"].ToString());
                        // The start and end dates use the culture's short date format "d". The
                        // creation time below uses "u", the sortable yyyy-MM-dd HH:mm:ssZ pattern.
                        item.SubItems.Add(string.Format("{0:d}", Convert.ToDateTime(row["tm_start"].ToString())));
                        
                        item.SubItems.Add(string.Format("{0:d}",Convert.ToDateTime(row["tm_end"].ToString())));
                        item.SubItems.Add(string.Format("{0:u}", Convert.ToDateTime(row["tm_cdate"].ToString())));
                        item.SubItems.Add(row["in_cid"].ToString());

                        // These names must match the ones CampaignlistView_MouseUp looks up, for
                        // example "cid".
                        item.SubItems[0].Name = "CampaignTitle";
                        item.SubItems[1].Name = "MediaPath";
                        item.SubItems[2].Name = "StartDate";
                        item.SubItems[3].Name = "EndDate";
                        item.SubItems[4].Name = "Cdate";
                        item.SubItems[5].Name = "cid";

                        campaignList.Items.Add(item);
                    }
                }
                cnn.Close();
            }
            catch (Exception e)
            {
                SetStatusText("Load Campaign Error:" + e.Message);
            }
            // Runs whichever list was refreshed, even after an error.
            CampaigntabPage.Show();
        }


        //Campaign
        private void InsertNewCampaign()
        {
            // Validation comes first. When it fails, nothing is written and CampaignID keeps its
            // value.
            bool ckCampaignSetting = CheckCampaignSetting();
            if (!ckCampaignSetting)
            {
                return;
            }

            OleDbConnection oledbConn;
            oledbConn = new OleDbConnection();
            try
            {
                lock (dbLocking)
                {
                oledbConn.ConnectionString = SysLib.ConnStr();
                oledbConn.Open();

                // The method is derived from the radio buttons. They share one group box, so only
                // one of them is checked at a time.
                string SqlMethod = "once";
                if (RepeatradioButton.Checked)
                {
                    SqlMethod = "repeat";
                }
                if (RepeatDayradioButton.Checked)
                {
                    SqlMethod = "repeatday";
                }

                OleDbCommand DB;
                DB = new OleDbCommand();
                DB.Connection = oledbConn;

                // The id is read to choose between INSERT and UPDATE. -99 never matches, so an
                // unsaved form always inserts.
                DB.CommandText = "select * from Campaign where in_cid = " + CampaignID;

                // The reader is used only for HasRows and is closed before the same command is
                // reused.
                OleDbDataReader DBResource = DB.ExecuteReader();

                bool ckDB = false;
                if (DBResource.HasRows)
                {
                    ckDB = true;
   
                }

                DBResource.Close();

                if (!ckDB)
                {
                    // OleDb parameters are positional. The AddWithValue calls must stay in the
                    // same order as the columns, and their names are ignored.
                    DB.CommandText = "INSERT INTO Campaign (tx_title" +
                                "," + "tx_mediaPath" +
                                "," + "tx_method" +
                                "," + "tm_start" +
                                "," + "tm_end" +
                                "," + "th_start" +
                                "," + "th_end" +
                                "," + "in_day" +
                                "," + "in_min" +


                                " ) VALUES " +
                                "(?" +

                                ",?" +

                                ",?" +
                                ",?" +
                                ",?" +

                                ",?" +
                                ",?" +

                                ",?" +
                                ",?" +



                                ")";
                    // Dates, times and numbers are passed as control text, so the database
                    // converts them using the current culture.
                    DB.Parameters.AddWithValue("@tx_title", TitletextBox.Text);
                    DB.Parameters.AddWithValue("@tx_mediaPath", mediatextBox.Text);
                    DB.Parameters.AddWithValue("@tx_method", SqlMethod);
                    DB.Parameters.AddWithValue("@tm_start", StartdateTimePicker.Text);
                    DB.Parameters.AddWithValue("@tm_end", EnddateTimePicker.Text);
                    DB.Parameters.AddWithValue("@th_start", StartTimePicker.Text);
                    DB.Parameters.AddWithValue("@th_end", EndTimePicker.Text);
                    DB.Parameters.AddWithValue("@in_day", RepeatDaytextBox.Text);
                    DB.Parameters.AddWithValue("@in_min", RepeatMintextBox.Text);
                    DB.ExecuteNonQuery();
                    // Clears the insert parameters so the MAX query that follows runs without
                    // leftovers.
                    DB.Parameters.Clear();



                    //get max id

                    DB.CommandText = "SELECT MAX(in_cid) From  Campaign";

                    OleDbDataReader DBResource2 = DB.ExecuteReader();
                    // Moves to the single aggregate row before the value is read.
                    DBResource2.Read();


                    if (DBResource2.HasRows)
                    {
                        // Convert.ToInt16 limits campaign ids to 32767. A larger id throws and is
                        // shown in the error box.
                        CampaignID = Convert.ToInt16(DBResource2[0].ToString());
                    }
                    else
                    {
                        // -1 is used when the reader reports no rows.
                        CampaignID = -1;
                    }
                }
                else
                {
                    // Only the editable columns are updated. The row is chosen by the CampaignID
                    // spliced into the WHERE clause.
                    DB.CommandText = "update  Campaign set tx_title=?" + 
                                ",tx_mediaPath=?" +
                                ",tx_method=?" + 
                                ",tm_start=?" + 
                                ",tm_end=?" +

                                ",th_start=?" + 
                                ",th_end=?" + 

                                ", in_day=?" + 
                                ", in_min=?" + 

                                " where in_cid=" + CampaignID;
                    DB.Parameters.AddWithValue("@tx_title", TitletextBox.Text);
                    DB.Parameters.AddWithValue("@tx_mediaPath", mediatextBox.Text);
                    DB.Parameters.AddWithValue("@tx_method", SqlMethod);
                    DB.Parameters.AddWithValue("@tm_start", StartdateTimePicker.Text);
                    DB.Parameters.AddWithValue("@tm_end", EnddateTimePicker.Text);
                    DB.Parameters.AddWithValue("@th_start", StartTimePicker.Text);
                    DB.Parameters.AddWithValue("@th_end", EndTimePicker.Text);
                    DB.Parameters.AddWithValue("@in_day", RepeatDaytextBox.Text);
                    DB.Parameters.AddWithValue("@in_min", RepeatMintextBox.Text);
                    DB.ExecuteNonQuery();
                }

                oledbConn.Close();
                }

            }
            catch (Exception e)
            {

                // Errors are shown in a message box. The finally block then closes the connection
                // again, which does nothing if it is already closed.
                MessageBox.Show("Campaign insert/update  error:" + e.Message);

            }
            finally
            {
                oledbConn.Close();
            }

            
        }

        /// <summary>
        /// Blank defaults plus -99 make the next save insert a new row. The local list is then
        /// refreshed.
        /// </summary>
        private void newCampaign()
        {
            CampaignDefaultSet();
            CampaignID = -99;
            showCampaign(0);
        }
        /// <summary>
        /// Sets the defaults. On day D the start is D at 09:00 and the end is D+30 at 18:00, with
        /// method once, 10 minutes and 30 days. The day box is set twice and keeps "30".
        /// </summary>
        private void CampaignDefaultSet()
        {

            TitletextBox.Text = "";
            StartdateTimePicker.Value = System.DateTime.Now;
            StartTimePicker.Value = System.DateTime.Today.AddHours(9);

            EnddateTimePicker.Value = System.DateTime.Now.AddDays(30);
            EndTimePicker.Value = System.DateTime.Today.AddHours(18);

            RepeatDaytextBox.Text = "";
            OnceradioButton.Checked = true;
            RepeatMintextBox.Text = "10";
            RepeatDaytextBox.Text = "30";
            mediatextBox.Text = "";
        }

        /// <summary>
        /// Picks the unfinished local campaign with the highest id. Any error is ignored and the
        /// editor stays as it was.
        /// </summary>
        private void LoadLatestCampaign()
        {
            try
            {

                lock (dbLocking)
                {
                    OleDbConnection oledbConn2;
                    oledbConn2 = new OleDbConnection();
                    oledbConn2.ConnectionString = SysLib.ConnStr();
                    oledbConn2.Open();

                    OleDbCommand oleDB;
                    oleDB = new OleDbCommand();
                    oleDB.Connection = oledbConn2;
                    // Sorted descending, and only the first row is read.
                    oleDB.CommandText = "select in_cid from Campaign where in_web = 0 and in_finish = 0 order by in_cid desc";
                    oleDB.CommandType = CommandType.Text;
                    OleDbDataReader DBResource = oleDB.ExecuteReader();
                    string iCampaignID;

                    if (DBResource.Read())
                    {
                        iCampaignID = DBResource["in_cid"].ToString();
                        // LoadCampaign takes dbLocking again on the same thread. Monitor locks are
                        // re-entrant, so this does not deadlock.
                        LoadCampaign(int.Parse(iCampaignID));
                    }
                    else
                    {
                        // With no open local campaign, the form resets to defaults and the unsaved
                        // marker.
                        CampaignDefaultSet();
                        CampaignID = -99;
                    }

                    DBResource.Close();

                    oledbConn2.Close();
                }

            }
            catch
            {
            }

        }
        /// <summary>
        /// Same as LoadLatestCampaign, but for web campaigns (in_web = 1).
        /// </summary>
        private void LoadLatestWebCampaign()
        {
            try
            {

                lock (dbLocking)
                {
                    OleDbConnection oledbConn2;
                    oledbConn2 = new OleDbConnection();
                    oledbConn2.ConnectionString = SysLib.ConnStr();
                    oledbConn2.Open();

                    OleDbCommand oleDB;
                    oleDB = new OleDbCommand();
                    oleDB.Connection = oledbConn2;
                    oleDB.CommandText = "select in_cid from Campaign where in_web = 1 and in_finish = 0 order by in_cid desc";
                    oleDB.CommandType = CommandType.Text;
                    OleDbDataReader DBResource = oleDB.ExecuteReader();
                    string iCampaignID;

                    if (DBResource.Read())
                    {
                        iCampaignID = DBResource["in_cid"].ToString();
                        LoadCampaign(int.Parse(iCampaignID));
                    }
                    else
                    {
                        CampaignDefaultSet();
                        CampaignID = -99;
                    }

                    oledbConn2.Close();
                }

            }
            catch
            {
            }

        }

        /// <summary>
        /// Copies one campaign row into the editor. The date pickers get only the date part and the
        /// time pickers the full value. If no row matches, the controls and CampaignID stay as they
        /// were, and errors are shown in a message box.
        /// </summary>
        private void LoadCampaign( int newCampaignid)
        {
            try
            {

                lock (dbLocking)
                {
                    OleDbConnection oledbConn2;
                    oledbConn2 = new OleDbConnection();
                    oledbConn2.ConnectionString = SysLib.ConnStr();
                    oledbConn2.Open();

                    OleDbCommand oleDB;
                    oleDB = new OleDbCommand();
                    oleDB.Connection = oledbConn2;
                    oleDB.CommandText = "select * from Campaign where in_cid=" + newCampaignid.ToString();
                    OleDbDataReader DBResource = oleDB.ExecuteReader();

                    if (DBResource.Read())
                    {

                        TitletextBox.Text = DBResource["tx_title"].ToString();

                        StartdateTimePicker.Value = Convert.ToDateTime(DBResource["tm_start"]).Date;
                        StartTimePicker.Value = Convert.ToDateTime(DBResource["th_start"]);
                        EnddateTimePicker.Value = Convert.ToDateTime(DBResource["tm_end"]).Date;
                        EndTimePicker.Value = Convert.ToDateTime(DBResource["th_end"]);

                        // Both repeat boxes are filled first. The matching method branch below
                        // then fills its own box again.
                        RepeatMintextBox.Text = DBResource["in_min"].ToString();
                        RepeatDaytextBox.Text = DBResource["in_day"].ToString();
                        // The method text is trimmed and compared case-insensitively. An unknown
                        // value leaves the radio buttons unchanged.
                        if (DBResource["tx_method"].ToString().ToLower().Trim() == "once")
                        {
                            OnceradioButton.Checked = true;
                        }
                        if (DBResource["tx_method"].ToString().ToLower().Trim() == "repeat")
                        {
                            RepeatradioButton.Checked = true;
                            RepeatMintextBox.Text = DBResource["in_min"].ToString();
                        }
                        if (DBResource["tx_method"].ToString().ToLower().Trim() == "repeatday")
                        {
                            RepeatDayradioButton.Checked = true;
                            RepeatDaytextBox.Text = DBResource["in_day"].ToString();
                        }
                        mediatextBox.Text = DBResource["tx_mediapath"].ToString();

                        // Set only after every control has been filled, so an exception part-way
                        // through keeps the previous id.
                        CampaignID = newCampaignid;

                    }

                    DBResource.Close();

                    oledbConn2.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Campaign Load error:" + e.Message);
            }
        }

        private void DeleteCampaign(ListViewItem citem)
        {
                ListViewItem.ListViewSubItemCollection subitem = citem.SubItems;
                ListViewItem.ListViewSubItem cidSubItem = subitem[5]; //get campaign id


                // Convert.ToInt16 throws for ids above 32767. Nothing is deleted in that case.
                int selectedCampaignID = Convert.ToInt16(cidSubItem.Text);

                DeleteCampaign(selectedCampaignID);
                showCampaign(0);
        }

        /// <summary>
        /// Runs three deletes on one connection under the shared lock. If one throws, the later
        /// ones are skipped and a message box shows the error.
        /// </summary>
        private void DeleteCampaign(int newCampaignid)
        {
            try
            {
                lock (dbLocking)
                {

                    OleDbConnection oledbConn2;
                    oledbConn2 = new OleDbConnection();
                    oledbConn2.ConnectionString = SysLib.ConnStr();
                    oledbConn2.Open();

                    OleDbCommand oleDB;
                    oleDB = new OleDbCommand();
                    oleDB.Connection = oledbConn2;
                    // Deleting a campaign also removes its results and report rows, so no orphans
                    // keep its id.
                    oleDB.CommandText = "delete from Campaign where in_cid=" + newCampaignid.ToString();
                    oleDB.ExecuteNonQuery();

                    oleDB.CommandText = "delete from BeamResult where in_cid = " + newCampaignid.ToString();
                    oleDB.ExecuteNonQuery();

                    oleDB.CommandText = "delete from BeamReport where in_cid = " + newCampaignid.ToString();
                    oleDB.ExecuteNonQuery();

                    oledbConn2.Close();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Campaign Delete error:" + e.Message);
            }
        }

        /// <summary>
        /// Start sequence. In web mode a campaign is picked first. Then the editor is validated and
        /// locked, an unsaved campaign is saved, and the title is written as the adapter name. The
        /// adapter and the service are restarted and ExecSendStatus is set. The stop item is
        /// enabled last.
        /// </summary>
        private void StartToSendCampaign()
        {
            if (WebCampaignCheckBox.Checked)
            {
                try
                {
                    OleDbConnection oledbConn2;
                    oledbConn2 = new OleDbConnection(SysLib.ConnStr());
                    oledbConn2.Open();

                    OleDbCommand oleDB;
                    oleDB = new OleDbCommand();
                    oleDB.Connection = oledbConn2;
                    // This picks the unfinished web campaign whose end date is still ahead by
                    // whole days, soonest end first. A tie goes to the lowest id.
                    oleDB.CommandText = "select top 1 in_cid from Campaign where in_web = 1 and in_finish = 0 and DateDiff('d',tm_end,now()) < 0 order by tm_end asc, in_cid asc";
                    oleDB.CommandType = CommandType.Text;
                    OleDbDataReader DBResource = oleDB.ExecuteReader();
                    string iCampaignID;

                    
                    if (DBResource.Read())
                    {
                        iCampaignID = DBResource["in_cid"].ToString();
                        // Loads the chosen web campaign into the editor, so the validation below
                        // and the service see it.
                        LoadCampaign(int.Parse(iCampaignID));
                    }
                    else
                    {
                        // When no web campaign is left, web mode is switched off and the send is
                        // abandoned before any validation.
                        MessageBox.Show("無網路代發行銷可發送，請選擇本店行銷");
                        WebCampaignCheckBox.Checked = false;
                        EnableToModifyCampaign();
                        DBResource.Close();
                        oledbConn2.Close();
                        return;
                    }

                    DBResource.Close();
                    oledbConn2.Close();
                }
                catch
                {

                }
            }
            
            // Returns before anything is locked, so a failed validation leaves the form editable.
            bool ckCampaignSetting = CheckCampaignSetting();
            if (!ckCampaignSetting)
            {
                return;
            }

            UnableToModifyCampaign();
            // The web/local switch is locked while sending. StopToSendCampaign unlocks it again.
            WebCampaignCheckBox.Enabled = false;
            // -99 marks a campaign that has not been saved yet. InsertNewCampaign then finds no
            // row with that id and inserts one.
            if (CampaignID == -99)
            {
                // After the insert, CampaignID holds the new row's id, which
                // restartBlueToothForWinService passes to the service.
                InsertNewCampaign();
            }
            // Clears the old messages, so the list shows only this run's steps.
            StatuslistBox.Items.Clear();
           

            manualSendToolStripMenuItem.Enabled = false;

            bt_SendStart.Enabled = false;
            bt_SendStop.Enabled = true;

            //reset bluetooth info
            bool BlueToothChanged = false;

            if (TitletextBox.Text != "")
            {
                SetStatusText("設定標題名稱");
                // The campaign title becomes the adapter's local name, so phones nearby see it.
                // The adapter is restarted right after so the name is picked up.
                Boolean devicenameok = setDeviceName(TitletextBox.Text);

                SetStatusText("重新啟動藍芽設備");
                // The adapter is restarted even when writing the name failed.
                bool restartDevice = RestartBlueTooth.restartBlueTooth();

                // Success of either step counts as a change, which lets the service restart.
                if (devicenameok || restartDevice)
                {
                    BlueToothChanged = true;
                }

                mycampaignTitle = TitletextBox.Text;

            }
            else
            {
                // With an empty title the adapter name is left as it is, and the default campaign
                // text is only remembered.
                mycampaignTitle = garmeRix.Properties.Settings.Default.DefaultCampaign;
            }


            
            if (BlueToothChanged==true)
            {

                //Start winservice
                SetStatusText("重新啟動藍芽SmsgoBlueTooth服務");
                // The service is restarted only after an adapter change. Its success decides
                // whether tmrInfo polls devices.
                bool restartservice = restartBlueToothForWinService();
                
                if (restartservice)
                {
                    ExecSendStatus = true;
                    SetStatusText("重新啟動藍芽SmsgoBlueTooth服務完成");
                }
                else
                {
                    // A failed service restart leaves ExecSendStatus false, so the device list
                    // stays empty.
                    ExecSendStatus = false;
                }
            }
            else {
                // Without an empty title, reaching this branch means neither adapter step
                // succeeded.
                SetStatusText("重新啟動藍芽失敗");
            }
            // Enabled in every path past validation, even when the service did not restart, so the
            // user can always unlock the form.
            stopToolStripMenuItem.Enabled = true;
        }
        /// <summary>
        /// Returns the form to idle. It unlocks the editor in local mode, stops the service, clears
        /// the send flag and the device list, and swaps the buttons back. Exceptions are swallowed.
        /// </summary>
        private void StopToSendCampaign()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // In web mode the campaign fields stay locked after stopping.
                if (!WebCampaignCheckBox.Checked)
                {
                    EnableToModifyCampaign();
                }
                WebCampaignCheckBox.Enabled = true;
                
                // The UI is reset even when stopping the service fails.
                StopBlueToothForWinService();
                ExecSendStatus = false;
                // The icon is set to blue on every stop, whatever the adapter address was.
                BlueToothpictureBox.Image = garmeRix.Properties.Resources.bluetooth_blue;

                manualSendToolStripMenuItem.Enabled = true;

                bt_SendStart.Enabled = true;
                bt_SendStop.Enabled = false;
                stopToolStripMenuItem.Enabled = false;
                DevicelistView.Items.Clear();
                // Items.Clear keeps the columns, and Clear then removes the columns as well.
                DevicelistView.Clear();

                this.Cursor = Cursors.Default;

            }
            catch
            {
            }
        }

        /// <summary>
        /// Disables every editor input and the New, Default and Save buttons. The start and stop
        /// controls are handled by the callers.
        /// </summary>
        private void UnableToModifyCampaign()
        {
            //Unable to modify
            TitletextBox.Enabled = false;
            mediatextBox.Enabled = false;
            Filebutton.Enabled = false;

            StartdateTimePicker.Enabled = false;
            StartTimePicker.Enabled = false;
            EnddateTimePicker.Enabled = false;
            EndTimePicker.Enabled = false;

            OnceradioButton.Enabled = false;
            RepeatradioButton.Enabled = false;
            RepeatMintextBox.Enabled = false;
            RepeatDayradioButton.Enabled = false;
            RepeatDaytextBox.Enabled = false;

            Newbutton.Enabled = false;

            DefaultButton.Enabled = false;
            Savebutton.Enabled = false;
        }
        /// <summary>
        /// The exact mirror of UnableToModifyCampaign. Both must list the same controls.
        /// </summary>
        private void EnableToModifyCampaign()
        {
            TitletextBox.Enabled = true;
            mediatextBox.Enabled = true;
            Filebutton.Enabled = true;

            StartdateTimePicker.Enabled = true;
            StartTimePicker.Enabled = true;
            EnddateTimePicker.Enabled = true;
            EndTimePicker.Enabled = true;

            OnceradioButton.Enabled = true;
            RepeatradioButton.Enabled = true;
            RepeatMintextBox.Enabled = true;
            RepeatDayradioButton.Enabled = true;
            RepeatDaytextBox.Enabled = true;

            Newbutton.Enabled = true;
            DefaultButton.Enabled = true;
            Savebutton.Enabled = true;
        }


        /// <summary>
        /// Checks run in order, and the first failure shows a prompt, focuses the field and returns
        /// false. Only the count for the selected repeat mode is checked. For example, Repeat with
        /// "10" passes, while "1.5" or an empty box fails.
        /// </summary>
        private bool CheckCampaignSetting()
        {
            //Check Data

            if (TitletextBox.Text == "")
            {
                MessageBox.Show("標題不可為空白");
                TitletextBox.Focus();
                return false;
            }

            if (mediatextBox.Text == "")
            {
                MessageBox.Show("請選擇檔案");
                mediatextBox.Focus();
                return false;
            }



            //Check Data
            System.Text.RegularExpressions.Regex wholeNumber = new System.Text.RegularExpressions.Regex(@"^\d+$");


            if (RepeatradioButton.Checked && !wholeNumber.IsMatch(RepeatMintextBox.Text))
            {
                MessageBox.Show("請輸入分鐘數");
                RepeatMintextBox.Focus();
                return false;
            }
            if (RepeatDayradioButton.Checked && !wholeNumber.IsMatch(RepeatDaytextBox.Text))
            {
                MessageBox.Show("請輸入天數");
                RepeatDaytextBox.Focus();
                return false;
            }

            // The end date text and end time text are joined and parsed with the current culture.
            // An end moment in the past is rejected.
            if (System.DateTime.Now.CompareTo(Convert.ToDateTime(EnddateTimePicker.Text + " " + EndTimePicker.Text)) > 0)
            {
                MessageBox.Show("結束時間須大於今日");
                return false;
            }

            return true;
        }


        /// <summary>
        /// Public, so other forms can log here. It touches a ListBox and must run on the UI thread.
        /// </summary>
        public void SetStatusText(string text)
        {
            StatuslistBox.Items.Add(text);
            // Selecting the last entry keeps the newest message in view.
            StatuslistBox.SelectedIndex=StatuslistBox.Items.Count - 1;
        }

        /// <summary>
        /// Items.Add(key, text, imageKey) uses the address as the item's Name. The class string
        /// serves as the image key, and a class that matches no imageList1 key shows no image.
        /// </summary>
        private void AddDeviceItem(string deviceaddress,string devicename,string    classdevice)
        {
            
            try
            {

                DevicelistView.Items.Add(deviceaddress, devicename, classdevice);

                
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
            
        }

        #region | Hide/Minimized |

        /// <summary>
        /// Minimizing sends the window to the tray instead of the taskbar.
        /// </summary>
        private void MainForm_SizeChanged(object sender, System.EventArgs e)
        {

            if (this.WindowState == FormWindowState.Minimized)
            {
                HideMainForm();
            }

        }

        /// <summary>
        /// Only a left click restores the form. A right click opens contextMenuStrip3, which is
        /// attached to the icon.
        /// </summary>
        private void notifyIcon2_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            if (e.Button == MouseButtons.Left)
            {
                DisplayMainForm();
            }


        }
        private void icon_displayform_Click(object sender, EventArgs e)
        {
            DisplayMainForm();
        }
        
        private void icon_closeform_Click(object sender, EventArgs e)
        {
            CloseMainForm();
        }

        /// <summary>
        /// Removes the taskbar button, hides the form, shows the tray icon and a balloon. Errors
        /// are ignored.
        /// </summary>
        private void HideMainForm()
        {
            try
            {
                this.ShowInTaskbar = false;
                this.Hide();
                notifyIcon2.Visible = true;
                // The balloon shows for 3000 ms when the form goes to the tray.
                notifyIcon2.ShowBalloonTip(3000);
            }
            catch
            {


            }
        }

        /// <summary>
        /// Reverses HideMainForm. The form is shown, put back in the taskbar and restored to normal
        /// size, and the tray icon is hidden.
        /// </summary>
        private void DisplayMainForm() {
            this.Visible = true;
            this.Show();
            ShowInTaskbar = true;
            this.WindowState = FormWindowState.Normal;
            notifyIcon2.Visible = false;
        }

        /// <summary>
        /// Shared by the exit menu item and the tray menu.
        /// </summary>
        private void CloseMainForm()
        {
            // Both tray icons are disposed before exit, so none stays in the notification area.
            notifyIcon1.Dispose();
            notifyIcon2.Dispose();
            AppExit();
        }
       
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {

            // Closing from the normal state first minimizes the window and takes it off the
            // taskbar. The close itself is not cancelled here.
            if (WindowState == FormWindowState.Normal)
            {
                WindowState = FormWindowState.Minimized;
                ShowInTaskbar = false;
            }

        }

        #endregion

        #region |SubFunction|

        /// <summary>
        /// Reads the shell command for the http protocol from HKEY_CLASSES_ROOT and lowercases it.
        /// Everything after the last ".exe" is cut, so the return value is the executable path.
        /// </summary>
        private string getDefaultBrowser()
        {
            string browser = string.Empty;
            RegistryKey key = null;
            try
            {
                // This throws if the key is missing, and the caller's Start never runs.
                key = Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command", false);

                //trim off quotes
                browser = key.GetValue(null).ToString().ToLower().Replace("\"", "");
                // Quotes are removed and everything after ".exe" is cut. For example, c:\b\x.exe
                // -osint "%1" becomes c:\b\x.exe.
                if (!browser.EndsWith("exe"))
                {
                    //get rid of everything after the ".exe"
                    browser = browser.Substring(0, browser.LastIndexOf(".exe") + 4);
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
            // Callers pass this as the file name and the page address as the argument.
            return browser;

        }

        #endregion

        #region  |InitSetting|

        private void InitSettingExec()
        {
            // The order matters at startup. Caches are cleared first. Counts are then taken from
            // BeamResult before processCampaignReport moves those rows away, so each result is
            // counted once.
            DeleteCacheData();
            StatisticsRecordCount();
            processCampaignReport();

            // Each housekeeping step has its own connection and try block, so one failure does not
            // stop the others.
            try
            {
                OleDbConnection oledbConn2;
                oledbConn2 = new OleDbConnection();
                oledbConn2.ConnectionString = SysLib.ConnStr();
                oledbConn2.Open();

                OleDbCommand oleDB;
                oleDB = new OleDbCommand();
                oleDB.Connection = oledbConn2;
                // Campaigns past their end are marked finished here first, because DeleteOldData
                // only purges finished campaigns.
                oleDB.CommandText = "update Campaign set in_finish = 1 where tm_end < now()";
                oleDB.CommandType = CommandType.Text;
                oleDB.ExecuteNonQuery();

                oledbConn2.Close();
            }
            catch
            {
            }



            // Only sets the menu check. The send itself starts in MainForm_Load.
            if (garmeRix.Properties.Settings.Default.AutoSend == 1)
            {

                autoToolStripMenuItem.Checked = true;

            }

            // Results of local campaigns are kept 30 days after the end and web ones 7 days. For
            // example, a local campaign that ended 31 days ago is purged.
            DeleteOldData(0, 30);
            DeleteOldData(1, 7);

            
            try
            {
                // The database is compacted at most once every 7 days. The stamp is saved only
                // after a successful compact.
                if (garmeRix.Properties.Settings.Default.DBCompactDate.AddDays(7) < DateTime.Now)
                {
                    SysLib.DBCompact();
                    garmeRix.Properties.Settings.Default.DBCompactDate = DateTime.Now;
                    garmeRix.Properties.Settings.Default.Save();
                }
            }
            catch
            {

            }
            
            // The upload runs on a separate thread so form loading is not held up. Any error
            // it raises is swallowed.
            Thread thread = new Thread(autoUploadWebData);
            thread.Start();
            

        }
        /// <summary>
        /// Runs on a worker thread that InitSettingExec starts. Any exception is swallowed.
        /// </summary>
        private void autoUploadWebData()
        {
            try
            {
                WebUpload WU = new WebUpload();
                WU.SendDataToServer();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Purges the result and report rows of finished campaigns whose end lies more than in_day
        /// days in the past. The Campaign row itself is kept. With in_day 30, a campaign that ended
        /// exactly 30 days ago is kept, because the test is strictly greater.
        /// </summary>
        private void DeleteOldData(int in_web, int in_day)
        {
            try
            {
                OleDbConnection oledbConn;
                oledbConn = new OleDbConnection();
                oledbConn.ConnectionString = SysLib.ConnStr();
                oledbConn.Open();

                OleDbCommand DB1;
                DB1 = new OleDbCommand();
                DB1.Connection = oledbConn;
                // datediff counts day boundaries from tm_end to today's date.
                DB1.CommandText = "select in_cid from Campaign where in_web = " + in_web + " and in_finish = 1 and datediff('d',tm_end,date()) > " + in_day;
                DB1.CommandType = CommandType.Text;
                DataTable dt = new DataTable();
                OleDbDataAdapter DA = new OleDbDataAdapter(DB1);
                // The ids are loaded into a DataTable first, so the deletes below do not run while
                // a reader is open on this connection.
                DA.Fill(dt);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    OleDbCommand DB;
                    DB = new OleDbCommand();
                    DB.Connection = oledbConn;
                    DB.CommandText = "delete from BeamReport where in_cid = " + dt.Rows[i]["in_cid"].ToString();
                    DB.CommandType = CommandType.Text;
                    DB.ExecuteNonQuery();

                    DB.CommandText = "delete from BeamResult where in_cid = " + dt.Rows[i]["in_cid"].ToString();
                    DB.ExecuteNonQuery();
                }
                oledbConn.Close();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Empties the status and device tables before polling begins, so the watermark starting at
        /// "0" sees only rows from this run.
        /// </summary>
        private void DeleteCacheData()
        {
            //delete cache data
            try
            {
                OleDbConnection oledbConn;
                oledbConn = new OleDbConnection();
                oledbConn.ConnectionString = SysLib.ConnStr();
                oledbConn.Open();

                OleDbCommand DB;
                DB = new OleDbCommand();
                DB.Connection = oledbConn;
                // Status and device rows from an earlier run are dropped, so the first tick shows
                // only this session.
                DB.CommandText = "delete from BluetoothSendStatus";
                DB.CommandType = CommandType.Text;
                DB.ExecuteNonQuery();

                OleDbCommand DB2;
                DB2 = new OleDbCommand();
                DB2.Connection = oledbConn;
                DB2.CommandText = "delete from BluetoothDeviceListView";
                DB2.CommandType = CommandType.Text;
                DB2.ExecuteNonQuery();
                
                oledbConn.Close();
            }
            catch
            {

            }

            

        }
        /// <summary>
        /// For each campaign id in BeamResult, counts success and other rows and adds them to the
        /// totals on the Campaign row. For example, 3 successes and 2 others raise in_succ by 3 and
        /// in_fail by 2. The counts are added, not replaced, which is why processCampaignReport
        /// must then remove these rows.
        /// </summary>
        private void StatisticsRecordCount()
        {

            try
            {
                OleDbConnection oledbConn;
                oledbConn = new OleDbConnection();
                oledbConn.ConnectionString = SysLib.ConnStr();
                oledbConn.Open();

                OleDbCommand DB1;
                DB1 = new OleDbCommand();
                DB1.Connection = oledbConn;
                // Distinct ids are buffered in a DataTable before the per-id readers open on the
                // same connection.
                DB1.CommandText = "select distinct in_cid from BeamResult";
                DB1.CommandType = CommandType.Text;

                DataTable dt = new DataTable();
                OleDbDataAdapter DA = new OleDbDataAdapter(DB1);
                DA.Fill(dt);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string in_cid = dt.Rows[i]["in_cid"].ToString();

                    string in_succ="0";
                    string in_fail="0";
                    OleDbCommand DB2;
                    DB2 = new OleDbCommand();
                    DB2.Connection = oledbConn;
                    // Only the status "OK, Final" counts as success. Every other status, including
                    // empty, counts as a failure.
                    DB2.CommandText = "select count(*) as in_succ from BeamResult where StatusCode = 'OK, Final' and in_cid = " + in_cid;
                    OleDbDataReader DBResource = DB2.ExecuteReader();
                    if (DBResource.Read())
                    {
                        in_succ = DBResource["in_succ"].ToString();
                    }
                    DBResource.Close();

                    OleDbCommand DB3;
                    DB3 = new OleDbCommand();
                    DB3.Connection = oledbConn;
                    DB3.CommandText = "select count(*) as in_fail from BeamResult where StatusCode <> 'OK, Final' and in_cid = " + in_cid;
                    OleDbDataReader DBResource2 = DB3.ExecuteReader();
                    if (DBResource2.Read())
                    {
                        in_fail = DBResource2["in_fail"].ToString();
                    }
                    DBResource2.Close();

                    OleDbCommand DB4;
                    DB4 = new OleDbCommand();
                    DB4.Connection = oledbConn;
                    //count record
                    DB4.CommandText = "update Campaign set in_succ = in_succ + " + in_succ + ", in_fail = in_fail + " + in_fail + " where in_cid = " + in_cid;
                    DB4.ExecuteNonQuery();
                }


                

                oledbConn.Close();
            }
            catch
            {

            }

            
        }

        /// <summary>
        /// Copies every BeamResult row updated today or earlier into BeamReport, with SentID as
        /// in_ResultID and today's date as tm_Update. Those rows are then deleted from BeamResult.
        /// </summary>
        private void processCampaignReport()
        {
            try
            {
                OleDbConnection oledbConn;
                oledbConn = new OleDbConnection();
                oledbConn.ConnectionString = SysLib.ConnStr();
                oledbConn.Open();

                OleDbCommand DB;
                DB = new OleDbCommand();
                DB.Connection = oledbConn;
                // Rows updated today or earlier are copied to BeamReport before they are deleted
                // below. Reversing the two statements would lose them.
                DB.CommandText = "insert into BeamReport (in_cid,in_ResultID,SentName,SentBlueID,ClassOfDevice,ManuFacture,StatusCode,FileName,LastSeen,tm_Update) select in_cid,SentID,SentName,SentBlueID,ClassOfDevice,ManuFacture,StatusCode,FileName,LastSeen,date() from BeamResult where datediff('d',tm_update,date())>=0 order by SentID asc";
                DB.ExecuteNonQuery();

                DB.CommandText = " delete from BeamResult where datediff('d',tm_update,date())>=0";
                DB.ExecuteNonQuery();

                oledbConn.Close();
            }
            catch
            {

            }
        }

        #endregion


        /// <summary>
        /// Called after each tick. A stop is triggered only when a send is marked as running and
        /// the service reports Stopped. Errors while querying the service are ignored.
        /// </summary>
        private void CheckServiceStatus()
        {
            try
            {
                System.ServiceProcess.ServiceController bsc = new System.ServiceProcess.ServiceController("DorlerexBlueTooth");
                if (ExecSendStatus && bsc.Status == System.ServiceProcess.ServiceControllerStatus.Stopped)
                {
                    StopToSendCampaign();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Opens the help contents page in the default browser, with the running assembly version
        /// as a query value.
        /// </summary>
        private void contentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process p = new Process();
            p.StartInfo.FileName = getDefaultBrowser();
            p.StartInfo.Arguments = "http://www.vendor.example/bluetooth/content.aspx?version=" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            p.Start();
        }

        /// <summary>
        /// Opens the help index page in the same way as the contents item.
        /// </summary>
        private void indexToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process p = new Process();
            p.StartInfo.FileName = getDefaultBrowser();
            p.StartInfo.Arguments = "http://www.vendor.example/bluetooth/cindex.aspx?version=" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            p.Start();
        }

        /// <summary>
        /// Opens the help search page in the same way as the contents item.
        /// </summary>
        private void searchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process p = new Process();
            p.StartInfo.FileName = getDefaultBrowser();
            p.StartInfo.Arguments = "http://www.vendor.example/bluetooth/search.aspx?version=" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            p.Start();
        }
    }
}
