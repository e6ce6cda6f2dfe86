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
    /// 網路代發結果上傳: the download dialog's status list, over the upload.
    /// </summary>
    public class WebUpload : WebCampaignDownload
    {
        string ConnStr = BlueToothClassLibrary.SysLib.ConnStr();

        public WebUpload()
        {
            this.Name = "WebUpload";
            this.Text = "網路代發結果上傳";
        }

        /// <summary>The vendor site's upload address (appSetting UploadWebCampaignUrl).</summary>
        private static string UploadWebCampaignUrl
        {
            get { return ConfigurationManager.AppSettings["UploadWebCampaignUrl"] ?? "http://www.vendor.example/bluetooth/UploadWebCampaign.aspx"; }
        }

        protected override void WebCampaignDownload_Load(object sender, System.EventArgs e)
        {
            SendDataToServer();
        }

        /// <summary>
        /// Posts each web campaign's counts, with the adapter address and the account, to the
        /// vendor site. Every outcome becomes a line in the status list.
        /// </summary>
        public void SendDataToServer()
        {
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
    }
}
