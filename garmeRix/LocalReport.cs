/*
 * Shows a report of locally created campaigns, with a lower grid that lists the send records of
 * one chosen campaign. On load, InitialData fills the upper grid from the Campaign table. Clicking
 * a row's details button passes that row's in_cid text to ShowDetailsData, which queries
 * BeamReport and rebinds the lower grid. Both queries open a fresh connection from ConnStr into
 * the shared Conn field and close it once the DataSet is filled. The grids show data only because
 * each column's DataPropertyName matches a column name or alias in the SQL.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;

namespace garmeRix
{
    /// <summary>
    /// 本機發送統計報表
    /// </summary>
    public class LocalReport : System.Windows.Forms.Form
    {
        private System.Windows.Forms.DataGridView dataGridView_SendDetail;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DataGridView dataGridView_SendList;

        /// <summary>
        /// Field initializers run before the constructor body, so the connection string is read
        /// once per form instance and reused by every query.
        /// </summary>
        string ConnStr = BlueToothClassLibrary.SysLib.ConnStr();
        private System.Windows.Forms.DataGridViewTextBoxColumn SentName;
        private System.Windows.Forms.DataGridViewTextBoxColumn SentBlueID;
        private System.Windows.Forms.DataGridViewTextBoxColumn StatusCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn LastSeen;
        private System.Windows.Forms.DataGridViewTextBoxColumn in_cid;
        private System.Windows.Forms.DataGridViewTextBoxColumn tx_title;
        /// <summary>
        /// Binds to the SQL alias SendCount rather than a table column, so renaming the alias in
        /// the query empties this column.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn sendcount;
        private System.Windows.Forms.DataGridViewTextBoxColumn sendsucccount;
        private System.Windows.Forms.DataGridViewTextBoxColumn tm_cdate;
        /// <summary>
        /// Has no DataPropertyName; its cells carry only the button text and act as the click
        /// target that loads the details.
        /// </summary>
        private System.Windows.Forms.DataGridViewButtonColumn show_details;
        /// <summary> 
        /// 必要的設計工具變數。
        /// </summary>
        private System.ComponentModel.IContainer components;

        public LocalReport()
        {
            //
            // Windows Form 設計工具支援的必要項
            //
            InitializeComponent();
        }

     

        /// <summary>
        /// This is reassigned on every query, so it only ever refers to the most recent connection.
        /// </summary>
        private System.Data.OleDb.OleDbConnection Conn;


        private void LocalReport_Load(object sender, System.EventArgs e)
        {
            InitialData();
        }

        /// <summary>
        /// Loads only local campaigns (in_web = 0), newest first. Web-downloaded rows are excluded
        /// because the download form inserts them with in_web = 1.
        /// </summary>
        private void InitialData()
        {
            Conn = new System.Data.OleDb.OleDbConnection(ConnStr);
            // The connection is opened outside the try block, so an exception from Open leaves the
            // method before any grid is bound.
            Conn.Open();
            // SendCount is derived as succ + fail. For example, 7 successes and 3 failures show 10
            // total and 7 successful. If either column is NULL, the sum is NULL and the cell shows
            // blank.
            string SQLString = "select in_cid, tx_title, (in_succ + in_fail) as SendCount, in_succ as SendSuccCount, tm_cdate from Campaign where in_web = 0 order by tm_cdate desc";

            System.Data.OleDb.OleDbCommand cmnd = new System.Data.OleDb.OleDbCommand();
            cmnd.Connection = Conn;
            cmnd.CommandText = SQLString;
            cmnd.CommandType = System.Data.CommandType.Text;
            // Runs after the default query text is set and before the adapter takes the command,
            // so an override can replace CommandText or add parameters. Any columns it selects
            // must still match the grid's DataPropertyName values.
            PrepareSendList(cmnd);

            DataSet dsData = new DataSet();
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmnd);

            // The table name given here must match DataMember below, or the grid binds to nothing.
            try
            {
                // Fill is given a connection that is already open, and it leaves that connection
                // open, so the finally block is what closes it.
                adapter.Fill(dsData, "tb_Campaign");
            }
            finally
            {
                //強迫關閉連線 
                Conn.Close();
            }

            //顯示資料 
            dataGridView_SendList.AutoGenerateColumns = false;
            // With AutoGenerateColumns off, only the designer columns appear, and each is filled
            // from the DataSet column its DataPropertyName names.
            dataGridView_SendList.DataSource = dsData;
            dataGridView_SendList.DataMember = "tb_Campaign";

        }

        /// <summary>
        /// Lets a report over other campaigns change the list's query.
        /// </summary>
        protected virtual void PrepareSendList(System.Data.OleDb.OleDbCommand cmnd)
        {
        }

        /// <summary>
        /// Fills the detail grid with the BeamReport rows of one campaign. An empty result still
        /// rebinds the grid, which clears any previously shown rows, and then pops a notice.
        /// </summary>
        private void ShowDetailsData(string in_cid)
        {
            // Each call replaces Conn with a new connection, so repeated clicks never reuse one
            // left by an earlier query.
            Conn = new System.Data.OleDb.OleDbConnection(ConnStr);
            Conn.Open();

            string SQLString = "select SentName, SentBlueID, StatusCode, LastSeen from BeamReport where in_cid = ?";

            System.Data.OleDb.OleDbCommand cmnd = new System.Data.OleDb.OleDbCommand();
            cmnd.Connection = Conn;
            cmnd.CommandText = SQLString;
            cmnd.CommandType = System.Data.CommandType.Text;
            long cid;
            // The id arrives as grid text. When it parses as a number it is passed as a long, so
            // the OleDb parameter gets a numeric type. Otherwise the raw string is passed.
            object cidValue = long.TryParse(in_cid, out cid) ? (object)cid : in_cid;
            // OleDb binds by position to the "?" marker. The parameter name is only a label.
            cmnd.Parameters.AddWithValue("@in_cid", cidValue);

            DataSet dsData = new DataSet();
            System.Data.OleDb.OleDbDataAdapter adapter = new System.Data.OleDb.OleDbDataAdapter(cmnd);

            try
            {
                adapter.Fill(dsData, "tb_SendDetail");
            }
            finally
            {
                //強迫關閉連線 
                Conn.Close();
            }

            //顯示資料 
            dataGridView_SendDetail.AutoGenerateColumns = false;
            // Rebinding to a new DataSet replaces the rows from the previously selected campaign.
            dataGridView_SendDetail.DataSource = dsData;
            dataGridView_SendDetail.DataMember = "tb_SendDetail";

            // The message text covers both the case where no sends were made and the case where
            // the details were already purged.
            if (dsData.Tables["tb_SendDetail"].Rows.Count == 0)
            {

                // The box appears after the grid has already been rebound, so the empty grid is
                // visible behind it.
                MessageBox.Show("無任何資料或明細已清除！");

            }

        }


 


        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // True only for an explicit Dispose call. On the finalizer path the designer
            // components are left alone.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // Runs on both paths, so the form's own handle and controls are released either way.
            base.Dispose( disposing );
        }

        #region Windows Form 設計工具產生的程式碼
        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView_SendDetail = new System.Windows.Forms.DataGridView();
            this.SentName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SentBlueID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StatusCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LastSeen = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.dataGridView_SendList = new System.Windows.Forms.DataGridView();
            this.in_cid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tx_title = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sendcount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sendsucccount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tm_cdate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.show_details = new System.Windows.Forms.DataGridViewButtonColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_SendDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_SendList)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView_SendDetail
            // 
            this.dataGridView_SendDetail.AllowUserToAddRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_SendDetail.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView_SendDetail.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_SendDetail.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SentName,
            this.SentBlueID,
            this.StatusCode,
            this.LastSeen});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView_SendDetail.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView_SendDetail.Location = new System.Drawing.Point(12, 214);
            this.dataGridView_SendDetail.Name = "dataGridView_SendDetail";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_SendDetail.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView_SendDetail.RowHeadersVisible = false;
            this.dataGridView_SendDetail.RowTemplate.Height = 20;
            this.dataGridView_SendDetail.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_SendDetail.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_SendDetail.Size = new System.Drawing.Size(668, 274);
            this.dataGridView_SendDetail.TabIndex = 7;
            // 
            // SentName
            // 
            this.SentName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.SentName.DataPropertyName = "SentName";
            this.SentName.HeaderText = "裝備名稱";
            this.SentName.Name = "SentName";
            this.SentName.ReadOnly = true;
            // 
            // SentBlueID
            // 
            this.SentBlueID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.SentBlueID.DataPropertyName = "SentBlueID";
            this.SentBlueID.HeaderText = "裝備代碼";
            this.SentBlueID.Name = "SentBlueID";
            this.SentBlueID.ReadOnly = true;
            // 
            // StatusCode
            // 
            this.StatusCode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.StatusCode.DataPropertyName = "StatusCode";
            this.StatusCode.HeaderText = "狀態值";
            this.StatusCode.Name = "StatusCode";
            this.StatusCode.ReadOnly = true;
            // 
            // LastSeen
            // 
            this.LastSeen.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.LastSeen.DataPropertyName = "LastSeen";
            this.LastSeen.HeaderText = "發送時間";
            this.LastSeen.Name = "LastSeen";
            this.LastSeen.ReadOnly = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(145, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "發送列表：(資料保留30天)";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 199);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 6;
            this.label2.Text = "發送明細";
            // 
            // dataGridView_SendList
            // 
            this.dataGridView_SendList.AllowUserToAddRows = false;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_SendList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridView_SendList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_SendList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.in_cid,
            this.tx_title,
            this.sendcount,
            this.sendsucccount,
            this.tm_cdate,
            this.show_details});
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView_SendList.DefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridView_SendList.Location = new System.Drawing.Point(12, 26);
            this.dataGridView_SendList.Name = "dataGridView_SendList";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_SendList.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridView_SendList.RowHeadersVisible = false;
            this.dataGridView_SendList.RowTemplate.Height = 20;
            this.dataGridView_SendList.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView_SendList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_SendList.Size = new System.Drawing.Size(668, 157);
            this.dataGridView_SendList.TabIndex = 5;
            this.dataGridView_SendList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_SendList_CellContentClick);
            // 
            // in_cid
            // 
            this.in_cid.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.in_cid.DataPropertyName = "in_cid";
            this.in_cid.HeaderText = "編號";
            this.in_cid.Name = "in_cid";
            this.in_cid.ReadOnly = true;
            this.in_cid.Width = 54;
            // 
            // tx_title
            // 
            this.tx_title.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.tx_title.DataPropertyName = "tx_title";
            this.tx_title.HeaderText = "發送標題";
            this.tx_title.Name = "tx_title";
            this.tx_title.ReadOnly = true;
            // 
            // sendcount
            // 
            this.sendcount.DataPropertyName = "SendCount";
            this.sendcount.HeaderText = "總筆數";
            this.sendcount.Name = "sendcount";
            this.sendcount.ReadOnly = true;
            // 
            // sendsucccount
            // 
            this.sendsucccount.DataPropertyName = "SendSuccCount";
            this.sendsucccount.HeaderText = "成功筆數";
            this.sendsucccount.Name = "sendsucccount";
            this.sendsucccount.ReadOnly = true;
            // 
            // tm_cdate
            // 
            this.tm_cdate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.tm_cdate.DataPropertyName = "tm_cdate";
            this.tm_cdate.HeaderText = "設定時間";
            this.tm_cdate.Name = "tm_cdate";
            this.tm_cdate.ReadOnly = true;
            this.tm_cdate.Width = 78;
            // 
            // show_details
            // 
            this.show_details.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.show_details.HeaderText = "詳細資料";
            this.show_details.Name = "show_details";
            this.show_details.Text = "詳細資料";
            this.show_details.UseColumnTextForButtonValue = true;
            this.show_details.Width = 59;
            // 
            // LocalReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(692, 498);
            this.Controls.Add(this.dataGridView_SendDetail);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dataGridView_SendList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LocalReport";
            this.Text = "本店發送報表";
            this.Load += new System.EventHandler(this.LocalReport_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_SendDetail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_SendList)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Fires for clicks in any cell, so it first checks for the button column and ignores the
        /// header row (RowIndex -1).
        /// </summary>
        private void dataGridView_SendList_CellContentClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            // The column is looked up by its Name, so this string must stay equal to the
            // designer's Name for show_details.
            if (e.ColumnIndex == dataGridView_SendList.Columns["show_details"].Index)
            {
                if (e.RowIndex != -1)
                {
                    // Reads the id from the clicked row's in_cid column. A DBNull value turns into
                    // "" through ToString, which the check below skips.
                    DataGridViewCell dr = dataGridView_SendList["in_cid", e.RowIndex];

                    // A campaign with an empty id is skipped, so no detail query is made for it.
                    if (dr.Value.ToString() != "")
                    {

                        // Passes the text form of the id, and ShowDetailsData turns it back into a
                        // number when it parses.
                        this.ShowDetailsData(dr.Value.ToString());
                        
                    }
                    
             
                    
                }
            }
        }




    }
}
