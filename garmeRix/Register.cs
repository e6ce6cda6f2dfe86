using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Net;
using System.Text;
using System.Windows.Forms;
using BlueToothClassLibrary;
using Microsoft.Win32;

namespace garmeRix
{
    /// <summary>
    /// 軟體註冊：the account and serial, with the adapter address, go to the vendor's licence
    /// server. Only its acceptance stores the registration that SysLib.CheckUserRegister reads.
    /// </summary>
    public class Register : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lb_Status;
        private System.Windows.Forms.TextBox AccounttextBox;
        private System.Windows.Forms.TextBox SerialtextBox;
        private System.Windows.Forms.Button Registerbutton;
        private System.Windows.Forms.Button Cancelbutton;

        public Register()
        {
            InitializeComponent();
            AccounttextBox.Text = garmeRix.Properties.Settings.Default.SMSGO_ID;
        }

        /// <summary>The vendor's licence server (appSetting RegisterUrl).</summary>
        private static string RegisterUrl
        {
            get { return ConfigurationManager.AppSettings["RegisterUrl"] ?? "http://www.vendor.example/bluetooth/Register.aspx"; }
        }

        /// <summary>The server answers "OK" to accept; any other answer is its reason for refusing.</summary>
        private void Registerbutton_Click(object sender, System.EventArgs e)
        {
            string thisBTMacID = SysLib.getBlueToothMacID();
            if (thisBTMacID == "000000000000")
            {
                lb_Status.Text = "請先插上藍芽裝置";
                return;
            }
            try
            {
                NameValueCollection values = new NameValueCollection();
                values.Add("Account", AccounttextBox.Text.Trim());
                values.Add("Serial", SerialtextBox.Text.Trim());
                values.Add("BTMacID", thisBTMacID);
                string answer = Encoding.UTF8.GetString(new WebClient().UploadValues(RegisterUrl, "POST", values)).Trim();
                if (answer == "OK")
                {
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SysLib.RegisterKey))
                    {
                        key.SetValue("BTMacID", thisBTMacID);
                        key.SetValue("Serial", SerialtextBox.Text.Trim());
                    }
                    lb_Status.Text = "註冊成功";
                }
                else
                {
                    lb_Status.Text = "註冊失敗：" + answer;
                }
            }
            catch (Exception err)
            {
                lb_Status.Text = "無法連線註冊伺服器：" + err.Message;
            }
        }

        private void Cancelbutton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lb_Status = new System.Windows.Forms.Label();
            this.AccounttextBox = new System.Windows.Forms.TextBox();
            this.SerialtextBox = new System.Windows.Forms.TextBox();
            this.Registerbutton = new System.Windows.Forms.Button();
            this.Cancelbutton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 18);
            this.label1.Name = "label1";
            this.label1.Text = "帳號：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 48);
            this.label2.Name = "label2";
            this.label2.Text = "序號：";
            // 
            // AccounttextBox
            // 
            this.AccounttextBox.Location = new System.Drawing.Point(70, 14);
            this.AccounttextBox.Name = "AccounttextBox";
            this.AccounttextBox.Size = new System.Drawing.Size(220, 22);
            this.AccounttextBox.TabIndex = 0;
            // 
            // SerialtextBox
            // 
            this.SerialtextBox.Location = new System.Drawing.Point(70, 44);
            this.SerialtextBox.Name = "SerialtextBox";
            this.SerialtextBox.Size = new System.Drawing.Size(220, 22);
            this.SerialtextBox.TabIndex = 1;
            // 
            // lb_Status
            // 
            this.lb_Status.Location = new System.Drawing.Point(12, 76);
            this.lb_Status.Name = "lb_Status";
            this.lb_Status.Size = new System.Drawing.Size(280, 36);
            // 
            // Registerbutton
            // 
            this.Registerbutton.Location = new System.Drawing.Point(70, 118);
            this.Registerbutton.Name = "Registerbutton";
            this.Registerbutton.Size = new System.Drawing.Size(75, 25);
            this.Registerbutton.TabIndex = 2;
            this.Registerbutton.Text = "註冊";
            this.Registerbutton.Click += new System.EventHandler(this.Registerbutton_Click);
            // 
            // Cancelbutton
            // 
            this.Cancelbutton.Location = new System.Drawing.Point(160, 118);
            this.Cancelbutton.Name = "Cancelbutton";
            this.Cancelbutton.Size = new System.Drawing.Size(75, 25);
            this.Cancelbutton.TabIndex = 3;
            this.Cancelbutton.Text = "關閉";
            this.Cancelbutton.Click += new System.EventHandler(this.Cancelbutton_Click);
            // 
            // Register
            // 
            this.CancelButton = this.Cancelbutton;
            this.ClientSize = new System.Drawing.Size(304, 156);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.AccounttextBox);
            this.Controls.Add(this.SerialtextBox);
            this.Controls.Add(this.lb_Status);
            this.Controls.Add(this.Registerbutton);
            this.Controls.Add(this.Cancelbutton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Register";
            this.Text = "軟體註冊";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
