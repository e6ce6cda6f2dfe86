namespace garmeRix
{
    /// <summary>
    /// 網路代發統計報表: the local report over the web campaigns (in_web = 1).
    /// </summary>
    public class WebReport : LocalReport
    {
        public WebReport()
        {
            this.Text = "網路代發報表";
            this.Controls["label1"].Text = "發送列表：(資料保留7天)";
        }

        protected override void PrepareSendList(System.Data.OleDb.OleDbCommand cmnd)
        {
            cmnd.CommandText = "select in_cid, tx_title, (in_succ + in_fail) as SendCount, in_succ as SendSuccCount, tm_cdate from Campaign where in_web = ? order by tm_cdate desc";
            cmnd.Parameters.AddWithValue("@in_web", 1);
        }
    }
}
