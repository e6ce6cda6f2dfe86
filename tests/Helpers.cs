using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Reflection;
using BlueToothClassLibrary;

namespace Tests
{
    /// <summary>The program's database, through the same provider as the program.</summary>
    static class Db
    {
        static T With<T>(string sql, object[] values, Func<OleDbCommand, T> use)
        {
            OleDbConnection conn = new OleDbConnection(SysLib.ConnStr());
            conn.Open();
            try
            {
                OleDbCommand command = new OleDbCommand { Connection = conn, CommandText = sql };
                foreach (object value in values)
                {
                    command.Parameters.AddWithValue("@p", value);
                }
                return use(command);
            }
            finally
            {
                conn.Close();
            }
        }

        public static void Exec(string sql, params object[] values)
        {
            With(sql, values, command => command.ExecuteNonQuery());
        }

        public static DataTable Rows(string sql, params object[] values)
        {
            return With(sql, values, command =>
            {
                DataTable table = new DataTable();
                new OleDbDataAdapter(command).Fill(table);
                return table;
            });
        }

        public static string[] Column(string sql, params object[] values)
        {
            // Returns the first column of each row as text; a query with no rows gives an empty
            // array.
            return Rows(sql, values).Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray();
        }

        public static void Clear()
        {
            foreach (string table in new[] { "Campaign", "BeamResult", "BeamReport", "BeamProcessQ", "BluetoothSendStatus", "BluetoothDeviceListView", "BluetoothDeviceInfo", "IgnoreList" })
            {
                Exec("delete from " + table);
            }
        }

        /// <summary>A local campaign; returns its id.</summary>
        public static string Campaign(string title, string media, string method = "once", string day = "30", string min = "10", int web = 0, int endDays = 7)
        {
            // The campaign runs from yesterday until endDays after today, 09:00 to 18:00. On day D
            // with endDays 7, tm_start is D-1 and tm_end is D+7, so the campaign is active today.
            Exec("insert into Campaign (tx_title, tx_mediaPath, tx_method, tm_start, tm_end, th_start, th_end, in_day, in_min, in_web) values (?,?,?,?,?,?,?,?,?,?)",
                title, media, method, DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), DateTime.Today.AddDays(endDays).ToString("yyyy-MM-dd"), "09:00:00", "18:00:00", day, min, web);
            // Takes the highest in_cid as the row just inserted.
            return Column("select max(in_cid) from Campaign")[0];
        }

        public static string Ago(TimeSpan time)
        {
            return (DateTime.Now - time).ToString("yyyy-MM-dd HH:mm:ss");
        }
    }

    /// <summary>The Bluetooth stand-in's radio file in the program's folder.</summary>
    static class Radio
    {
        public static string Folder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static void Write(params string[] lines)
        {
            File.WriteAllLines(Path.Combine(Folder, "BlueToothRadio.txt"), lines);
        }

        public static void None()
        {
            File.Delete(Path.Combine(Folder, "BlueToothRadio.txt"));
        }
    }

    /// <summary>Reaches the private members that the running program reaches through its own calls.</summary>
    static class Private
    {
        const BindingFlags Flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        public static object Call(object target, string method, params object[] args)
        {
            // Takes the first method with that name and argument count; overloads with equal
            // counts are not told apart.
            MethodInfo info = target.GetType().GetMethods(Flags).First(m => m.Name == method && m.GetParameters().Length == args.Length);
            try
            {
                return info.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the invoked method's own exception with its stack, not
                // TargetInvocationException.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static FieldInfo Field(object target, string field)
        {
            Type type = target.GetType();
            // Walks up the base types, because GetField does not return private fields declared on
            // a base class.
            while (type.GetField(field, Flags) == null)
            {
                type = type.BaseType;
            }
            return type.GetField(field, Flags);
        }

        public static void Set(object target, string field, object value)
        {
            Field(target, field).SetValue(target, value);
        }

        public static T Get<T>(object target, string field)
        {
            return (T)Field(target, field).GetValue(target);
        }
    }
}
