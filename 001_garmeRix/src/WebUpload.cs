using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace garmeRix
{
    /// <summary>
    /// 網路代發結果上傳
    /// </summary>
    public class WebUpload : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ListBox lb_ShowStatus;

        string ConnStr = BlueToothClassLibrary.SysLib.ConnStr();

        public WebUpload()
        {
            InitializeComponent();
        }

        /// <summary>The vendor site's upload address (appSetting UploadWebCampaignUrl).</summary>
        private static string UploadWebCampaignUrl
        {
            get { return ConfigurationManager.AppSettings["UploadWebCampaignUrl"] ?? "http://www.vendor.example/bluetooth/UploadWebCampaign.aspx"; }
        }

        private void WebUpload_Load(object sender, System.EventArgs e)
        {
            SendDataToServer();
        }

        /// <summary>
        /// Posts each web campaign's counts, with the adapter address and the account, to the
        /// vendor site. Every outcome becomes a line in the status list.
        /// </summary>
        public void SendDataToServer()
        {
            lb_ShowStatus.Items.Clear();
            try
            {
                DataTable campaigns = new DataTable();
                System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(ConnStr);
                conn.Open();
                System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter("select in_web_cid, in_succ, in_fail from Campaign where in_web = ? order by in_cid", conn);
                adapter.SelectCommand.Parameters.AddWithValue("@in_web", 1);
                adapter.Fill(campaigns);
                conn.Close();

                if (campaigns.Rows.Count == 0)
                {
                    ShowStatus("目前無資料可上傳");
                }
                else
                {
                    ShowStatus("連結遠端伺服器");
                }
                string thisBTMacID = BlueToothClassLibrary.SysLib.getBlueToothMacID();
                for (int i = 0; i < campaigns.Rows.Count; i++)
                {
                    DataRow row = campaigns.Rows[i];
                    try
                    {
                        NameValueCollection values = new NameValueCollection();
                        values.Add("in_web_cid", row["in_web_cid"].ToString());
                        values.Add("in_succ", row["in_succ"].ToString());
                        values.Add("in_fail", row["in_fail"].ToString());
                        values.Add("BTMacID", thisBTMacID);
                        values.Add("Account", garmeRix.Properties.Settings.Default.SMSGO_ID);
                        byte[] answer = new WebClient().UploadValues(UploadWebCampaignUrl, "POST", values);
                        ShowStatus("第" + (i + 1) + "筆上傳成功：" + Encoding.UTF8.GetString(answer).Trim());
                    }
                    catch (Exception err)
                    {
                        ShowStatus("第" + (i + 1) + "筆上傳失敗：" + err.Message);
                    }
                }
            }
            catch (Exception err1)
            {
                ShowStatus("上傳發生錯誤 Error:" + err1.Message);
            }

            ShowStatus("連線完成，請關閉視窗");
        }

        private void ShowStatus(string message)
        {
            lb_ShowStatus.Items.Add(message);
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.lb_ShowStatus = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "連線狀態：";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(110, 126);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "關閉";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // lb_ShowStatus
            // 
            this.lb_ShowStatus.FormattingEnabled = true;
            this.lb_ShowStatus.ItemHeight = 12;
            this.lb_ShowStatus.Location = new System.Drawing.Point(14, 28);
            this.lb_ShowStatus.Name = "lb_ShowStatus";
            this.lb_ShowStatus.Size = new System.Drawing.Size(267, 88);
            this.lb_ShowStatus.TabIndex = 3;
            // 
            // WebUpload
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(294, 160);
            this.Controls.Add(this.lb_ShowStatus);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WebUpload";
            this.Text = "網路代發結果上傳";
            this.Load += new System.EventHandler(this.WebUpload_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
