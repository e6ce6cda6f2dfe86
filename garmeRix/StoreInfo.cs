using System;
using System.Drawing;
using System.Windows.Forms;

namespace garmeRix
{
    /// <summary>
    /// 本店資料設定：the store's settings and its default campaign. OK saves them, Cancel leaves them.
    /// </summary>
    public class StoreInfo : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox StoreNametextBox;
        private System.Windows.Forms.TextBox StoreAddresstextBox;
        private System.Windows.Forms.TextBox SMSGO_IDtextBox;
        private System.Windows.Forms.TextBox DefaultCampaigntextBox;
        private System.Windows.Forms.TextBox DefaultMediaPathtextBox;
        private System.Windows.Forms.DateTimePicker StoreStartDatePicker;
        private System.Windows.Forms.DateTimePicker StoreEnddatePicker;
        private System.Windows.Forms.DateTimePicker StoreStartTimePicker;
        private System.Windows.Forms.DateTimePicker StoreEndTimePicker;
        private System.Windows.Forms.RadioButton OnceradioButton;
        private System.Windows.Forms.RadioButton RepeatradioButton;
        private System.Windows.Forms.RadioButton RepeatDayradioButton;
        private System.Windows.Forms.NumericUpDown StoreRepeatMinUpDown;
        private System.Windows.Forms.NumericUpDown StoreRepeatDayUpDown;
        private System.Windows.Forms.Button Okbutton;
        private System.Windows.Forms.Button Cancelbutton;

        public StoreInfo()
        {
            InitializeComponent();
            Properties.Settings settings = Properties.Settings.Default;
            StoreNametextBox.Text = settings.StoreName;
            StoreAddresstextBox.Text = settings.StoreAddress;
            SMSGO_IDtextBox.Text = settings.SMSGO_ID;
            DefaultCampaigntextBox.Text = settings.DefaultCampaign;
            DefaultMediaPathtextBox.Text = settings.DefaultMediaPath;
            StoreStartDatePicker.Value = settings.StoreStartDate;
            StoreEnddatePicker.Value = settings.StoreEnddate;
            StoreStartTimePicker.Value = settings.StoreStartTime;
            StoreEndTimePicker.Value = settings.StoreEndTime;
            string method = settings.StoreMethd.ToLower().Trim();
            OnceradioButton.Checked = method == "once";
            RepeatradioButton.Checked = method == "repeat";
            RepeatDayradioButton.Checked = method == "repeatday";
            StoreRepeatMinUpDown.Value = settings.StoreRepeatMin;
            StoreRepeatDayUpDown.Value = settings.StoreRepeatDay;
        }

        /// <summary>The default campaign's id.</summary>
        public int CampaignID
        {
            get { return Properties.Settings.Default.DefaultCampaignID; }
        }

        private void Okbutton_Click(object sender, System.EventArgs e)
        {
            Properties.Settings settings = Properties.Settings.Default;
            settings.StoreName = StoreNametextBox.Text;
            settings.StoreAddress = StoreAddresstextBox.Text;
            settings.SMSGO_ID = SMSGO_IDtextBox.Text;
            settings.DefaultCampaign = DefaultCampaigntextBox.Text;
            settings.DefaultMediaPath = DefaultMediaPathtextBox.Text;
            settings.StoreStartDate = StoreStartDatePicker.Value.Date;
            settings.StoreEnddate = StoreEnddatePicker.Value.Date;
            settings.StoreStartTime = StoreStartTimePicker.Value;
            settings.StoreEndTime = StoreEndTimePicker.Value;
            settings.StoreMethd = RepeatradioButton.Checked ? "repeat" : RepeatDayradioButton.Checked ? "repeatday" : "once";
            settings.StoreRepeatMin = (int)StoreRepeatMinUpDown.Value;
            settings.StoreRepeatDay = (int)StoreRepeatDayUpDown.Value;
            settings.Save();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void Cancelbutton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>A caption and its input on the row'th line.</summary>
        private void AddRow(int row, string caption, Control input, int width)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Location = new Point(12, 18 + row * 30);
            label.Text = caption;
            input.Location = new Point(110, 14 + row * 30);
            input.Size = new Size(width, 22);
            input.TabIndex = row;
            this.Controls.Add(label);
            this.Controls.Add(input);
        }

