/*
 * Loading the form downloads campaign data from a web server and shows its progress in a status
 * list. DownloadCampaign sends the adapter id and the URL-encoded account to the download URL and
 * parses the XML reply. For each child of the document's second top-level node, it reads the named
 * fields. When all required fields are present, it saves the linked file under a DownloadWebFile
 * folder and inserts a Campaign row through OLE DB. Otherwise it reports the server's status
 * message or an incomplete-data line. Every step appends a line through ShowStatus, and the close
 * button only sets DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Net;
using System.Xml;
using System.IO;

namespace garmeRix
{
    /// <summary>
    /// 網路代發資料下載
    /// </summary>
    public class WebCampaignDownload : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ListBox lb_ShowStatus;
        /// <summary> 
        /// 必要的設計工具變數。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Read once when the form is constructed and reused for every insert in DownloadCampaign.
        /// </summary>
        string ConnStr = BlueToothClassLibrary.SysLib.ConnStr();

        public WebCampaignDownload()
        {
            //
            // Windows Form 設計工具支援的必要項
            //
            InitializeComponent();
        }



        /// <summary>
        /// Wired to the Load event in InitializeComponent, so the whole download runs synchronously
        /// before the form is first shown.
        /// </summary>
        protected virtual void WebCampaignDownload_Load(object sender, System.EventArgs e)
        {
            Control.CheckForIllegalCrossThreadCalls = false;

            DownloadCampaign(); //開始連線抓取代發資料
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a single-quoted SQL literal, e.g.
        /// O'Neil becomes O''Neil.
        /// </summary>
        private static string SqlText(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Exceptions outside the per-campaign try fall to the outer catch, so the closing status
        /// line and Focus still run on every path.
        /// </summary>
        private void DownloadCampaign()
        {
            // Starts each run with an empty log.
            lb_ShowStatus.Items.Clear();

            try
            {
                string thisBTMacID = BlueToothClassLibrary.SysLib.getBlueToothMacID();
                string actMail = garmeRix.Properties.Settings.Default.SMSGO_ID;
                // The adapter id and the URL-encoded account are appended to the query string.
                string urlStr = BlueToothClassLibrary.SysLib.DownloadWebCampaignUrl + "?BTMacID=" + thisBTMacID + "&Account=" + Uri.EscapeDataString(actMail);

                // The request is sent only when the adapter id differs from the all-zero string;
                // otherwise the list just gets the prompt below.
                if (thisBTMacID != "000000000000")
                {

                    WebRequest request = WebRequest.Create(urlStr);
                    // GetResponse blocks until the server answers; a network or HTTP error throws
                    // into the outer catch, which shows the exception message.
                    WebResponse response = request.GetResponse();
                    ShowStatus("連結遠端伺服器");


                    //判斷網頁上存在資料才寫入檔案，否則不進行任何動作。
                    if (response.ContentLength > 0)
                    {
                        ShowStatus("準備下載");
                        Stream reader = response.GetResponseStream();
                        try
                        {
                            // Counts every campaign node, skipped or failed ones included, so the
                            // N in a success message is the node's position starting at 1.
                            int index = 1;
                            System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
                            // With no resolver, Load does not fetch external DTDs or entities
                            // named in the response.
                            xDoc.XmlResolver = null;
                            xDoc.Load(reader);

                            // Index 1 is taken as the root element after an XML declaration; if
                            // the document has no second top-level node, this access fails and the
                            // catch at the end reports a download error.
                            XmlNodeList xNodeCampaignList = xDoc.ChildNodes[1].ChildNodes;

                            foreach (XmlNode xNodeCampaign in xNodeCampaignList)
                            {
                                XmlNodeList xChildNodeCampaign = xNodeCampaign.ChildNodes;

                                string Campaign_id, Campaign_name, Campaign_file_url, Campaign_send_number, Campaign_send_time_start, Campaign_send_time_end, Campaign_send_type, Campaign_in_day, Campaign_in_min, Campaign_status_code,Campaign_status_message;
                                // Send type, day count and minute count fall back to "once", "30"
                                // and "10" when the node lacks them; the other fields stay empty
                                // to mark them missing.
                                Campaign_id = ""; Campaign_name = ""; Campaign_file_url = ""; Campaign_send_number = ""; Campaign_send_time_start = ""; Campaign_send_time_end = ""; Campaign_send_type = "once"; Campaign_in_day = "30"; Campaign_in_min = "10";
                                Campaign_status_code = ""; Campaign_status_message = "";

                                // Names must match exactly; unknown elements are ignored and a
                                // repeated element keeps its last value.
                                foreach (XmlNode xNode in xChildNodeCampaign)
                                {
                                    if (xNode.Name == "Campaign_id")
                                    { Campaign_id = xNode.InnerText; }
                                    else if (xNode.Name == "Campaign_name")
                                    { Campaign_name = xNode.InnerText; }
                                    else if (xNode.Name == "Campaign_file_url")
                                    { Campaign_file_url = xNode.InnerText; }
                                    else if (xNode.Name == "Campaign_send_number")
                                    { Campaign_send_number = xNode.InnerText; }
                                    else if (xNode.Name == "Campaign_send_time_start")
                                    { Campaign_send_time_start = xNode.InnerText; }
                                    else if (xNode.Name == "Campaign_send_time_end")
                                    { Campaign_send_time_end = xNode.InnerText; }
                                    else if (xNode.Name == "Campaign_send_type")
                                    { Campaign_send_type = xNode.InnerText; }
                                    else if (xNode.Name == "Campaign_in_day")
                                    { Campaign_in_day = xNode.InnerText; }
                                    else if (xNode.Name == "Campaign_in_min")
                                    { Campaign_in_min = xNode.InnerText; }
                                    else if (xNode.Name == "Campaign_status_code")
                                    { Campaign_status_code = xNode.InnerText; }
                                    else if (xNode.Name == "Campaign_status_message")
                                    { Campaign_status_message = xNode.InnerText; }
                                }


                                // These six fields must be non-empty before anything is downloaded
                                // or written.
                                if (Campaign_id != "" && Campaign_name != "" && Campaign_file_url != "" && Campaign_send_number != "" && Campaign_send_time_start != "" && Campaign_send_time_end != "")
                                {
                                    try
                                    {
                                        DateTime dtS, dtE;
                                        // Parsing uses the current culture; an unparsable value
                                        // throws and the catch below reports this campaign as
                                        // failed while the loop goes on.
                                        dtS = Convert.ToDateTime(Campaign_send_time_start);
                                        dtE = Convert.ToDateTime(Campaign_send_time_end);

                                        string startDate, endDate, startHour, endHour;

                                        startDate = dtS.ToString("yyyy/MM/dd");
                                        endDate = dtE.ToString("yyyy/MM/dd");

                                        // Only the hour is kept, without a leading zero: a start
                                        // of 14:35 gives "14:00" and 9:05 gives "9:00".
                                        startHour = dtS.Hour.ToString() + ":00";
                                        endHour = dtE.Hour.ToString() + ":00";

                                        //-------------------------------------------
                                        //進行檔案下載
                                        WebClient client = new WebClient();

                                        // The local name is the last segment of the URL, so two
                                        // campaigns whose URLs end in the same name share one path
                                        // and the later download replaces the earlier file.
                                        string fileName = Path.GetFileName(Campaign_file_url);

                                        string DirPath = Application.StartupPath + "\\DownloadWebFile";
                                        string LFilePath = DirPath + "\\" + fileName;

                                        // Ensures the target folder exists before DownloadFile
                                        // writes into it.
                                        if (!Directory.Exists(DirPath))
                                        {
                                            Directory.CreateDirectory(DirPath);
                                        }

                                        // The file is saved before the insert, so a failed
                                        // download skips the database row for that campaign.
                                        client.DownloadFile(Campaign_file_url, LFilePath);

                                        //連結資料庫，開始寫入資料
                                        string strSql = "insert into Campaign(tx_title,tx_mediaPath,tx_method,tm_start,tm_end,th_start,th_end,in_day,tm_cdate,in_min,in_web,in_web_cid) values('" + SqlText(Campaign_name) + "','" + SqlText(LFilePath) + "','" + SqlText(Campaign_send_type) + "','" + startDate + "','" + endDate + "','" + startHour + "','" + endHour + "','" + SqlText(Campaign_in_day) + "',Now(),'" + SqlText(Campaign_in_min) + "',1,'" + SqlText(Campaign_id) + "')";


                                        // The insert built above stores the local file path and
                                        // stamps tm_cdate with the database's Now(). It also sets
                                        // in_web to 1 and keeps the server's campaign id in
                                        // in_web_cid. A new connection is opened for each campaign
                                        // and closed after its one command.
                                        System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection();
                                        conn.ConnectionString = ConnStr;
                                        conn.Open();

                                        System.Data.OleDb.OleDbCommand cmdSql = new System.Data.OleDb.OleDbCommand();

                                        cmdSql.Connection = conn;
                                        cmdSql.CommandText = strSql;
                                        cmdSql.CommandType = System.Data.CommandType.Text;

                                        // The finally closes the connection even when the insert
                                        // throws; the exception then reaches the catch below and
                                        // the campaign is reported as failed.
                                        try
                                        {
                                            cmdSql.ExecuteNonQuery();
                                        }
                                        finally
                                        {
                                            conn.Close();
                                        }

                                        ShowStatus("第" + index.ToString() + "筆下載成功");
                                    }
                                    catch 
                                    {
                                        ShowStatus("發生錯誤，下載失敗");
                                    }                             

                                }
                                else if (Campaign_status_code != "" && Campaign_status_message != "")
                                {
                                    // A node missing required fields but carrying both a status
                                    // code and a message shows the server's message instead.
                                    ShowStatus(Campaign_status_message);                                
                                }
                                else
                                {
                                    // Reached when required fields are missing and no complete
                                    // status pair was sent.
                                    ShowStatus("資料不全，下載失敗");                              
                                }                             

                                // Advanced for every node whatever its outcome.
                                index++;
                            }

                        }
                        catch
                        {
                            // Catches load or parse failures of the whole document; any nodes not
                            // yet handled are then left unprocessed.
                            ShowStatus("下載發生錯誤，請稍後再試");
                        }

                    }
                    else
                    {
                        // Also reached when the response has no Content-Length header, since
                        // ContentLength is then -1.
                        ShowStatus("目前無資料可下載");
                    }
                    response.Close();

                }
                else
                {
                    ShowStatus("請先插上藍芽裝置");
                }

            }
            catch (Exception err1)
            {
                // Covers failures reading the id, building the URL or getting the response, and
                // shows the exception text.
                ShowStatus("目前無資料可下載 Error:" + err1.Message);
            }

            // Runs after every path, errors included, so the log always ends with this line.
            ShowStatus("連線完成，請關閉視窗");
            this.Focus();
        }
        /// <summary>
        /// Appends one line to the status list; protected so a subclass can add its own lines.
        /// </summary>
        protected void ShowStatus(string message)
        {
            lb_ShowStatus.Items.Add(message);        
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it and makes ShowDialog return OK.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }


 


        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form 設計工具產生的程式碼
        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改這個方法的內容。
        /// </summary>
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
            // WebCampaignDownload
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
            this.Name = "WebCampaignDownload";
            this.Text = "網路代發資料下載";
            this.Load += new System.EventHandler(this.WebCampaignDownload_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
