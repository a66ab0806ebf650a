// Stand-in for the part of System.Data.OleDb that the forms call: Mono has no OleDb and this machine
// no Jet engine. The file that the connection string's Data Source names is opened as an SQLite
// database through Mono.Data.Sqlite, and created from Application/bravadex.sql, beside the program,
// where it is missing.
namespace System.Data.OleDb
{
    using System;
    using System.IO;
    using Mono.Data.Sqlite;

    public class OleDbConnection
    {
        internal SqliteConnection connection = new SqliteConnection();
        private string path;

        public OleDbConnection(string connectionString)
        {
            System.Data.Common.DbConnectionStringBuilder builder = new System.Data.Common.DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            // |DataDirectory| is the AppDomain's "DataDirectory" value, else the program's folder.
            string directory = AppDomain.CurrentDomain.GetData("DataDirectory") as string;
            if (string.IsNullOrEmpty(directory))
            {
                directory = AppDomain.CurrentDomain.BaseDirectory;
            }
            this.path = ((string)builder["Data Source"]).Replace("|DataDirectory|", directory).Replace('\\', Path.DirectorySeparatorChar);
            this.connection.ConnectionString = "Data Source=" + this.path;
        }

        public System.Data.ConnectionState State
        {
            get { return this.connection.State; }
        }

        public void Open()
        {
            bool missing = !File.Exists(this.path);
            Directory.CreateDirectory(Path.GetDirectoryName(this.path));
            this.connection.Open();
            if (missing)
            {
                string schema = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Application", "bravadex.sql");
                new SqliteCommand(File.ReadAllText(schema), this.connection).ExecuteNonQuery();
            }
        }

        public void Close()
        {
            this.connection.Close();
        }
    }

    public class OleDbCommand
    {
        internal SqliteCommand command;

        public OleDbCommand(string commandText)
        {
            this.command = new SqliteCommand(commandText);
        }

        public OleDbConnection Connection
        {
            set { this.command.Connection = value.connection; }
        }

        public SqliteParameterCollection Parameters
        {
            get { return this.command.Parameters; }
        }

        public int ExecuteNonQuery()
        {
            return this.command.ExecuteNonQuery();
        }
    }

    public class OleDbDataAdapter
    {
        public OleDbCommand SelectCommand { get; set; }

        public OleDbCommand InsertCommand { get; set; }

        public OleDbCommand UpdateCommand { get; set; }

        public int Fill(System.Data.DataSet dataSet)
        {
            return new SqliteDataAdapter(this.SelectCommand.command).Fill(dataSet);
        }

        public int Fill(System.Data.DataSet dataSet, string srcTable)
        {
            return new SqliteDataAdapter(this.SelectCommand.command).Fill(dataSet, srcTable);
        }
    }
}
