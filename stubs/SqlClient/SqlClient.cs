// Stand-in for System.Data.SqlClient over SQL Server LocalDB, which runs only on Windows.
// Only what AUUnitConverter.ReadUOMDatabase calls: the database file it attaches is opened
// as an SQLite database through Mono.Data.Sqlite, and each adapter runs its SELECT there.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlConnectionStringBuilder : DbConnectionStringBuilder
    {
        public string DataSource { set { this["Data Source"] = value; } }
        public string AttachDBFilename { set { this["AttachDbFilename"] = value; } }
        public bool IntegratedSecurity { set { this["Integrated Security"] = value; } }
        public string InitialCatalog { set { this["Initial Catalog"] = value; } }
        public int ConnectTimeout { set { this["Connect Timeout"] = value; } }
    }

    public class SqlConnection
    {
        internal SqliteConnection connection;

        public SqlConnection(string connectionString)
        {
            // This stub reads only AttachDbFilename; the other keys are ignored, whereas SqlClient
            // connects through Data Source and honours the rest.
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;

            // the attached file must exist: no new empty database in its place
            SqliteConnectionStringBuilder sqliteBuilder = new SqliteConnectionStringBuilder();
            sqliteBuilder.DataSource = (string)builder["AttachDbFilename"];
            sqliteBuilder.FailIfMissing = true;
            connection = new SqliteConnection(sqliteBuilder.ConnectionString);
        }

        public void Open()
        {
            connection.Open();
        }

        public void Close()
        {
            connection.Close();
        }
    }

    public class SqlDataAdapter
    {
        SqliteDataAdapter adapter;

        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection)
        {
            adapter = new SqliteDataAdapter(selectCommandText, selectConnection.connection);
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            return adapter.Fill(dataSet, srcTable);
        }
    }
}