        private void InitializeComponent()
        {
            this.StoreNametextBox = new System.Windows.Forms.TextBox();
            this.StoreAddresstextBox = new System.Windows.Forms.TextBox();
            this.SMSGO_IDtextBox = new System.Windows.Forms.TextBox();
            this.DefaultCampaigntextBox = new System.Windows.Forms.TextBox();
            this.DefaultMediaPathtextBox = new System.Windows.Forms.TextBox();
            this.StoreStartDatePicker = new System.Windows.Forms.DateTimePicker();
            this.StoreEnddatePicker = new System.Windows.Forms.DateTimePicker();
            this.StoreStartTimePicker = new System.Windows.Forms.DateTimePicker();
            this.StoreEndTimePicker = new System.Windows.Forms.DateTimePicker();
            this.OnceradioButton = new System.Windows.Forms.RadioButton();
            this.RepeatradioButton = new System.Windows.Forms.RadioButton();
            this.RepeatDayradioButton = new System.Windows.Forms.RadioButton();
            this.StoreRepeatMinUpDown = new System.Windows.Forms.NumericUpDown();
            this.StoreRepeatDayUpDown = new System.Windows.Forms.NumericUpDown();
            this.Okbutton = new System.Windows.Forms.Button();
            this.Cancelbutton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.StoreStartTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.StoreStartTimePicker.ShowUpDown = true;
            this.StoreEndTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.StoreEndTimePicker.ShowUpDown = true;
            this.OnceradioButton.Text = "只發送一次";
            this.RepeatradioButton.Text = "依分鐘重送";
            this.RepeatDayradioButton.Text = "依天數重送";
            this.StoreRepeatMinUpDown.Maximum = 32767;
            this.StoreRepeatDayUpDown.Maximum = 32767;
            AddRow(0, "商店名稱：", this.StoreNametextBox, 260);
            AddRow(1, "商店地址：", this.StoreAddresstextBox, 260);
            AddRow(2, "網站帳號：", this.SMSGO_IDtextBox, 260);
            AddRow(3, "預設標題：", this.DefaultCampaigntextBox, 260);
            AddRow(4, "預設媒體檔：", this.DefaultMediaPathtextBox, 260);
            AddRow(5, "開始日期：", this.StoreStartDatePicker, 180);
            AddRow(6, "結束日期：", this.StoreEnddatePicker, 180);
            AddRow(7, "每日開始：", this.StoreStartTimePicker, 120);
            AddRow(8, "每日結束：", this.StoreEndTimePicker, 120);
            AddRow(9, "發送方式：", this.OnceradioButton, 100);
            AddRow(10, "", this.RepeatradioButton, 100);
            AddRow(11, "", this.RepeatDayradioButton, 100);
            this.StoreRepeatMinUpDown.Location = new System.Drawing.Point(220, 314);
            this.StoreRepeatMinUpDown.Size = new System.Drawing.Size(70, 22);
            this.StoreRepeatDayUpDown.Location = new System.Drawing.Point(220, 344);
            this.StoreRepeatDayUpDown.Size = new System.Drawing.Size(70, 22);
            this.Okbutton.Location = new System.Drawing.Point(110, 380);
            this.Okbutton.Size = new System.Drawing.Size(75, 25);
            this.Okbutton.Text = "確定";
            this.Okbutton.Click += new System.EventHandler(this.Okbutton_Click);
            this.Cancelbutton.Location = new System.Drawing.Point(200, 380);
            this.Cancelbutton.Size = new System.Drawing.Size(75, 25);
            this.Cancelbutton.Text = "取消";
            this.Cancelbutton.Click += new System.EventHandler(this.Cancelbutton_Click);
            this.Controls.Add(this.StoreRepeatMinUpDown);
            this.Controls.Add(this.StoreRepeatDayUpDown);
            this.Controls.Add(this.Okbutton);
            this.Controls.Add(this.Cancelbutton);
            // 
            // StoreInfo
            // 
            this.AcceptButton = this.Okbutton;
            this.CancelButton = this.Cancelbutton;
            this.ClientSize = new System.Drawing.Size(390, 420);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StoreInfo";
            this.Text = "本店資料設定";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
