// STAND-IN for JRO (Jet and Replication Objects), the COM library whose JetEngine compacts a Jet
// database. Mono has no COM and no Jet: the database is SQLite here (see OleDb.cs), and a compacted
// copy is written with VACUUM INTO.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace JRO
{
    public class JetEngine
    {
        /// <summary>Writes a compacted copy of the source database to the destination; both are Jet connection strings.</summary>
        public void CompactDatabase(string SourceConnection, string Destconnection)
        {
            using (SqliteConnection source = new SqliteConnection("Data Source=" + DataSource(SourceConnection)))
            {
                source.Open();
                using (SqliteCommand command = new SqliteCommand("VACUUM INTO ?", source))
                {
                    command.Parameters.Add(new SqliteParameter { Value = DataSource(Destconnection) });
                    command.ExecuteNonQuery();
                }
            }
        }

        private static string DataSource(string connection)
        {
            return (string)new DbConnectionStringBuilder { ConnectionString = connection }["Data Source"];
        }
    }
}
