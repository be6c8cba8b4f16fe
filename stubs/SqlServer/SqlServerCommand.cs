// Stand-in for a SQL Server command: it takes SqlClient's parameters and hands the statement on to SQLite, rewriting only what SQLite lacks.
namespace SqlServer
{
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Mono.Data.Sqlite;

    /// <summary>
    /// A SQL Server command on a <see cref="SqlServerConnection"/>.
    /// </summary>
    public class SqlServerCommand : DbCommand
    {
        /// <summary>
        /// The parameters: SqlClient's own collection, as a SQL Server command holds them.
        /// </summary>
        private readonly SqlParameterCollection parameters = new SqlCommand().Parameters;

        /// <inheritdoc/>
        public override string CommandText { get; set; }

        /// <inheritdoc/>
        public override int CommandTimeout { get; set; }

        /// <inheritdoc/>
        public override CommandType CommandType { get; set; }

        /// <inheritdoc/>
        public override bool DesignTimeVisible { get; set; }

        /// <inheritdoc/>
        public override UpdateRowSource UpdatedRowSource { get; set; }

        /// <inheritdoc/>
        protected override DbConnection DbConnection { get; set; }

        /// <inheritdoc/>
        protected override DbParameterCollection DbParameterCollection
        {
            get { return this.parameters; }
        }

        /// <inheritdoc/>
        protected override DbTransaction DbTransaction { get; set; }

        /// <inheritdoc/>
        public override void Cancel()
        {
        }

        /// <inheritdoc/>
        public override void Prepare()
        {
        }

        /// <inheritdoc/>
        public override int ExecuteNonQuery()
        {
            return this.ToSqlite().ExecuteNonQuery();
        }

        /// <inheritdoc/>
        public override object ExecuteScalar()
        {
            return this.ToSqlite().ExecuteScalar();
        }

        /// <inheritdoc/>
        protected override DbParameter CreateDbParameter()
        {
            return new SqlParameter();
        }

        /// <inheritdoc/>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return this.ToSqlite().ExecuteReader(behavior);
        }

        /// <summary>
        /// The statement as SQLite runs it: <c>ISNULL(a, b)</c> as <c>IFNULL(a, b)</c> (SQLite reads ISNULL as an operator), and the schemas
        /// that it names attached, those of a comma-separated list of tables too.
        /// </summary>
        /// <returns>The SQLite command</returns>
        private SqliteCommand ToSqlite()
        {
            string sql = Regex.Replace(this.CommandText, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
            string table = @"(?:\[?(?<schema>\w+)\]?\s*\.\s*)?\[?\w+\]?(?:\s+(?:AS\s+)?\w+)?";
            SqliteCommand command = ((SqlServerConnection)this.Connection).CreateSqliteCommand(
                Regex.Matches(sql, @"\b(?:FROM|INTO|UPDATE|JOIN|TABLE)\s+" + table + @"(?:\s*,\s*" + table + ")*", RegexOptions.IgnoreCase).Cast<Match>()
                    .SelectMany(match => match.Groups["schema"].Captures.Cast<Capture>()).Select(capture => capture.Value));
            command.CommandText = sql;
            command.CommandTimeout = this.CommandTimeout;
            foreach (SqlParameter parameter in this.parameters)
            {
                command.Parameters.Add(new SqliteParameter(parameter.ParameterName, parameter.Value));
            }

            return command;
        }
    }
}
