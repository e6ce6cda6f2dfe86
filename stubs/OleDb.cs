// STAND-IN for the Jet OLE DB provider and database engine (Microsoft.Jet.OLEDB.4.0): Mono has no
// OleDb. These System.Data.OleDb classes carry only the members the program calls and keep the
// database in SQLite through Mono.Data.Sqlite. Their source is compiled into each project that uses
// OleDb, where it takes the place of the framework's types (warning CS0436).
// The program's Jet SQL runs unchanged: Now(), Date() (the local date), DateDiff with 'd' and 'n',
// "select top N", and "?" parameters bound by position. Text written into a DATETIME column becomes
// a date as Jet makes it, read in the current culture (the schema's triggers call jetdate()). A
// database file that doesn't exist yet is made from the schema script BlueTooth.sql beside it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        private static readonly object creating = new object();
        internal SqliteConnection Sqlite;

        static OleDbConnection()
        {
            SqliteFunction.RegisterFunction(typeof(JetNow));
            SqliteFunction.RegisterFunction(typeof(JetDate));
            SqliteFunction.RegisterFunction(typeof(JetDateDiff));
            SqliteFunction.RegisterFunction(typeof(JetDateValue));
        }

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }

        public void Open()
        {
            string path = (string)new DbConnectionStringBuilder { ConnectionString = ConnectionString }["Data Source"];
            lock (creating)
            {
                if (!File.Exists(path))
                {
                    string schema = File.ReadAllText(Path.Combine(Path.GetDirectoryName(path), "BlueTooth.sql"));
                    using (SqliteConnection create = new SqliteConnection("Data Source=" + path))
                    {
                        create.Open();
                        new SqliteCommand(schema, create).ExecuteNonQuery();
                    }
                }
            }
            Sqlite = new SqliteConnection("Data Source=" + path + ";Default Timeout=30");
            Sqlite.Open();
        }

        public void Close()
        {
            if (Sqlite != null)
            {
                Sqlite.Close();
            }
        }
    }

    public class OleDbParameterCollection
    {
        internal readonly List<object> Values = new List<object>();

        /// <summary>Jet binds "?" by position: the name is only a label.</summary>
        public void AddWithValue(string parameterName, object value)
        {
            Values.Add(value);
        }

        public void Clear()
        {
            Values.Clear();
        }
    }

    public class OleDbCommand
    {
        public OleDbConnection Connection { get; set; }
        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

        public int ExecuteNonQuery()
        {
            return ToSqlite().ExecuteNonQuery();
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(ToSqlite().ExecuteReader());
        }

        /// <summary>The command in SQLite's SQL: Jet's "select top N ..." becomes "select ... limit N".</summary>
        internal SqliteCommand ToSqlite()
        {
            string sql = CommandText;
            Match top = Regex.Match(sql, @"^\s*select\s+top\s+(\d+)\s+", RegexOptions.IgnoreCase);
            if (top.Success)
            {
                sql = "select " + sql.Substring(top.Length) + " limit " + top.Groups[1].Value;
            }
            SqliteCommand command = new SqliteCommand(sql, Connection.Sqlite);
            foreach (object value in Parameters.Values)
            {
                command.Parameters.Add(new SqliteParameter { Value = value });
            }
            return command;
        }
    }

    public class OleDbDataReader
    {
        private readonly SqliteDataReader reader;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public bool HasRows
        {
            get { return reader.HasRows; }
        }

        public object this[string name]
        {
            get { return reader[name]; }
        }

        public object this[int ordinal]
        {
            get { return reader[ordinal]; }
        }

        public bool Read()
        {
            return reader.Read();
        }

        public void Close()
        {
            reader.Close();
        }
    }

    public class OleDbDataAdapter
    {
        public OleDbDataAdapter()
        {
        }

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new OleDbCommand { CommandText = selectCommandText, Connection = selectConnection };
        }

        public OleDbCommand SelectCommand { get; set; }

        public int Fill(DataSet dataSet, string srcTable)
        {
            return new SqliteDataAdapter(SelectCommand.ToSqlite()).Fill(dataSet, srcTable);
        }

        public int Fill(DataTable dataTable)
        {
            return new SqliteDataAdapter(SelectCommand.ToSqlite()).Fill(dataTable);
        }
    }

    /// <summary>Dates as Jet keeps them, in the form SQLite compares and sorts as text.</summary>
    internal static class JetDates
    {
        public const string Format = "yyyy-MM-dd HH:mm:ss";

        /// <summary>A date column's value, or text read in the current culture; time alone falls on Jet's day zero, 1899-12-30.</summary>
        public static bool TryParse(object value, out DateTime date)
        {
            if (value is DateTime)
            {
                date = (DateTime)value;
                return true;
            }
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            if (DateTime.TryParseExact(text, Format, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return true;
            }
            if (!DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out date))
            {
                return false;
            }
            if (date.Date == DateTime.MinValue.Date)
            {
                date = new DateTime(1899, 12, 30) + date.TimeOfDay;
            }
            return true;
        }
    }

    [SqliteFunction(Name = "now", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal class JetNow : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return DateTime.Now.ToString(JetDates.Format, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Jet's Date(): today, local time, at midnight.</summary>
    [SqliteFunction(Name = "date", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal class JetDate : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return DateTime.Today.ToString(JetDates.Format, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Jet's DateDiff(interval, date1, date2): the day ('d') or minute ('n') boundaries between them.</summary>
    [SqliteFunction(Name = "DateDiff", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal class JetDateDiff : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime first, second;
            if (!JetDates.TryParse(args[1], out first) || !JetDates.TryParse(args[2], out second))
            {
                return null;
            }
            switch (Convert.ToString(args[0]).ToLowerInvariant())
            {
                case "d":
                    return (long)(second.Date - first.Date).TotalDays;
                case "n":
                    return (long)(Minute(second) - Minute(first)).TotalMinutes;
                default:
                    throw new NotSupportedException("DateDiff interval " + args[0]);
            }
        }

        private static DateTime Minute(DateTime date)
        {
            return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0);
        }
    }

    /// <summary>The value written into a DATETIME column, as Jet stores it; text that is no date stays as it is.</summary>
    [SqliteFunction(Name = "jetdate", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class JetDateValue : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime date;
            if (args[0] == null || args[0] is DBNull || !JetDates.TryParse(args[0], out date))
            {
                return args[0];
            }
            return date.ToString(JetDates.Format, CultureInfo.InvariantCulture);
        }
    }
}
