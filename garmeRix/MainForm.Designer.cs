namespace garmeRix
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public static object dbLocking = new object();

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.minimum_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.storeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.infoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.webOrderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.WebReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uploadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.autoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.manualSendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.purchaseToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.authorizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.contentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.indexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.checkUpdatetoolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.tmrInfo = new System.Windows.Forms.Timer(this.components);
            this.TitletextBox = new System.Windows.Forms.TextBox();
            this.Titlelabel = new System.Windows.Forms.Label();
            this.medialabel = new System.Windows.Forms.Label();
            this.mediatextBox = new System.Windows.Forms.TextBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.Filebutton = new System.Windows.Forms.Button();
            this.DevicelistView = new System.Windows.Forms.ListView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.StatuslistBox = new System.Windows.Forms.ListBox();
            this.StartDatelabel = new System.Windows.Forms.Label();
            this.EndDatelabel = new System.Windows.Forms.Label();
            this.StartdateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.EnddateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.StartTimePicker = new System.Windows.Forms.DateTimePicker();
            this.EndTimePicker = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.OnceradioButton = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.RepeatMintextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.RepeatDaytextBox = new System.Windows.Forms.TextBox();
            this.RepeatDayradioButton = new System.Windows.Forms.RadioButton();
            this.RepeatradioButton = new System.Windows.Forms.RadioButton();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.insertIntoIgnoreListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Newbutton = new System.Windows.Forms.Button();
            this.Savebutton = new System.Windows.Forms.Button();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.LoadtoolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.removetoolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.BlueToothpictureBox = new System.Windows.Forms.PictureBox();
            this.IgnoretabPage = new System.Windows.Forms.TabPage();
            this.IgnoreListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip4 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.RemoveIgnoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CampaigntabPage = new System.Windows.Forms.TabPage();
            this.CampaignlistView = new System.Windows.Forms.ListView();
            this.CampaignTitle = new System.Windows.Forms.ColumnHeader();
            this.MediaPath = new System.Windows.Forms.ColumnHeader();
            this.StartDate = new System.Windows.Forms.ColumnHeader();
            this.EndDate = new System.Windows.Forms.ColumnHeader();
            this.Cdate = new System.Windows.Forms.ColumnHeader();
            this.cid = new System.Windows.Forms.ColumnHeader();
            this.AlltabControl = new System.Windows.Forms.TabControl();
            this.WebCampaignPage = new System.Windows.Forms.TabPage();
            this.WebCampaignlistView = new System.Windows.Forms.ListView();
            this.web_CampaignTitle = new System.Windows.Forms.ColumnHeader();
            this.web_MediaPath = new System.Windows.Forms.ColumnHeader();
            this.web_StartDate = new System.Windows.Forms.ColumnHeader();
            this.web_EndDate = new System.Windows.Forms.ColumnHeader();
            this.web_Cdate = new System.Windows.Forms.ColumnHeader();
            this.web_cid = new System.Windows.Forms.ColumnHeader();
            this.bt_SendStart = new System.Windows.Forms.Button();
            this.bt_SendStop = new System.Windows.Forms.Button();
            this.CampaignResultlistView = new System.Windows.Forms.ListView();
            this.ch_MachineName = new System.Windows.Forms.ColumnHeader();
            this.ch_MachineId = new System.Windows.Forms.ColumnHeader();
            this.ch_Status = new System.Windows.Forms.ColumnHeader();
            this.ch_SendTime = new System.Windows.Forms.ColumnHeader();
            this.timer_RunSchedule = new System.Windows.Forms.Timer(this.components);
            this.notifyIcon2 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip3 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.icon_displayform = new System.Windows.Forms.ToolStripMenuItem();
            this.icon_closeform = new System.Windows.Forms.ToolStripMenuItem();
            this.label5 = new System.Windows.Forms.Label();
            this.DefaultButton = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.WebCampaignCheckBox = new System.Windows.Forms.CheckBox();
            this.menuStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BlueToothpictureBox)).BeginInit();
            this.IgnoretabPage.SuspendLayout();
            this.contextMenuStrip4.SuspendLayout();
            this.CampaigntabPage.SuspendLayout();
            this.AlltabControl.SuspendLayout();
            this.WebCampaignPage.SuspendLayout();
            this.contextMenuStrip3.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolStripMenuItem1,
            this.infoToolStripMenuItem,
            this.toolStripMenuItem6,
            this.helpToolStripMenuItem1,
            this.helpToolStripMenuItem3});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = global::garmeRix.Properties.Resources.Exit;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.minimum_ToolStripMenuItem,
            this.toolStripSeparator6,
            this.storeToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // minimum_ToolStripMenuItem
            // 
            this.minimum_ToolStripMenuItem.Name = "minimum_ToolStripMenuItem";
            resources.ApplyResources(this.minimum_ToolStripMenuItem, "minimum_ToolStripMenuItem");
            this.minimum_ToolStripMenuItem.Click += new System.EventHandler(this.minimum_ToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // storeToolStripMenuItem
            // 
            this.storeToolStripMenuItem.Name = "storeToolStripMenuItem";
            resources.ApplyResources(this.storeToolStripMenuItem, "storeToolStripMenuItem");
            this.storeToolStripMenuItem.Click += new System.EventHandler(this.storeToolStripMenuItem_Click);
            // 
            // infoToolStripMenuItem
            // 
            this.infoToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.webOrderToolStripMenuItem});
            this.infoToolStripMenuItem.Name = "infoToolStripMenuItem";
            resources.ApplyResources(this.infoToolStripMenuItem, "infoToolStripMenuItem");
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reportToolStripMenuItem});
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            // 
            // reportToolStripMenuItem
            // 
            this.reportToolStripMenuItem.Name = "reportToolStripMenuItem";
            resources.ApplyResources(this.reportToolStripMenuItem, "reportToolStripMenuItem");
            this.reportToolStripMenuItem.Click += new System.EventHandler(this.reportToolStripMenuItem_Click);
            // 
            // webOrderToolStripMenuItem
            // 
            this.webOrderToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.downloadToolStripMenuItem,
            this.WebReportToolStripMenuItem,
            this.uploadToolStripMenuItem});
            this.webOrderToolStripMenuItem.Name = "webOrderToolStripMenuItem";
            resources.ApplyResources(this.webOrderToolStripMenuItem, "webOrderToolStripMenuItem");
            // 
            // downloadToolStripMenuItem
            // 
            this.downloadToolStripMenuItem.Name = "downloadToolStripMenuItem";
            resources.ApplyResources(this.downloadToolStripMenuItem, "downloadToolStripMenuItem");
            this.downloadToolStripMenuItem.Click += new System.EventHandler(this.downloadToolStripMenuItem_Click);
            // 
            // WebReportToolStripMenuItem
            // 
            this.WebReportToolStripMenuItem.Name = "WebReportToolStripMenuItem";
            resources.ApplyResources(this.WebReportToolStripMenuItem, "WebReportToolStripMenuItem");
            this.WebReportToolStripMenuItem.Click += new System.EventHandler(this.WebReportToolStripMenuItem_Click);
            // 
            // uploadToolStripMenuItem
            // 
            this.uploadToolStripMenuItem.Name = "uploadToolStripMenuItem";
            resources.ApplyResources(this.uploadToolStripMenuItem, "uploadToolStripMenuItem");
            this.uploadToolStripMenuItem.Click += new System.EventHandler(this.uploadToolStripMenuItem_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autoToolStripMenuItem,
            this.toolStripSeparator5,
            this.manualSendToolStripMenuItem,
            this.stopToolStripMenuItem});
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            // 
            // autoToolStripMenuItem
            // 
            this.autoToolStripMenuItem.Name = "autoToolStripMenuItem";
            resources.ApplyResources(this.autoToolStripMenuItem, "autoToolStripMenuItem");
            this.autoToolStripMenuItem.Click += new System.EventHandler(this.autoToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // manualSendToolStripMenuItem
            // 
            this.manualSendToolStripMenuItem.Name = "manualSendToolStripMenuItem";
            resources.ApplyResources(this.manualSendToolStripMenuItem, "manualSendToolStripMenuItem");
            this.manualSendToolStripMenuItem.Click += new System.EventHandler(this.manualSendToolStripMenuItem_Click);
            // 
            // stopToolStripMenuItem
            // 
            this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
            resources.ApplyResources(this.stopToolStripMenuItem, "stopToolStripMenuItem");
            this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem1
            // 
            this.helpToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem2,
            this.toolStripSeparator4,
            this.purchaseToolStripMenuItem1,
            this.authorizeToolStripMenuItem});
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            resources.ApplyResources(this.helpToolStripMenuItem1, "helpToolStripMenuItem1");
            // 
            // helpToolStripMenuItem2
            // 
            this.helpToolStripMenuItem2.Name = "helpToolStripMenuItem2";
            resources.ApplyResources(this.helpToolStripMenuItem2, "helpToolStripMenuItem2");
            this.helpToolStripMenuItem2.Click += new System.EventHandler(this.helpToolStripMenuItem2_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // purchaseToolStripMenuItem1
            // 
            this.purchaseToolStripMenuItem1.Name = "purchaseToolStripMenuItem1";
            resources.ApplyResources(this.purchaseToolStripMenuItem1, "purchaseToolStripMenuItem1");
            this.purchaseToolStripMenuItem1.Click += new System.EventHandler(this.purchaseToolStripMenuItem1_Click);
            // 
            // authorizeToolStripMenuItem
            // 
            this.authorizeToolStripMenuItem.Name = "authorizeToolStripMenuItem";
            resources.ApplyResources(this.authorizeToolStripMenuItem, "authorizeToolStripMenuItem");
            this.authorizeToolStripMenuItem.Click += new System.EventHandler(this.authorizeToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem3
            // 
            this.helpToolStripMenuItem3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contentToolStripMenuItem,
            this.indexToolStripMenuItem,
            this.searchToolStripMenuItem,
            this.toolStripSeparator3,
            this.checkUpdatetoolStripMenuItem5,
            this.aboutToolStripMenuItem2});
            this.helpToolStripMenuItem3.Name = "helpToolStripMenuItem3";
            resources.ApplyResources(this.helpToolStripMenuItem3, "helpToolStripMenuItem3");
            // 
            // contentToolStripMenuItem
            // 
            this.contentToolStripMenuItem.Name = "contentToolStripMenuItem";
            resources.ApplyResources(this.contentToolStripMenuItem, "contentToolStripMenuItem");
            this.contentToolStripMenuItem.Click += new System.EventHandler(this.contentToolStripMenuItem_Click);
            // 
            // indexToolStripMenuItem
            // 
            this.indexToolStripMenuItem.Name = "indexToolStripMenuItem";
            resources.ApplyResources(this.indexToolStripMenuItem, "indexToolStripMenuItem");
            this.indexToolStripMenuItem.Click += new System.EventHandler(this.indexToolStripMenuItem_Click);
            // 
            // searchToolStripMenuItem
            // 
            this.searchToolStripMenuItem.Name = "searchToolStripMenuItem";
            resources.ApplyResources(this.searchToolStripMenuItem, "searchToolStripMenuItem");
            this.searchToolStripMenuItem.Click += new System.EventHandler(this.searchToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // checkUpdatetoolStripMenuItem5
            // 
            this.checkUpdatetoolStripMenuItem5.Name = "checkUpdatetoolStripMenuItem5";
            resources.ApplyResources(this.checkUpdatetoolStripMenuItem5, "checkUpdatetoolStripMenuItem5");
            this.checkUpdatetoolStripMenuItem5.Click += new System.EventHandler(this.checkUpdatetoolStripMenuItem5_Click);
            // 
            // aboutToolStripMenuItem2
            // 
            this.aboutToolStripMenuItem2.Name = "aboutToolStripMenuItem2";
            resources.ApplyResources(this.aboutToolStripMenuItem2, "aboutToolStripMenuItem2");
            this.aboutToolStripMenuItem2.Click += new System.EventHandler(this.aboutToolStripMenuItem2_Click);
            // 
            // notifyIcon1
            // 
            resources.ApplyResources(this.notifyIcon1, "notifyIcon1");
            // 
            // tmrInfo
            // 
            this.tmrInfo.Tick += new System.EventHandler(this.tmrInfo_Tick);
            // 
            // TitletextBox
            // 
            resources.ApplyResources(this.TitletextBox, "TitletextBox");
            this.TitletextBox.Name = "TitletextBox";
            // 
            // Titlelabel
            // 
            resources.ApplyResources(this.Titlelabel, "Titlelabel");
            this.Titlelabel.Name = "Titlelabel";
            // 
            // medialabel
            // 
            resources.ApplyResources(this.medialabel, "medialabel");
            this.medialabel.Name = "medialabel";
            // 
            // mediatextBox
            // 
            resources.ApplyResources(this.mediatextBox, "mediatextBox");
            this.mediatextBox.Name = "mediatextBox";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // Filebutton
            // 
            resources.ApplyResources(this.Filebutton, "Filebutton");
            this.Filebutton.Name = "Filebutton";
            this.Filebutton.UseVisualStyleBackColor = true;
            this.Filebutton.Click += new System.EventHandler(this.Filebutton_Click);
            // 
            // DevicelistView
            // 
            this.DevicelistView.LargeImageList = this.imageList1;
            resources.ApplyResources(this.DevicelistView, "DevicelistView");
            this.DevicelistView.MultiSelect = false;
            this.DevicelistView.Name = "DevicelistView";
            this.DevicelistView.UseCompatibleStateImageBehavior = false;
            this.DevicelistView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DevicelistView_MouseUp);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "SmartPhone.bmp");
            this.imageList1.Images.SetKeyName(1, "CellPhone.bmp");
            this.imageList1.Images.SetKeyName(2, "DesktopComputer.bmp");
            this.imageList1.Images.SetKeyName(3, "LaptopComputer.bmp");
            this.imageList1.Images.SetKeyName(4, "PdaComputer.bmp");
            // 
            // StatuslistBox
            // 
            this.StatuslistBox.FormattingEnabled = true;
            resources.ApplyResources(this.StatuslistBox, "StatuslistBox");
            this.StatuslistBox.Name = "StatuslistBox";
            // 
            // StartDatelabel
            // 
            resources.ApplyResources(this.StartDatelabel, "StartDatelabel");
            this.StartDatelabel.Name = "StartDatelabel";
            // 
            // EndDatelabel
            // 
            resources.ApplyResources(this.EndDatelabel, "EndDatelabel");
            this.EndDatelabel.Name = "EndDatelabel";
            // 
            // StartdateTimePicker
            // 
            resources.ApplyResources(this.StartdateTimePicker, "StartdateTimePicker");
            this.StartdateTimePicker.Name = "StartdateTimePicker";
            // 
            // EnddateTimePicker
            // 
            resources.ApplyResources(this.EnddateTimePicker, "EnddateTimePicker");
            this.EnddateTimePicker.Name = "EnddateTimePicker";
            // 
            // StartTimePicker
            // 
            this.StartTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.StartTimePicker, "StartTimePicker");
            this.StartTimePicker.Name = "StartTimePicker";
            this.StartTimePicker.ShowUpDown = true;
            // 
            // EndTimePicker
            // 
            this.EndTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.EndTimePicker, "EndTimePicker");
            this.EndTimePicker.Name = "EndTimePicker";
            this.EndTimePicker.ShowUpDown = true;
            this.EndTimePicker.Value = new System.DateTime(2009, 9, 5, 0, 0, 0, 0);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // OnceradioButton
            // 
            resources.ApplyResources(this.OnceradioButton, "OnceradioButton");
            this.OnceradioButton.Checked = true;
            this.OnceradioButton.Name = "OnceradioButton";
            this.OnceradioButton.TabStop = true;
            this.OnceradioButton.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.RepeatMintextBox);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.RepeatDaytextBox);
            this.groupBox1.Controls.Add(this.RepeatDayradioButton);
            this.groupBox1.Controls.Add(this.RepeatradioButton);
            this.groupBox1.Controls.Add(this.OnceradioButton);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // RepeatMintextBox
            // 
            resources.ApplyResources(this.RepeatMintextBox, "RepeatMintextBox");
            this.RepeatMintextBox.Name = "RepeatMintextBox";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // RepeatDaytextBox
            // 
            resources.ApplyResources(this.RepeatDaytextBox, "RepeatDaytextBox");
            this.RepeatDaytextBox.Name = "RepeatDaytextBox";
            // 
            // RepeatDayradioButton
            // 
            resources.ApplyResources(this.RepeatDayradioButton, "RepeatDayradioButton");
            this.RepeatDayradioButton.Name = "RepeatDayradioButton";
            this.RepeatDayradioButton.UseVisualStyleBackColor = true;
            // 
            // RepeatradioButton
            // 
            resources.ApplyResources(this.RepeatradioButton, "RepeatradioButton");
            this.RepeatradioButton.Name = "RepeatradioButton";
            this.RepeatradioButton.UseVisualStyleBackColor = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertIntoIgnoreListToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // insertIntoIgnoreListToolStripMenuItem
            // 
            this.insertIntoIgnoreListToolStripMenuItem.Name = "insertIntoIgnoreListToolStripMenuItem";
            resources.ApplyResources(this.insertIntoIgnoreListToolStripMenuItem, "insertIntoIgnoreListToolStripMenuItem");
            this.insertIntoIgnoreListToolStripMenuItem.Click += new System.EventHandler(this.insertIntoIgnoreListToolStripMenuItem_Click);
            // 
            // Newbutton
            // 
            resources.ApplyResources(this.Newbutton, "Newbutton");
            this.Newbutton.Name = "Newbutton";
            this.Newbutton.UseVisualStyleBackColor = true;
            this.Newbutton.Click += new System.EventHandler(this.Newbutton_Click);
            // 
            // Savebutton
            // 
            resources.ApplyResources(this.Savebutton, "Savebutton");
            this.Savebutton.Name = "Savebutton";
            this.Savebutton.UseVisualStyleBackColor = true;
            this.Savebutton.Click += new System.EventHandler(this.Savebutton_Click);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.LoadtoolStripMenuItem2,
            this.removetoolStripMenuItem4});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            resources.ApplyResources(this.contextMenuStrip2, "contextMenuStrip2");
            this.contextMenuStrip2.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip2_Opening);
            // 
            // LoadtoolStripMenuItem2
            // 
            this.LoadtoolStripMenuItem2.Name = "LoadtoolStripMenuItem2";
            resources.ApplyResources(this.LoadtoolStripMenuItem2, "LoadtoolStripMenuItem2");
            this.LoadtoolStripMenuItem2.Click += new System.EventHandler(this.LoadtoolStripMenuItem2_Click);
            // 
            // removetoolStripMenuItem4
            // 
            this.removetoolStripMenuItem4.Name = "removetoolStripMenuItem4";
            resources.ApplyResources(this.removetoolStripMenuItem4, "removetoolStripMenuItem4");
            this.removetoolStripMenuItem4.Click += new System.EventHandler(this.removetoolStripMenuItem4_Click);
            // 
            // BlueToothpictureBox
            // 
            this.BlueToothpictureBox.Image = global::garmeRix.Properties.Resources.bluetooth_gray;
            resources.ApplyResources(this.BlueToothpictureBox, "BlueToothpictureBox");
            this.BlueToothpictureBox.InitialImage = global::garmeRix.Properties.Resources.bluetooth_gray;
            this.BlueToothpictureBox.Name = "BlueToothpictureBox";
            this.BlueToothpictureBox.TabStop = false;
            this.BlueToothpictureBox.UseWaitCursor = true;
            // 
            // IgnoretabPage
            // 
            this.IgnoretabPage.Controls.Add(this.IgnoreListView);
            resources.ApplyResources(this.IgnoretabPage, "IgnoretabPage");
            this.IgnoretabPage.Name = "IgnoretabPage";
            this.IgnoretabPage.UseVisualStyleBackColor = true;
            // 
            // IgnoreListView
            // 
            this.IgnoreListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.IgnoreListView.ContextMenuStrip = this.contextMenuStrip4;
            this.IgnoreListView.FullRowSelect = true;
            this.IgnoreListView.GridLines = true;
            resources.ApplyResources(this.IgnoreListView, "IgnoreListView");
            this.IgnoreListView.MultiSelect = false;
            this.IgnoreListView.Name = "IgnoreListView";
            this.IgnoreListView.UseCompatibleStateImageBehavior = false;
            this.IgnoreListView.View = System.Windows.Forms.View.Details;
            this.IgnoreListView.SelectedIndexChanged += new System.EventHandler(this.IgnoreListView_SelectedIndexChanged);
            this.IgnoreListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.IgnoreListView_MouseUp);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // contextMenuStrip4
            // 
            this.contextMenuStrip4.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RemoveIgnoreToolStripMenuItem});
            this.contextMenuStrip4.Name = "contextMenuStrip4";
            resources.ApplyResources(this.contextMenuStrip4, "contextMenuStrip4");
            // 
            // RemoveIgnoreToolStripMenuItem
            // 
            this.RemoveIgnoreToolStripMenuItem.Name = "RemoveIgnoreToolStripMenuItem";
            resources.ApplyResources(this.RemoveIgnoreToolStripMenuItem, "RemoveIgnoreToolStripMenuItem");
            this.RemoveIgnoreToolStripMenuItem.Click += new System.EventHandler(this.RemoveIgnoreToolStripMenuItem_Click);
            // 
            // CampaigntabPage
            // 
            this.CampaigntabPage.Controls.Add(this.CampaignlistView);
            resources.ApplyResources(this.CampaigntabPage, "CampaigntabPage");
            this.CampaigntabPage.Name = "CampaigntabPage";
            this.CampaigntabPage.UseVisualStyleBackColor = true;
            // 
            // CampaignlistView
            // 
            this.CampaignlistView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.CampaignTitle,
            this.MediaPath,
            this.StartDate,
            this.EndDate,
            this.Cdate,
            this.cid});
            this.CampaignlistView.FullRowSelect = true;
            this.CampaignlistView.GridLines = true;
            resources.ApplyResources(this.CampaignlistView, "CampaignlistView");
            this.CampaignlistView.MultiSelect = false;
            this.CampaignlistView.Name = "CampaignlistView";
            this.CampaignlistView.UseCompatibleStateImageBehavior = false;
            this.CampaignlistView.View = System.Windows.Forms.View.Details;
            this.CampaignlistView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CampaignlistView_MouseUp);
            // 
            // CampaignTitle
            // 
            resources.ApplyResources(this.CampaignTitle, "CampaignTitle");
            // 
            // MediaPath
            // 
            resources.ApplyResources(this.MediaPath, "MediaPath");
            // 
            // StartDate
            // 
            resources.ApplyResources(this.StartDate, "StartDate");
            // 
            // EndDate
            // 
            resources.ApplyResources(this.EndDate, "EndDate");
            // 
            // Cdate
            // 
            resources.ApplyResources(this.Cdate, "Cdate");
            // 
            // cid
            // 
            resources.ApplyResources(this.cid, "cid");
            // 
            // AlltabControl
            // 
            this.AlltabControl.Controls.Add(this.CampaigntabPage);
            this.AlltabControl.Controls.Add(this.WebCampaignPage);
            this.AlltabControl.Controls.Add(this.IgnoretabPage);
            resources.ApplyResources(this.AlltabControl, "AlltabControl");
            this.AlltabControl.Name = "AlltabControl";
            this.AlltabControl.SelectedIndex = 0;
            // 
            // WebCampaignPage
            // 
            this.WebCampaignPage.Controls.Add(this.WebCampaignlistView);
            resources.ApplyResources(this.WebCampaignPage, "WebCampaignPage");
            this.WebCampaignPage.Name = "WebCampaignPage";
            this.WebCampaignPage.UseVisualStyleBackColor = true;
            // 
            // WebCampaignlistView
            // 
            this.WebCampaignlistView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.web_CampaignTitle,
            this.web_MediaPath,
            this.web_StartDate,
            this.web_EndDate,
            this.web_Cdate,
            this.web_cid});
            this.WebCampaignlistView.FullRowSelect = true;
            this.WebCampaignlistView.GridLines = true;
            resources.ApplyResources(this.WebCampaignlistView, "WebCampaignlistView");
            this.WebCampaignlistView.MultiSelect = false;
            this.WebCampaignlistView.Name = "WebCampaignlistView";
            this.WebCampaignlistView.UseCompatibleStateImageBehavior = false;
            this.WebCampaignlistView.View = System.Windows.Forms.View.Details;
            // 
            // web_CampaignTitle
            // 
            resources.ApplyResources(this.web_CampaignTitle, "web_CampaignTitle");
            // 
            // web_MediaPath
            // 
            resources.ApplyResources(this.web_MediaPath, "web_MediaPath");
            // 
            // web_StartDate
            // 
            resources.ApplyResources(this.web_StartDate, "web_StartDate");
            // 
            // web_EndDate
            // 
            resources.ApplyResources(this.web_EndDate, "web_EndDate");
            // 
            // web_Cdate
            // 
            resources.ApplyResources(this.web_Cdate, "web_Cdate");
            // 
            // web_cid
            // 
            resources.ApplyResources(this.web_cid, "web_cid");
            // 
            // bt_SendStart
            // 
            resources.ApplyResources(this.bt_SendStart, "bt_SendStart");
            this.bt_SendStart.Name = "bt_SendStart";
            this.bt_SendStart.UseVisualStyleBackColor = true;
            this.bt_SendStart.Click += new System.EventHandler(this.bt_SendStart_Click);
            // 
            // bt_SendStop
            // 
            resources.ApplyResources(this.bt_SendStop, "bt_SendStop");
            this.bt_SendStop.Name = "bt_SendStop";
            this.bt_SendStop.UseVisualStyleBackColor = true;
            this.bt_SendStop.Click += new System.EventHandler(this.bt_SendStop_Click);
            // 
            // CampaignResultlistView
            // 
            this.CampaignResultlistView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_MachineName,
            this.ch_MachineId,
            this.ch_Status,
            this.ch_SendTime});
            this.CampaignResultlistView.FullRowSelect = true;
            this.CampaignResultlistView.GridLines = true;
            resources.ApplyResources(this.CampaignResultlistView, "CampaignResultlistView");
            this.CampaignResultlistView.MultiSelect = false;
            this.CampaignResultlistView.Name = "CampaignResultlistView";
            this.CampaignResultlistView.UseCompatibleStateImageBehavior = false;
            this.CampaignResultlistView.View = System.Windows.Forms.View.Details;
            // 
            // ch_MachineName
            // 
            resources.ApplyResources(this.ch_MachineName, "ch_MachineName");
            // 
            // ch_MachineId
            // 
            resources.ApplyResources(this.ch_MachineId, "ch_MachineId");
            // 
            // ch_Status
            // 
            resources.ApplyResources(this.ch_Status, "ch_Status");
            // 
            // ch_SendTime
            // 
            resources.ApplyResources(this.ch_SendTime, "ch_SendTime");
            // 
            // timer_RunSchedule
            // 
            this.timer_RunSchedule.Tick += new System.EventHandler(this.timer_RunSchedule_Tick);
            // 
            // notifyIcon2
            // 
            this.notifyIcon2.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            resources.ApplyResources(this.notifyIcon2, "notifyIcon2");
            this.notifyIcon2.ContextMenuStrip = this.contextMenuStrip3;
            this.notifyIcon2.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon2_MouseClick);
            // 
            // contextMenuStrip3
            // 
            this.contextMenuStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.icon_displayform,
            this.icon_closeform});
            this.contextMenuStrip3.Name = "contextMenuStrip3";
            resources.ApplyResources(this.contextMenuStrip3, "contextMenuStrip3");
            // 
            // icon_displayform
            // 
            this.icon_displayform.Name = "icon_displayform";
            resources.ApplyResources(this.icon_displayform, "icon_displayform");
            this.icon_displayform.Click += new System.EventHandler(this.icon_displayform_Click);
            // 
            // icon_closeform
            // 
            this.icon_closeform.Name = "icon_closeform";
            resources.ApplyResources(this.icon_closeform, "icon_closeform");
            this.icon_closeform.Click += new System.EventHandler(this.icon_closeform_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Maroon;
            this.label5.Name = "label5";
            // 
            // DefaultButton
            // 
            resources.ApplyResources(this.DefaultButton, "DefaultButton");
            this.DefaultButton.Name = "DefaultButton";
            this.DefaultButton.UseVisualStyleBackColor = true;
            this.DefaultButton.Click += new System.EventHandler(this.DefaultButton_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // WebCampaignCheckBox
            // 
            resources.ApplyResources(this.WebCampaignCheckBox, "WebCampaignCheckBox");
            this.WebCampaignCheckBox.Name = "WebCampaignCheckBox";
            this.WebCampaignCheckBox.UseVisualStyleBackColor = true;
            this.WebCampaignCheckBox.CheckedChanged += new System.EventHandler(this.WebCampaignCheckBox_CheckedChanged);
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.DefaultButton);
            this.Controls.Add(this.WebCampaignCheckBox);
            this.Controls.Add(this.Savebutton);
            this.Controls.Add(this.Newbutton);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.bt_SendStop);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bt_SendStart);
            this.Controls.Add(this.BlueToothpictureBox);
            this.Controls.Add(this.StartTimePicker);
            this.Controls.Add(this.EndTimePicker);
            this.Controls.Add(this.EnddateTimePicker);
            this.Controls.Add(this.StartdateTimePicker);
            this.Controls.Add(this.EndDatelabel);
            this.Controls.Add(this.StartDatelabel);
            this.Controls.Add(this.Filebutton);
            this.Controls.Add(this.mediatextBox);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.medialabel);
            this.Controls.Add(this.AlltabControl);
            this.Controls.Add(this.TitletextBox);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.Titlelabel);
            this.Controls.Add(this.DevicelistView);
            this.Controls.Add(this.StatuslistBox);
            this.Controls.Add(this.CampaignResultlistView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.BlueToothpictureBox)).EndInit();
            this.IgnoretabPage.ResumeLayout(false);
            this.contextMenuStrip4.ResumeLayout(false);
            this.CampaigntabPage.ResumeLayout(false);
            this.AlltabControl.ResumeLayout(false);
            this.WebCampaignPage.ResumeLayout(false);
            this.contextMenuStrip3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem storeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem infoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem webOrderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem purchaseToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem authorizeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.Timer tmrInfo;
        private int CampaignID=-99;
        private System.Windows.Forms.TextBox TitletextBox;
        private System.Windows.Forms.Label Titlelabel;
        private System.Windows.Forms.Label medialabel;
        private System.Windows.Forms.TextBox mediatextBox;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button Filebutton;
        private System.Windows.Forms.ListView DevicelistView;
        private System.Windows.Forms.ListBox StatuslistBox;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem contentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem indexToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem searchToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem2;
        private System.Windows.Forms.Label StartDatelabel;
        private System.Windows.Forms.Label EndDatelabel;
        private System.Windows.Forms.DateTimePicker StartdateTimePicker;
        private System.Windows.Forms.DateTimePicker EnddateTimePicker;
        private System.Windows.Forms.DateTimePicker StartTimePicker;
        private System.Windows.Forms.DateTimePicker EndTimePicker;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem manualSendToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
        private System.Windows.Forms.RadioButton OnceradioButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton RepeatradioButton;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox RepeatDaytextBox;
        private System.Windows.Forms.RadioButton RepeatDayradioButton;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem insertIntoIgnoreListToolStripMenuItem;
        private System.Windows.Forms.PictureBox BlueToothpictureBox;
        private System.Windows.Forms.ToolStripMenuItem downloadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkUpdatetoolStripMenuItem5;
        private System.Windows.Forms.Button Newbutton;
        private System.Windows.Forms.Button Savebutton;
        private System.Windows.Forms.ToolStripMenuItem reportToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem LoadtoolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem removetoolStripMenuItem4;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox RepeatMintextBox;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.TabPage IgnoretabPage;
        private System.Windows.Forms.TabPage CampaigntabPage;
        private System.Windows.Forms.ListView CampaignlistView;
        private System.Windows.Forms.ColumnHeader CampaignTitle;
        private System.Windows.Forms.ColumnHeader MediaPath;
        private System.Windows.Forms.ColumnHeader StartDate;
        private System.Windows.Forms.ColumnHeader EndDate;
        private System.Windows.Forms.ColumnHeader Cdate;
        private System.Windows.Forms.ColumnHeader cid;
        private System.Windows.Forms.TabControl AlltabControl;
        private System.Windows.Forms.TabPage WebCampaignPage;
        private System.Windows.Forms.ListView WebCampaignlistView;
        private System.Windows.Forms.ColumnHeader web_CampaignTitle;
        private System.Windows.Forms.ColumnHeader web_MediaPath;
        private System.Windows.Forms.ColumnHeader web_StartDate;
        private System.Windows.Forms.ColumnHeader web_EndDate;
        private System.Windows.Forms.ColumnHeader web_Cdate;
        private System.Windows.Forms.ColumnHeader web_cid;
        private System.Windows.Forms.Button bt_SendStart;
        private System.Windows.Forms.Button bt_SendStop;
        private System.Windows.Forms.ListView CampaignResultlistView;
        private System.Windows.Forms.ColumnHeader ch_MachineName;
        private System.Windows.Forms.ColumnHeader ch_MachineId;
        private System.Windows.Forms.ColumnHeader ch_Status;
        private System.Windows.Forms.ColumnHeader ch_SendTime;
        private System.Windows.Forms.Timer timer_RunSchedule;
        private System.Windows.Forms.NotifyIcon notifyIcon2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip3;
        private System.Windows.Forms.ToolStripMenuItem icon_displayform;
        private System.Windows.Forms.ToolStripMenuItem icon_closeform;
        private System.Windows.Forms.ToolStripMenuItem WebReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem uploadToolStripMenuItem;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button DefaultButton;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox WebCampaignCheckBox;
        private System.Windows.Forms.ToolStripMenuItem autoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem minimum_ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ListView IgnoreListView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip4;
        private System.Windows.Forms.ToolStripMenuItem RemoveIgnoreToolStripMenuItem;
    }
}
