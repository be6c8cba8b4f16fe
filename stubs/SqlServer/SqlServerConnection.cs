// Stand-in for a SQL Server database: a connection that keeps the database in a SQLite file and each schema that the SQL names in a SQLite file beside it.
namespace SqlServer
{
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.IO;
    using Mono.Data.Sqlite;

    /// <summary>
    /// A connection to a SQL Server database, kept in SQLite: a schema (as <c>dbo</c> in <c>dbo.T_ST_Order</c>) is a SQLite database attached under its name.
    /// </summary>
    public class SqlServerConnection : DbConnection
    {
        /// <summary>
        /// The SQLite connection that runs the statements.
        /// </summary>
        private readonly SqliteConnection connection;

        /// <summary>
        /// The SQLite file of the database.
        /// </summary>
        private readonly string databaseFile;

        /// <summary>
        /// The schemas attached since the connection was opened.
        /// </summary>
        private readonly HashSet<string> attached = new HashSet<string>();

        /// <summary>
        /// A connection to the database in that SQLite file; the schemas are kept beside it, as <c>Store.dbo.db</c> beside <c>Store.db</c>.
        /// </summary>
        /// <param name="databaseFile">The SQLite file</param>
        public SqlServerConnection(string databaseFile)
        {
            this.connection = new SqliteConnection("Data Source=" + databaseFile);
            this.databaseFile = databaseFile;
        }

        /// <inheritdoc/>
        public override string ConnectionString
        {
            get { return this.connection.ConnectionString; }
            set { this.connection.ConnectionString = value; }
        }

        /// <inheritdoc/>
        public override string Database
        {
            get { return Path.GetFileNameWithoutExtension(this.databaseFile); }
        }

        /// <inheritdoc/>
        public override string DataSource
        {
            get { return this.databaseFile; }
        }

        /// <inheritdoc/>
        public override string ServerVersion
        {
            get { return this.connection.ServerVersion; }
        }

        /// <inheritdoc/>
        public override ConnectionState State
        {
            get { return this.connection.State; }
        }

        /// <inheritdoc/>
        public override void ChangeDatabase(string databaseName)
        {
            this.connection.ChangeDatabase(databaseName);
        }

        /// <inheritdoc/>
        public override void Open()
        {
            this.attached.Clear();
            this.connection.Open();
        }

        /// <inheritdoc/>
        public override void Close()
        {
            this.connection.Close();
        }

        /// <inheritdoc/>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return this.connection.BeginTransaction(isolationLevel);
        }

        /// <inheritdoc/>
        protected override DbCommand CreateDbCommand()
        {
            return new SqlServerCommand { Connection = this };
        }

        /// <summary>
        /// A SQLite command on this connection, the schemas that its statements name attached first.
        /// </summary>
        /// <param name="schemas">The schemas the statements name</param>
        /// <returns>The SQLite command</returns>
        internal SqliteCommand CreateSqliteCommand(IEnumerable<string> schemas)
        {
            SqliteCommand command = this.connection.CreateCommand();
            foreach (string schema in schemas)
            {
                if (this.attached.Add(schema.ToLowerInvariant()))
                {
                    command.CommandText = "ATTACH DATABASE @file AS [" + schema + "]";
                    command.Parameters.Add(new SqliteParameter("@file", Path.ChangeExtension(this.databaseFile, schema + Path.GetExtension(this.databaseFile))));
                    command.ExecuteNonQuery();
                    command.Parameters.Clear();
                }
            }

            return command;
        }
    }
}
