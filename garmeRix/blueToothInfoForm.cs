/*
 * Loading the form displays Bluetooth adapter details in a list box. It first calls
 * PublicClassSetting.getBlueToothInfoForWinService and then reads the BluetoothDeviceInfo table
 * through OLE DB. Each column is shown as a labelled line, and a single not-detected line is shown
 * when the stored address is the all-zero string. Errors during the query are shown in the list as
 * well, and the OK button closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Data;
namespace garmeRix
{
    public class blueToothInfoForm : System.Windows.Forms.Form
    {
       
        private System.Windows.Forms.Button Okbutton1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox binfolistBox;
        /// <summary> 
        /// 必要的設計工具變數。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Fetched when the form is constructed and used by the Load handler's query.
        /// </summary>
        string ConnStr = BlueToothClassLibrary.SysLib.ConnStr();

        public blueToothInfoForm()
        {
            //
            // Windows Form 設計工具支援的必要項
            //
            InitializeComponent();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(blueToothInfoForm));
            this.Okbutton1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.binfolistBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // Okbutton1
            // 
            resources.ApplyResources(this.Okbutton1, "Okbutton1");
            this.Okbutton1.Name = "Okbutton1";
            this.Okbutton1.UseVisualStyleBackColor = true;
            this.Okbutton1.Click += new System.EventHandler(this.Okbutton1_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // binfolistBox
            // 
            this.binfolistBox.FormattingEnabled = true;
            resources.ApplyResources(this.binfolistBox, "binfolistBox");
            this.binfolistBox.Name = "binfolistBox";
            // 
            // blueToothInfoForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.binfolistBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Okbutton1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "blueToothInfoForm";
            this.Load += new System.EventHandler(this.blueToothInfoForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Resets the cursor, then sets DialogResult, which closes the modal form with OK.
        /// </summary>
        private void Okbutton1_Click(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.Default;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        private void blueToothInfoForm_Load(object sender, System.EventArgs e)
        {

            // Runs before the query and outside the try, so its exceptions leave the Load handler
            // instead of being shown in the list.
            garmeRix.PublicClassSetting.getBlueToothInfoForWinService();

            // Created before the try so the finally can close it on every path.
            System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(ConnStr);
            try
            {
                // These start empty, so with no rows the address stays "", which is not the
                // all-zero string, and nine lines with empty values are shown.
                string BT_Name = "";
                string BT_LmpSubversion = "";
                string BT_Mac_Address = "";
                string BT_Status = "";
                string BT_Software_Stack = "";
                string BT_Mode = "";
                string BT_ClassOfDevice = "";
                string BT_Device = "";
                string BT_Manufacture = "";

                conn.Open();

                System.Data.OleDb.OleDbCommand cmdSql = new System.Data.OleDb.OleDbCommand();
                cmdSql.Connection = conn;
                cmdSql.CommandText = "select BT_Name,BT_LmpSubversion,BT_Mac_Address,BT_Status,BT_Software_Stack,BT_Mode,BT_ClassOfDevice,BT_Device,BT_Manufacture from BluetoothDeviceInfo";
                cmdSql.CommandType = System.Data.CommandType.Text;

                System.Data.OleDb.OleDbDataReader dr = cmdSql.ExecuteReader();

                // Each row overwrites the variables, so only the last row read is displayed.
                while (dr.Read())
                {
                    BT_Name = dr["BT_Name"].ToString();
                    BT_LmpSubversion = dr["BT_LmpSubversion"].ToString();
                    BT_Mac_Address = dr["BT_Mac_Address"].ToString();
                    BT_Status = dr["BT_Status"].ToString();
                    BT_Software_Stack = dr["BT_Software_Stack"].ToString();
                    BT_Mode = dr["BT_Mode"].ToString();
                    BT_ClassOfDevice = dr["BT_ClassOfDevice"].ToString();
                    BT_Device = dr["BT_Device"].ToString();
                    BT_Manufacture = dr["BT_Manufacture"].ToString();
                }
                
                dr.Close();
                conn.Close();

                // Only the all-zero address produces the not-detected line.
                if (BT_Mac_Address != "000000000000")
                {
                    binfolistBox.DisplayMember = "BlueTooth Info";

                    binfolistBox.Items.Add(string.Format("Name: " + BT_Name));
                    binfolistBox.Items.Add(string.Format("LmpSubversion: " + BT_LmpSubversion));
                    // The C format specifier has no effect on a string argument, so the address is
                    // printed as stored.
                    binfolistBox.Items.Add(string.Format("Radio, address: {0:C}", BT_Mac_Address));
                    binfolistBox.Items.Add(string.Format("Status: " + BT_Status));
                    binfolistBox.Items.Add(string.Format("Software Stack: " + BT_Software_Stack));
                    binfolistBox.Items.Add(string.Format("Mode: " + BT_Mode));
                    binfolistBox.Items.Add(string.Format("ClassOfDevice: " + BT_ClassOfDevice));
                    binfolistBox.Items.Add(string.Format("Device: " + BT_Device));
                    binfolistBox.Items.Add(string.Format("Manufacture: " + BT_Manufacture));
                }
                else
                {
                    binfolistBox.Items.Add("未偵測到藍芽裝置！");
                }
            }
            catch (Exception err)
            {
                // Any failure opening, querying or reading is shown with its message; lines added
                // before the failure remain.
                binfolistBox.Items.Add("偵測藍芽裝錯誤:" + err.Message);
            }
            finally
            {
                // Closing an already closed connection has no effect, so this is harmless after
                // the Close above.
                conn.Close();
            }
        }
    }
}
