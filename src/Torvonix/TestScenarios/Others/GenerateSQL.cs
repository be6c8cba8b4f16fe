/*
 * Builds parameterized SQL Server INSERT, UPDATE and DELETE text from a DataTable's columns, and
 * fills matching commands with parameters taken from a DataRow. The Build*SQL methods write @name
 * placeholders, and the Create*Command methods must add parameters with the same names. Both sides
 * therefore use the same column filters and add the same audit columns (CreatedBy, CreatedOn,
 * ModifiedBy, ModifiedOn, LastServiceHistoryId, LastOperationHistorySeq) when the table lacks
 * them. The InsertDataRow, UpdateDataRow and DeleteDataRow entry points pair caller-supplied SQL
 * text with a built command and run it, opening a closed connection first. The Execute* helpers
 * wrap arbitrary commands the same way.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using TestScenarios;

namespace Torvonix.TestScenarios.Others
{
    /// <summary>
    /// SQL generator
    /// </summary>
    public sealed class GenerateSQL
    {
        #region Private Methods
        #region Private Create Command Methods

        /// <summary>
        /// Creates the command for insert
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="sql">The sql.</param>
        /// <param name="storeConnection">The store connection.</param>
        /// <param name="lastServiceHistoryId">The last service history id.</param>
        /// <param name="lastOperationHistorySequence">The last operation history sequence.</param>
        /// <param name="idColumnName">Name of the id column.</param>
        /// <returns>The insert command</returns>
        private static DbCommand CreateInsertCommand(DataRow row, string sql, DbConnection storeConnection, long lastServiceHistoryId, long lastOperationHistorySequence, string idColumnName)
        {
            // Passes null for both binary maps, so every non-audit column goes through
            // InsertParameter and gets its SQL type inferred from the value.
            return CreateInsertCommand(row, sql, storeConnection, lastServiceHistoryId, lastOperationHistorySequence, idColumnName, null, null);
        }

        /// <summary>
        /// Creates the command for insert
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="sql">The sql.</param>
        /// <param name="storeConnection">The store connection.</param>
        /// <param name="lastServiceHistoryId">The last service history id.</param>
        /// <param name="lastOperationHistorySequence">The last operation history sequence.</param>
        /// <param name="idColumnName">Name of the id column.</param>
        /// <returns>The insert command</returns>
        private static DbCommand CreateInsertCommand(DataRow row, string sql, DbConnection storeConnection, long lastServiceHistoryId, long lastOperationHistorySequence, string idColumnName, Dictionary<string, int> binaryColumns, Dictionary<string, int> varBinaryColumns)
        {
            // These flags record which audit columns the table already has, so the block after the
            // loop adds parameters only for the missing ones. BuildInsertSQL appends placeholders
            // for exactly the same missing columns.
            var createdBySearched = false;
            var createdOnSearched = false;
            var modifiedBySearched = false;
            var modifiedOnSearched = false;
            var lastServiceHistoryIdSearched = false;
            var lastOperationHistorySequenceSearched = false;

            var dataTable = row.Table;
            // The command is only created here, not opened or run. The caller decides when the
            // connection opens and closes.
            var command = storeConnection.CreateCommand();
            command.CommandText = sql;
            command.CommandType = System.Data.CommandType.Text;
            foreach (DataColumn column in dataTable.Columns)
            {
                // Auto-increment columns and the id column get no parameter, because
                // BuildInsertSQL writes no placeholder for them. The id name is compared
                // case-sensitively, while the audit names below match in any case.
                if (!column.AutoIncrement && !column.ColumnName.Equals(idColumnName))
                {
                    // The parameter name is the column name exactly as the table spells it, which
                    // is how BuildInsertSQL writes its VALUES placeholders.
                    var parameterName = "@" + column.ColumnName;

                    #region Determines the parameter value

                    // Upper-casing with the invariant culture lets a column named "createdOn" or
                    // "CREATEDON" still hit the CREATEDON case. The parameter then keeps the
                    // table's spelling, for example @createdOn.
                    switch (column.ColumnName.ToUpper(CultureInfo.InvariantCulture))
                    {
                        case "CREATEDBY":
                            // The value held in the row is ignored for this column. The current
                            // domain user name is written instead.
                            InsertParameter(command, parameterName, Utilities.DomainUserName, ParameterDirection.Input);
                            createdBySearched = true;
                            break;

                        case "CREATEDON":
                            // Creation time is stamped from the UTC clock at the moment the
                            // command is built, not taken from the row.
                            InsertParameter(command, parameterName, Utilities.CurrentUTCDateTime, ParameterDirection.Input);
                            createdOnSearched = true;
                            break;

                        case "MODIFIEDBY":
                            InsertParameter(command, parameterName, Utilities.DomainUserName, ParameterDirection.Input);
                            modifiedBySearched = true;
                            break;

                        case "MODIFIEDON":
                            InsertParameter(command, parameterName, Utilities.CurrentUTCDateTime, ParameterDirection.Input);
                            modifiedOnSearched = true;
                            break;

                        case "LASTSERVICEHISTORYID":
                            // The caller's history id overrides whatever the row holds in this
                            // column.
                            InsertParameter(command, parameterName, lastServiceHistoryId, ParameterDirection.Input);
                            lastServiceHistoryIdSearched = true;
                            break;

                        case "LASTOPERATIONHISTORYSEQ":
                            InsertParameter(command, parameterName, lastOperationHistorySequence, ParameterDirection.Input);
                            lastOperationHistorySequenceSearched = true;
                            break;

                        default:
                            // The maps link a column name to a declared size. A column found there
                            // gets a fixed-type parameter. For example, a binary map of {"Hash":
                            // 32} turns @Hash into Binary of size 32. The binary map is checked
                            // first, so a column listed in both maps is sent as Binary.
                            if (binaryColumns != null || varBinaryColumns != null)
                            {
                                if (binaryColumns != null && binaryColumns.ContainsKey(column.ColumnName))
                                {
                                    // InsertOrUpdateParameter replaces the value of an existing
                                    // parameter with the same name instead of adding a second one.
                                    InsertOrUpdateParameter(command, parameterName, row[column.ColumnName],
                                        ParameterDirection.Input, SqlDbType.Binary, binaryColumns[column.ColumnName]);
                                }
                                else if (varBinaryColumns != null && varBinaryColumns.ContainsKey(column.ColumnName))
                                {
                                    InsertOrUpdateParameter(command, parameterName, row[column.ColumnName],
                                        ParameterDirection.Input, SqlDbType.VarBinary, varBinaryColumns[column.ColumnName]);
                                }
                                else
                                {
                                    // A column in neither map gets a parameter whose type
                                    // SqlParameter infers from the runtime type of the row value.
                                    InsertParameter(command, parameterName, row[column.ColumnName], ParameterDirection.Input);
                                }
                            }
                            else
                            {
                                InsertParameter(command, parameterName, row[column.ColumnName], ParameterDirection.Input);
                            }

                            break;
                    }

                    #endregion Determines the parameter value
                }
            }

            #region Adds mandatory parameters

            // The fallback names use fixed casing, so they match the @CreatedBy, @CreatedOn and
            // other placeholders that BuildInsertSQL appends when the table lacks those columns.
            if (!createdBySearched)
            {
                InsertParameter(command, "@CreatedBy", Utilities.DomainUserName, ParameterDirection.Input);
            }

            if (!createdOnSearched)
            {
                InsertParameter(command, "@CreatedOn", Utilities.CurrentUTCDateTime, ParameterDirection.Input);
            }

            if (!modifiedBySearched)
            {
                InsertParameter(command, "@ModifiedBy", Utilities.DomainUserName, ParameterDirection.Input);
            }

            if (!modifiedOnSearched)
            {
                InsertParameter(command, "@ModifiedOn", Utilities.CurrentUTCDateTime, ParameterDirection.Input);
            }

            if (!lastServiceHistoryIdSearched)
            {
                InsertParameter(command, "@LastServiceHistoryId", lastServiceHistoryId, ParameterDirection.Input);
            }

            if (!lastOperationHistorySequenceSearched)
            {
                InsertParameter(command, "@LastOperationHistorySeq", lastOperationHistorySequence, ParameterDirection.Input);
            }

            #endregion Adds mandatory parameters

            return command;
        }

        /// <summary>
        /// Creates a command for update
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="sql">The sql.</param>
        /// <param name="storeConnection">The store connection.</param>
        /// <param name="tableProperties">The table properties.</param>
        /// <param name="lastServiceHistoryId">The last service history id.</param>
        /// <param name="lastOperationHistorySequence">The last operation history sequence.</param>
        /// <returns>A command for update</returns>
        private static DbCommand CreateUpdateCommand(DataRow row, string sql, DbConnection storeConnection, List<string> tableProperties, long lastServiceHistoryId, long lastOperationHistorySequence,
            Dictionary<string, int> binaryColumns, Dictionary<string, int> varBinaryColumns)
        {
            // Every non-auto-increment column gets a SET value parameter. Key columns also get a
            // second parameter, with the _NGPKEY suffix, for the WHERE clause.
            var dataTable = row.Table;
            var command = storeConnection.CreateCommand();
            command.CommandText = sql;
            command.CommandType = System.Data.CommandType.Text;

            foreach (DataColumn column in dataTable.Columns)
            {
                if (!column.AutoIncrement)
                {
                    var parameterName = "@" + column.ColumnName;
                    // The suffix matches the "@{0}_NGPKEY" placeholders that BuildUpdateSQL writes
                    // into its WHERE clause.
                    var keyParamName = "@" + column.ColumnName + "_NGPKEY";

                    #region Adds the key

                    // IsKey is true for LastServiceHistoryId in any case and for names in
                    // tableProperties. So a table with a history id column always gets
                    // @LastServiceHistoryId_NGPKEY, which is what the WHERE clause appended by
                    // BuildUpdateSQL expects.
                    if (IsKey(column.ColumnName, tableProperties))
                    {
                        // The key value comes from the Original version when the row has one, so
                        // an edited key still finds the stored record. For example, if Code
                        // changed from "A" to "B", then @Code is "B" and @Code_NGPKEY is "A". A
                        // newly added row has no Original version, so its Current value is used.
                        InsertParameter(command, keyParamName, row[column.ColumnName, row.HasVersion(DataRowVersion.Original) ? DataRowVersion.Original : DataRowVersion.Current], System.Data.ParameterDirection.Input);
                    }

                    #endregion Adds the key

                    #region Determines the parameter value

                    // There are no CREATEDBY or CREATEDON cases here, so on update those columns
                    // fall to the default branch and are written from the row itself.
                    switch (column.ColumnName.ToUpper(CultureInfo.InvariantCulture))
                    {
                        case "MODIFIEDBY":
                            InsertParameter(command, parameterName, Utilities.DomainUserName, ParameterDirection.Input);
                            break;

                        case "MODIFIEDON":
                            InsertParameter(command, parameterName, Utilities.CurrentUTCDateTime, ParameterDirection.Input);
                            break;

                        case "LASTSERVICEHISTORYID":
                            // The SET value is the caller's new id, while the _NGPKEY parameter
                            // holds the row's original id. If the row holds 7 and the caller
                            // passes 8, the statement matches records with 7 and stamps them with
                            // 8.
                            InsertParameter(command, parameterName, lastServiceHistoryId, ParameterDirection.Input);
                            break;

                        case "LASTOPERATIONHISTORYSEQ":
                            InsertParameter(command, parameterName, lastOperationHistorySequence, ParameterDirection.Input);
                            break;

                        default:
                            if (binaryColumns != null || varBinaryColumns != null)
                            {
                                if (binaryColumns != null && binaryColumns.ContainsKey(column.ColumnName))
                                {
                                    InsertOrUpdateParameter(command, parameterName, row[column.ColumnName],
                                        ParameterDirection.Input, SqlDbType.Binary, binaryColumns[column.ColumnName]);
                                }
                                else if (varBinaryColumns != null && varBinaryColumns.ContainsKey(column.ColumnName))
                                {
                                    InsertOrUpdateParameter(command, parameterName, row[column.ColumnName],
                                        ParameterDirection.Input, SqlDbType.VarBinary, varBinaryColumns[column.ColumnName]);
                                }
                                else
                                {
                                    InsertParameter(command, parameterName, row[column.ColumnName], ParameterDirection.Input);
                                }
                            }
                            else
                            {
                                InsertParameter(command, parameterName, row[column.ColumnName], ParameterDirection.Input);
                            }

                            break;
                    }

                    #endregion Determines the parameter value
                }
            }

            // Runs after the loop, so columns present in the table already have parameters. It
            // adds only the modify and sequence parameters whose columns are absent.
            AddMissingUpdateParameters(command, dataTable, lastOperationHistorySequence);
            return command;
        }

        /// <summary>
        /// Creates a command for update
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="sql">The sql.</param>
        /// <param name="storeConnection">The store connection.</param>
        /// <param name="tableProperties">The table properties.</param>
        /// <param name="lastServiceHistoryId">The last service history id.</param>
        /// <param name="lastOperationHistorySequence">The last operation history sequence.</param>
        /// <param name="idColumnName">The id column name</param>
        /// <returns>A command for update</returns>
        private static DbCommand CreateUpdateRowIdCommand(DataRow row, string sql, DbConnection storeConnection, List<string> tableProperties, long lastServiceHistoryId, long lastOperationHistorySequence, string idColumnName,
            Dictionary<string, int> binaryColumns, Dictionary<string, int> varBinaryColumns)
        {
            var dataTable = row.Table;
            // Pairs with the name-based BuildUpdateSQL overload, whose WHERE clause starts with
            // "[nameId] = @DbRowId".
            var command = storeConnection.CreateCommand();
            command.CommandText = sql;
            command.CommandType = System.Data.CommandType.Text;

            foreach (DataColumn column in dataTable.Columns)
            {
                // Auto-increment columns and the column named idColumnName (compared
                // case-sensitively) skip the SET parameters and go to the else branch, which binds
                // them as @DbRowId.
                if (!column.AutoIncrement && !column.ColumnName.Equals(idColumnName))
                {
                    var parameterName = "@" + column.ColumnName;
                    var keyParamName = "@" + column.ColumnName + "_NGPKEY";

                    #region Adds the key

                    // Only the history id gets a key parameter here, and it is read from the row's
                    // default version. It feeds the
                    // LastServiceHistoryId=@LastServiceHistoryId_NGPKEY condition that the
                    // name-based BuildUpdateSQL always appends.
                    if (column.ColumnName.ToUpper(CultureInfo.InvariantCulture).Equals("LASTSERVICEHISTORYID"))
                    {
                        InsertParameter(command, keyParamName, row[column.ColumnName], System.Data.ParameterDirection.Input);
                    }

                    #endregion Adds the key

                    #region Determines the parameter value

                    switch (column.ColumnName.ToUpper(CultureInfo.InvariantCulture))
                    {
                        case "MODIFIEDBY":
                            InsertParameter(command, parameterName, Utilities.DomainUserName, ParameterDirection.Input);
                            break;

                        case "MODIFIEDON":
                            InsertParameter(command, parameterName, Utilities.CurrentUTCDateTime, ParameterDirection.Input);
                            break;

                        case "LASTSERVICEHISTORYID":
                            // As in CreateUpdateCommand, the SET value is the caller's id, while
                            // the key parameter above carries the id stored in the row.
                            InsertParameter(command, parameterName, lastServiceHistoryId, ParameterDirection.Input);
                            break;

                        case "LASTOPERATIONHISTORYSEQ":
                            InsertParameter(command, parameterName, lastOperationHistorySequence, ParameterDirection.Input);
                            break;

                        default:
                            if (binaryColumns != null || varBinaryColumns != null)
                            {
                                if (binaryColumns != null && binaryColumns.ContainsKey(column.ColumnName))
                                {
                                    InsertOrUpdateParameter(command, parameterName, row[column.ColumnName],
                                        ParameterDirection.Input, SqlDbType.Binary, binaryColumns[column.ColumnName]);
                                }
                                else if (varBinaryColumns != null && varBinaryColumns.ContainsKey(column.ColumnName))
                                {
                                    InsertOrUpdateParameter(command, parameterName, row[column.ColumnName],
                                        ParameterDirection.Input, SqlDbType.VarBinary, varBinaryColumns[column.ColumnName]);
                                }
                                else
                                {
                                    InsertParameter(command, parameterName, row[column.ColumnName], ParameterDirection.Input);
                                }
                            }
                            else
                            {
                                InsertParameter(command, parameterName, row[column.ColumnName], ParameterDirection.Input);
                            }

                            break;
                    }

                    #endregion Determines the parameter value
                }
                else
                {
                    // The row's id value becomes @DbRowId, the single value the WHERE clause uses
                    // to find the record.
                    InsertParameter(command, "@DbRowId", row[column.ColumnName], System.Data.ParameterDirection.Input);
                }
            }

            AddMissingUpdateParameters(command, dataTable, lastOperationHistorySequence);
            return command;
        }

        /// <summary>
        /// Adds the parameters of the audit columns that BuildUpdateSQL sets also when the table lacks them
        /// </summary>
        /// <param name="command">The update command.</param>
        /// <param name="dataTable">The table of the row.</param>
        /// <param name="lastOperationHistorySequence">The last operation history sequence.</param>
        private static void AddMissingUpdateParameters(DbCommand command, DataTable dataTable, long lastOperationHistorySequence)
        {
            // A column present in the table already got its parameter in the caller's loop. Only
            // missing columns get a fallback, so no name is added twice.
            if (!dataTable.Columns.Contains("ModifiedBy"))
            {
                InsertParameter(command, "@ModifiedBy", Utilities.DomainUserName, ParameterDirection.Input);
            }

            if (!dataTable.Columns.Contains("ModifiedOn"))
            {
                InsertParameter(command, "@ModifiedOn", Utilities.CurrentUTCDateTime, ParameterDirection.Input);
            }

            if (!dataTable.Columns.Contains("LastOperationHistorySeq"))
            {
                InsertParameter(command, "@LastOperationHistorySeq", lastOperationHistorySequence, ParameterDirection.Input);
            }
        }

        /// <summary>
        /// Creates a command for delete
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="sql">The sql.</param>
        /// <param name="storeConnection">The store connection.</param>
        /// <param name="tableProperties">The table properties.</param>
        /// <returns>A command for delete</returns>
        private static DbCommand CreateDeleteCommand(DataRow row, string sql, DbConnection storeConnection, List<string> tableProperties)
        {
            // Builds parameters for the WHERE clause written by BuildDeleteSQL, one per key column
            // and named without a suffix.
            var dataTable = row.Table;
            var command = storeConnection.CreateCommand();
            command.CommandText = sql;
            command.CommandType = System.Data.CommandType.Text;

            foreach (DataColumn column in dataTable.Columns)
            {
                // Uses the same filter as BuildDeleteSQL: key columns that are not auto-increment,
                // excluding LastServiceHistoryId. Values are read from the row's default version.
                if (!column.AutoIncrement && IsKey(column.ColumnName, tableProperties) && column.ColumnName.ToUpper(CultureInfo.InvariantCulture) != "LASTSERVICEHISTORYID")
                {
                    var parameterName = "@" + column.ColumnName;
                    InsertParameter(command, parameterName, row[column.ColumnName], System.Data.ParameterDirection.Input);
                }
            }

            return command;
        }

        /// <summary>
        /// Binds the one id parameter for the text from BuildDeleteSQLById. It derives the id
        /// column name from the table name the same way that method does.
        /// </summary>
        private static DbCommand CreateDeleteCommandById(DataRow row, string sql, DbConnection storeConnection, List<string> tableProperties)
        {
            var dataTable = row.Table;
            var command = storeConnection.CreateCommand();
            command.CommandText = sql;
            command.CommandType = System.Data.CommandType.Text;

            // Takes the part after the first dot and removes every "T_ST_" and "T_GT_" in it. For
            // example, "dbo.T_ST_Order" becomes "Order" and then "OrderId". A table name with no
            // dot makes the [1] index throw IndexOutOfRangeException.
            var tableName = dataTable.TableName.Split('.')[1].Replace("T_ST_", "").Replace("T_GT_", "");
            tableName = tableName + "Id";

            var parameterName = "@" + tableName;
            // The row must have a column with this derived name. Its value is bound as, for
            // example, @OrderId, matching the placeholder in BuildDeleteSQLById.
            InsertParameter(command, parameterName, row[tableName], System.Data.ParameterDirection.Input);

            return command;
        }

        #endregion Private Create Command Methods

        #region Privates Build Query Methods

        /// <summary>
        /// Determine if the column is key for the table
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="tableProperties">The table properties.</param>
        /// <returns>True if the property is key.</returns>
        public static bool IsKey(string columnName, List<string> tableProperties)
        {
            // Shared by the key filters of every command and SQL builder here, so changing it
            // changes both the placeholders and the parameters.
            var isKey = false;

            // LastServiceHistoryId counts as a key in any letter case, even when tableProperties
            // does not list it.
            if (columnName.ToUpper(CultureInfo.InvariantCulture).Equals("LASTSERVICEHISTORYID"))
            {
                isKey = true;
            }
            else
            {
                // List.Contains compares strings ordinally, so "code" does not match a listed
                // "Code". A null list throws here for any column other than the history id.
                isKey = tableProperties.Contains(columnName);
            }

            return isKey;
        }

        /// <summary>
        /// Build all fields SQL
        /// </summary>
        /// <param name="table">The table.</param>
        /// <returns>The sql string</returns>
        public static string BuildAllFieldsSQL(DataTable table)
        {
            // Columns are joined in table order, each in square brackets. For example, Id and Name
            // give "[Id], [Name]". A table with no columns gives an empty string.
            var sb = new StringBuilder();
            foreach (DataColumn column in table.Columns)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }

                sb.AppendFormat("[{0}]", column.ColumnName);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Build where fields SQL
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="tableProperties">The table properties.</param>
        /// <returns>The where fields SQL.</returns>
        public static string BuildWhereFieldsSQL(DataTable table, List<string> tableProperties)
        {
            // Returns only the condition list, without the WHERE keyword. The placeholders carry
            // no suffix, the same form CreateDeleteCommand binds.
            var sb = new StringBuilder();

            foreach (DataColumn column in table.Columns)
            {
                // Same key filter as BuildDeleteSQL: not auto-increment, not LastServiceHistoryId,
                // and IsKey true.
                if (!column.AutoIncrement && column.ColumnName.ToUpper(CultureInfo.InvariantCulture) != "LASTSERVICEHISTORYID" && IsKey(column.ColumnName, tableProperties))
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(" AND ");
                    }

                    var parameterName = "@" + column.ColumnName;
                    // Wrapping both sides in ISNULL(...,'') lets a NULL key match a NULL
                    // parameter. It also makes NULL and '' equal. Because InsertParameter turns
                    // blank strings into DBNull, a key of "  " in the row matches a stored NULL or
                    // ''.
                    sb.AppendFormat("ISNULL([{0}],'')=ISNULL({1}, '')", column.ColumnName, parameterName);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Build INSERT SQL
        /// </summary>
        /// <param name="table">The table.</param>
        /// <returns>The insert sql command string</returns>
        public static string BuildInsertSQL(DataTable table)
        {
            // Passes string.Empty as the id name, so only auto-increment and ROWID columns are
            // left out by the filter below.
            return BuildInsertSQL(table, string.Empty);
        }

        /// <summary>
        /// Build INSERT SQL
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="idColumnName">Name of the id column.</param>
        /// <returns>The insert sql command string</returns>
        public static string BuildInsertSQL(DataTable table, string idColumnName)
        {
            // The table name is inserted as it stands (for example "dbo.T_ST_Order"), while column
            // names are wrapped in brackets.
            var sb = new StringBuilder("INSERT INTO " + table.TableName + " (");

            var valuesBuilder = new StringBuilder("VALUES (");

            var first = true;

            // These flags mirror those in CreateInsertCommand. Both methods must agree on which
            // audit columns get appended, or the placeholders and parameters stop matching.
            var createdBySearched = false;
            var createdOnSearched = false;
            var modifiedBySearched = false;
            var modifiedOnSearched = false;
            var lastServiceHistoryIdSearched = false;
            var lastOperationHistorySequenceSearched = false;

            foreach (DataColumn column in table.Columns)
            {
                // ROWID is excluded in any letter case, as well as auto-increment columns and the
                // id column, which is matched case-sensitively.
                if (!column.AutoIncrement && !column.ColumnName.Equals(idColumnName) && !column.ColumnName.ToUpperInvariant().Equals("ROWID"))
                {
                    switch (column.ColumnName.ToUpper(CultureInfo.InvariantCulture))
                    {
                        case "CREATEDBY":
                            createdBySearched = true;
                            break;

                        case "CREATEDON":
                            createdOnSearched = true;
                            break;

                        case "MODIFIEDBY":
                            modifiedBySearched = true;
                            break;

                        case "MODIFIEDON":
                            modifiedOnSearched = true;
                            break;

                        case "LASTSERVICEHISTORYID":
                            lastServiceHistoryIdSearched = true;
                            break;

                        case "LASTOPERATIONHISTORYSEQ":
                            lastOperationHistorySequenceSearched = true;
                            break;
                    }

                    // The first flag keeps the column list and the VALUES list aligned, so each
                    // gets a ", " separator at the same positions.
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        sb.Append(", ");
                        valuesBuilder.Append(", ");
                    }

                    sb.AppendFormat("[{0}]", column.ColumnName);
                    // Each placeholder is the column name with an @ prefix, the same name
                    // CreateInsertCommand gives the parameter.
                    valuesBuilder.AppendFormat("@{0}", column.ColumnName);
                }
            }

            #region Adds key fields depending on boolean

            // Missing audit columns are appended unbracketed, in the same order in both lists. For
            // a table with only [Name], the result is "INSERT INTO dbo.T_ST_Order ([Name],
            // CreatedBy, CreatedOn, ModifiedBy, ModifiedOn, LastServiceHistoryId,
            // LastOperationHistorySeq) VALUES (@Name, @CreatedBy, @CreatedOn, @ModifiedBy,
            // @ModifiedOn, @LastServiceHistoryId, @LastOperationHistorySeq)".
            if (!createdBySearched)
            {
                sb.Append(", CreatedBy");
                valuesBuilder.Append(", @CreatedBy");
            }

            if (!createdOnSearched)
            {
                sb.Append(", CreatedOn");
                valuesBuilder.Append(", @CreatedOn");
            }

            if (!modifiedBySearched)
            {
                sb.Append(", ModifiedBy");
                valuesBuilder.Append(", @ModifiedBy");
            }

            if (!modifiedOnSearched)
            {
                sb.Append(", ModifiedOn");
                valuesBuilder.Append(", @ModifiedOn");
            }

            if (!lastServiceHistoryIdSearched)
            {
                sb.Append(", LastServiceHistoryId");
                valuesBuilder.Append(", @LastServiceHistoryId");
            }

            if (!lastOperationHistorySequenceSearched)
            {
                sb.Append(", LastOperationHistorySeq");
                valuesBuilder.Append(", @LastOperationHistorySeq");
            }

            #endregion Adds key fields depending on boolean

            sb.Append(") ");
            sb.Append(valuesBuilder.ToString());
            sb.Append(")");

            return sb.ToString();
        }

        /// <summary>
        /// Build UPDATE SQL
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="tableProperties">The table properties.</param>
        /// <returns>The update SQL command string</returns>
        public static string BuildUpdateSQL(DataTable table, List<string> tableProperties)
        {
            // Pairs with CreateUpdateCommand. SET placeholders use the plain column names, and
            // WHERE placeholders use the _NGPKEY suffix, so a key column can be matched by its old
            // value and written with its new one.
            var sb = new StringBuilder("UPDATE ");
            sb.Append(table.TableName).Append(" SET ");
            var keysSb = new StringBuilder();

            var first = true;
            var modifiedBySearched = false;
            var modifiedOnSearched = false;
            var lastServiceHistoryIdSearched = false;
            var lastOperationHistorySequenceSearched = false;

            foreach (DataColumn column in table.Columns)
            {
                // Every column whose name ends in "id", ignoring case, is left out of the SET
                // list. That includes LastServiceHistoryId, so the flag below is never set and the
                // mandatory block always appends it again. Key columns ending in "id" are still
                // matched in the WHERE clause below.
                if (!column.AutoIncrement && !column.ColumnName.ToLowerInvariant().EndsWith("id"))
                {
                    switch (column.ColumnName.ToUpper(CultureInfo.InvariantCulture))
                    {
                        case "MODIFIEDBY":
                            modifiedBySearched = true;
                            break;

                        case "MODIFIEDON":
                            modifiedOnSearched = true;
                            break;

                        case "LASTSERVICEHISTORYID":
                            lastServiceHistoryIdSearched = true;
                            break;

                        case "LASTOPERATIONHISTORYSEQ":
                            lastOperationHistorySequenceSearched = true;
                            break;
                    }

                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        sb.Append(", ");
                    }

                    // Writes "[Name]=@Name". The SET list is built separately from keysSb, which
                    // is joined after WHERE at the end.
                    sb.Append("[").Append(column.ColumnName).Append("]=@").Append(column.ColumnName);
                }

                // The history id is matched by the mandatory block below.
                if (!column.AutoIncrement && IsKey(column.ColumnName, tableProperties) && !column.ColumnName.ToUpper(CultureInfo.InvariantCulture).Equals("LASTSERVICEHISTORYID"))
                {
                    // Each key condition gets " AND " only after the first one. ISNULL on both
                    // sides lets NULL keys match, as in BuildWhereFieldsSQL.
                    if (keysSb.Length > 0) keysSb.Append(" AND ");
                    keysSb.AppendFormat("ISNULL([{0}], '') = ISNULL(@{0}_NGPKEY, '')", column.ColumnName);
                }
            }

            #region Adds the mandatory fields

            // The fallback assignments begin with ", " and go after the columns already written.
            // The @ModifiedBy and @ModifiedOn parameters come from AddMissingUpdateParameters.
            if (!modifiedBySearched)
            {
                sb.Append(", ModifiedBy=@ModifiedBy");
            }

            if (!modifiedOnSearched)
            {
                sb.Append(", ModifiedOn=@ModifiedOn");
            }

            if (!lastServiceHistoryIdSearched)
            {
                // For a Code key plus Name, the text ends "... WHERE ISNULL([Code], '') =
                // ISNULL(@Code_NGPKEY, '') AND
                // LastServiceHistoryId=@LastServiceHistoryId_NGPKEY". The double space comes from
                // the leading space in the appended clause.
                sb.Append(", LastServiceHistoryId=@LastServiceHistoryId");
                if (keysSb.Length > 0) keysSb.Append(" AND ");
                keysSb.Append(" LastServiceHistoryId=@LastServiceHistoryId_NGPKEY");
            }

            if (!lastOperationHistorySequenceSearched)
            {
                sb.Append(", LastOperationHistorySeq=@LastOperationHistorySeq");
            }

            #endregion Adds the mandatory fields

            // WHERE is written even when keysSb is empty. Because of the block above, keysSb
            // always ends up holding the history id condition.
            sb.Append(" WHERE ").Append(keysSb.ToString());

            return sb.ToString();
        }

        /// <summary>
        /// Build UPDATE SQL
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="tableProperties">The table properties.</param>
        /// <param name="name">The name used to build the id column name.</param>
        /// <returns>The update SQL command string</returns>
        public static string BuildUpdateSQL(DataTable table, List<string> tableProperties, string name)
        {
            // Pairs with CreateUpdateRowIdCommand. The record is located by "[name]Id" through
            // @DbRowId and by the stored history id through the _NGPKEY parameter.
            var sb = new StringBuilder("UPDATE ");
            sb.Append(table.TableName).Append(" SET ");
            var keysSb = new StringBuilder();

            var first = true;
            var modifiedBySearched = false;
            var modifiedOnSearched = false;
            var lastServiceHistoryIdSearched = false;
            var lastOperationHistorySequenceSearched = false;

            // The id condition is written first, so keysSb is never empty when the history id
            // condition is appended.
            keysSb.Append("[").Append(name).Append("Id] = @DbRowId ");

            foreach (DataColumn column in table.Columns)
            {
                // Leaves out auto-increment columns, ROWID in any case, and the column named
                // exactly name + "Id" (case-sensitive). Those columns stay only in the WHERE
                // clause through @DbRowId.
                if (!column.AutoIncrement && !column.ColumnName.ToUpperInvariant().Equals("ROWID") && !column.ColumnName.Equals(string.Format("{0}Id", name)))
                {
                    switch (column.ColumnName.ToUpper(CultureInfo.InvariantCulture))
                    {
                        case "MODIFIEDBY":
                            modifiedBySearched = true;
                            break;

                        case "MODIFIEDON":
                            modifiedOnSearched = true;
                            break;

                        case "LASTSERVICEHISTORYID":
                            // Unlike the other overload, this one lets LastServiceHistoryId into
                            // the SET list, so the flag can be true here and the SET fallback is
                            // skipped.
                            lastServiceHistoryIdSearched = true;
                            break;

                        case "LASTOPERATIONHISTORYSEQ":
                            lastOperationHistorySequenceSearched = true;
                            break;
                    }

                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        sb.Append(", ");
                    }

                    sb.AppendFormat("[{0}] = @{0}", column.ColumnName);
                }
            }

            #region Adds the mandatory fields

            if (!modifiedBySearched)
            {
                sb.Append(", ModifiedBy=@ModifiedBy");
            }

            if (!modifiedOnSearched)
            {
                sb.Append(", ModifiedOn=@ModifiedOn");
            }

            if (!lastServiceHistoryIdSearched)
            {
                // Both branches append the same history id condition, so the WHERE clause always
                // checks it. For name "Order" it reads "WHERE [OrderId] = @DbRowId  AND
                // LastServiceHistoryId=@LastServiceHistoryId_NGPKEY".
                sb.Append(", LastServiceHistoryId=@LastServiceHistoryId");
                if (keysSb.Length > 0) keysSb.Append(" AND ");
                keysSb.Append(" LastServiceHistoryId=@LastServiceHistoryId_NGPKEY");
            }
            else
            {
                if (keysSb.Length > 0) keysSb.Append(" AND ");
                keysSb.Append(" LastServiceHistoryId=@LastServiceHistoryId_NGPKEY");
            }

            if (!lastOperationHistorySequenceSearched)
            {
                sb.Append(", LastOperationHistorySeq=@LastOperationHistorySeq");
            }

            #endregion Adds the mandatory fields

            sb.Append(" WHERE ").Append(keysSb.ToString());

            return sb.ToString();
        }

        /// <summary>
        /// Build DELETE SQL
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="tableProperties">The table properties.</param>
        /// <returns>The sql string</returns>
        public static string BuildDeleteSQL(DataTable table, List<string> tableProperties)
        {
            // Pairs with CreateDeleteCommand. The placeholders have no suffix, so the parameters
            // carry the row's current key values.
            var sb = new StringBuilder("DELETE FROM ");
            sb.Append(table.TableName).Append(" WHERE ");

            var first = true;

            foreach (DataColumn column in table.Columns)
            {
                // Same filter as CreateDeleteCommand and BuildWhereFieldsSQL, so every placeholder
                // written here gets a bound parameter.
                if (!column.AutoIncrement && IsKey(column.ColumnName, tableProperties) && column.ColumnName.ToUpper(CultureInfo.InvariantCulture) != "LASTSERVICEHISTORYID")
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        sb.Append(" AND ");
                    }

                    // The comparison wraps both sides in ISNULL(...,''), so rows whose key is NULL
                    // can still be matched and deleted.
                    sb.AppendFormat("ISNULL([{0}], '') =ISNULL(@{0}, '')", column.ColumnName);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Build DELETE SQL
        /// </summary>
        /// <param name="table">The table.</param>
        /// <returns>The sql string</returns>
        public static string BuildDeleteSQLById(DataTable table)
        {
            var sb = new StringBuilder("DELETE FROM ");
            sb.Append(table.TableName).Append(" WHERE ");

            // Derives the id column exactly as CreateDeleteCommandById does. For example,
            // "dbo.T_GT_Item" gives ItemId and the text "DELETE FROM dbo.T_GT_Item WHERE  [ItemId]
            // = @ItemId ".
            var tableName = table.TableName.Split('.')[1].Replace("T_ST_", "").Replace("T_GT_", "");
            tableName = tableName + "Id";

            sb.AppendFormat(" [{0}] = @{0} ", tableName);

            return sb.ToString();
        }
        #endregion Privates Build Query Methods
        #endregion Private Methods

        #region Public Functions
        /// <summary>
        /// Inserts the parameter.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="value">The value.</param>
        /// <param name="direction">The direction.</param>
        public static void InsertParameter(DbCommand command, string parameterName, object value, ParameterDirection direction)
        {
            // Null, empty and whitespace-only strings are all sent as DBNull. For example, "   "
            // is stored as NULL, which the ISNULL key comparisons then treat like ''.
            if (value == null)
            {
                value = DBNull.Value;
            }
            else if (value is string && string.IsNullOrWhiteSpace(value.ToString()))
            {
                value = DBNull.Value;
            }

            // The SQL type is inferred from the value's runtime type, with no explicit size. The
            // parameter is always appended, even if the command already has one with the same
            // name.
            var parm = new SqlParameter(parameterName, value);
            parm.Direction = direction;
            command.Parameters.Add(parm);
        }

        /// <summary>
        /// Inserts or update the parameter.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="value">The value.</param>
        /// <param name="direction">The direction.</param>
        public static void InsertOrUpdateParameter(DbCommand command, string parameterName, object value, ParameterDirection direction, SqlDbType? sqlType, int? size)
        {
            // Uses the same blank-to-DBNull rule as InsertParameter, so both helpers store the
            // same value for the same input.
            if (value == null)
            {
                value = DBNull.Value;
            }
            else if (value is string && string.IsNullOrWhiteSpace(value.ToString()))
            {
                value = DBNull.Value;
            }

            // An existing parameter keeps its type, size and direction; only its Value is
            // replaced.
            if (command.Parameters.Contains(parameterName))
            {
                command.Parameters[parameterName].Value = value;
            }
            else
            {
                SqlParameter parameter = null;
                // Both the type and the size must be given to fix the parameter's shape. If either
                // is missing, the code falls back to inferring the type from the value.
                if (sqlType.HasValue && size.HasValue)
                {
                    parameter = new SqlParameter(parameterName, sqlType.Value, size.Value);
                    parameter.Value = value;
                }
                else
                {
                    parameter = new SqlParameter(parameterName, value);
                }
                parameter.Direction = direction;
                command.Parameters.Add(parameter);
            }
        }

        /// <summary>
        /// Adds or updates the parameter with its type inferred from the value, like
        /// InsertParameter, but without creating a duplicate name.
        /// </summary>
        public static void InsertOrUpdateParameter(DbCommand command, string parameterName, object value, ParameterDirection direction)
        {
            InsertOrUpdateParameter(command, parameterName, value, direction, null, null);
        }

        /// <summary>
        /// Inserts the data row.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="insertSQL">The insert SQL.</param>
        /// <param name="storeConnection">The store connection.</param>
        /// <param name="lastServiceHistoryId">The last service history id.</param>
        /// <param name="lastOperationHistorySequence">The last operation history sequence.</param>
        public static void InsertDataRow(DataRow row, string insertSQL, DbConnection storeConnection, long lastServiceHistoryId, long lastOperationHistorySequence)
        {
            // string.Empty for the id name and null binary maps mean only auto-increment columns
            // are excluded, and all types are inferred.
            InsertDataRow(row, insertSQL, storeConnection, lastServiceHistoryId, lastOperationHistorySequence, string.Empty, null, null);
        }

        /// <summary>
        /// Inserts the data row.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="insertSQL">The insert SQL.</param>
        /// <param name="storeConnection">The store connection.</param>
        /// <param name="lastServiceHistoryId">The last service history id.</param>
        /// <param name="lastOperationHistorySequence">The last operation history sequence.</param>
        /// <param name="idColumnName">Name of the id column.</param>
        public static void InsertDataRow(DataRow row, string insertSQL, DbConnection storeConnection, long lastServiceHistoryId, long lastOperationHistorySequence, string idColumnName)
        {
            InsertDataRow(row, insertSQL, storeConnection, lastServiceHistoryId, lastOperationHistorySequence, idColumnName, null, null);
        }

        public static void InsertDataRow(DataRow row, string insertSQL, DbConnection storeConnection, long lastServiceHistoryId, long lastOperationHistorySequence, Dictionary<string, int> binaryProps, Dictionary<string, int> varBinaryProps)
        {
            InsertDataRow(row, insertSQL, storeConnection, lastServiceHistoryId, lastOperationHistorySequence, string.Empty, binaryProps, varBinaryProps);
        }

        public static void InsertDataRow(DataRow row, string insertSQL, DbConnection storeConnection, long lastServiceHistoryId, long lastOperationHistorySequence, string idColumnName, Dictionary<string, int> binaryProps, Dictionary<string, int> varBinaryProps)
        {
            // insertSQL should come from BuildInsertSQL called with the same idColumnName, so its
            // placeholders match the parameters built here.
            var command = CreateInsertCommand(row, insertSQL, storeConnection, lastServiceHistoryId, lastOperationHistorySequence, idColumnName, binaryProps, varBinaryProps);
            // Opens the connection only if it is Closed, then closes it whenever it is Open, even
            // if it was already open on entry. If ExecuteNonQuery throws, the close line is not
            // reached.
            if (command.Connection.State == ConnectionState.Closed) command.Connection.Open();
            command.ExecuteNonQuery();
            if (command.Connection.State == ConnectionState.Open) command.Connection.Close();
        }

        /// <summary>
        /// Updates the data row.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="sql">The SQL.</param>
        /// <param name="storeConnection">The store connection.</param>
        /// <param name="lastServiceHistoryId">The last service history id.</param>
        /// <param name="lastOperationHistorySequence">The last operation history sequence.</param>
        /// <param name="tableProperties">The table properties.</param>
        /// <param name="hasRowId">if set to <c>true</c> [has row id].</param>
        public static void UpdateDataRow(DataRow row, string sql, DbConnection storeConnection, long lastServiceHistoryId, long lastOperationHistorySequence, List<string> tableProperties, bool hasRowId)
        {
            // Forwards with an empty id name and no binary maps, so every non-audit column has its
            // type inferred.
            UpdateDataRow(row, sql, storeConnection, lastServiceHistoryId, lastOperationHistorySequence, tableProperties, hasRowId, string.Empty, null, null);
        }

        /// <summary>
        /// Updates the data row.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="sql">The SQL.</param>
        /// <param name="storeConnection">The store connection.</param>
        /// <param name="lastServiceHistoryId">The last service history id.</param>
        /// <param name="lastOperationHistorySequence">The last operation history sequence.</param>
        /// <param name="tableProperties">The table properties.</param>
        /// <param name="hasRowId">if set to <c>true</c> [has row id].</param>
        /// <param name="idColumnName">Name of the id column.</param>
        public static void UpdateDataRow(DataRow row, string sql, DbConnection storeConnection, long lastServiceHistoryId, long lastOperationHistorySequence, List<string> tableProperties, bool hasRowId, string idColumnName)
        {
            UpdateDataRow(row, sql, storeConnection, lastServiceHistoryId, lastOperationHistorySequence, tableProperties, hasRowId, idColumnName, null, null);
        }

        public static void UpdateDataRow(DataRow row, string sql, DbConnection storeConnection, long lastServiceHistoryId, long lastOperationHistorySequence, List<string> tableProperties, bool hasRowId, Dictionary<string, int> binaryProps, Dictionary<string, int> varBinaryProps)
        {
            UpdateDataRow(row, sql, storeConnection, lastServiceHistoryId, lastOperationHistorySequence, tableProperties, hasRowId, string.Empty, binaryProps, varBinaryProps);
        }

        public static void UpdateDataRow(DataRow row, string sql, DbConnection storeConnection, long lastServiceHistoryId, long lastOperationHistorySequence, List<string> tableProperties, bool hasRowId, string idColumnName, Dictionary<string, int> binaryProps, Dictionary<string, int> varBinaryProps)
        {
            DbCommand command = null;

            // hasRowId selects the @DbRowId form, which pairs with the name-based BuildUpdateSQL.
            // Otherwise the command pairs with the key-based BuildUpdateSQL and its _NGPKEY
            // placeholders.
            if (hasRowId)
            {
                command = CreateUpdateRowIdCommand(row, sql, storeConnection, tableProperties, lastServiceHistoryId, lastOperationHistorySequence, idColumnName, binaryProps, varBinaryProps);
            }
            else
            {
                command = CreateUpdateCommand(row, sql, storeConnection, tableProperties, lastServiceHistoryId, lastOperationHistorySequence, binaryProps, varBinaryProps);
            }

            // Follows the same open-if-closed, close-if-open pattern as InsertDataRow. The
            // affected row count is discarded.
            if (command.Connection.State == ConnectionState.Closed) command.Connection.Open();
            command.ExecuteNonQuery();
            if (command.Connection.State == ConnectionState.Open) command.Connection.Close();
        }

        /// <summary>
        /// Deletes the data row.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="sql">The SQL.</param>
        /// <param name="storeConnection">The store connection.</param>
        /// <param name="tableProperties">The table properties.</param>
        public static void DeleteDataRow(DataRow row, string sql, DbConnection storeConnection, List<string> tableProperties)
        {
            // sql should come from BuildDeleteSQL with the same tableProperties, so the key
            // placeholders match.
            var command = CreateDeleteCommand(row, sql, storeConnection, tableProperties);
            if (command.Connection.State == ConnectionState.Closed) command.Connection.Open();
            command.ExecuteNonQuery();
            if (command.Connection.State == ConnectionState.Open) command.Connection.Close();
        }

        /// <summary>
        /// Deletes the data row by id.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="sql">The SQL.</param>
        /// <param name="storeConnection">The store connection.</param>
        /// <param name="tableProperties">The table properties.</param>
        public static void DeleteDataRowById(DataRow row, string sql, DbConnection storeConnection, List<string> tableProperties)
        {
            // sql should come from BuildDeleteSQLById for the same table, which derives the same
            // id column name.
            var command = CreateDeleteCommandById(row, sql, storeConnection, tableProperties);
            if (command.Connection.State == ConnectionState.Closed) command.Connection.Open();
            command.ExecuteNonQuery();
            if (command.Connection.State == ConnectionState.Open) command.Connection.Close();
        }

        #region DbCommand

        /// <summary>
        /// Creates the DbConnection command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="type">The type.</param>
        /// <param name="storeConnection">The store connection.</param>
        /// <returns>The DbConnection command instance.</returns>
        public static DbCommand CreateCommand(string command, CommandType type, DbConnection storeConnection)
        {
            // Builds a command with a fixed ten-minute timeout. It does not open the connection.
            var cmd = storeConnection.CreateCommand();
            cmd.CommandText = command;
            cmd.CommandType = type;

            // The timeout text is parsed as hh:mm:ss. "00:10:00" gives 0 hours, 10 minutes and 0
            // seconds, a TimeSpan whose TotalSeconds is 600, which becomes CommandTimeout.
            var timeout = "00:10:00";
            if (timeout != null)
            {
                var rx = new Regex(@"^\d\d:\d\d:\d\d$");
                // The pattern requires exactly two digits in each field, so a value like "0:10:00"
                // throws an Exception with the message "DatabaseConnectionTimeout".
                if (!rx.IsMatch(timeout)) throw new Exception("DatabaseConnectionTimeout");

                var parts = timeout.Split(':');

                var hours = int.Parse(parts[0]);
                var minutes = int.Parse(parts[1]);
                var seconds = int.Parse(parts[2]);

                var t = new TimeSpan(hours, minutes, seconds);
                cmd.CommandTimeout = int.Parse(t.TotalSeconds.ToString());
            }
            else
            {
                cmd.CommandTimeout = 600;
            }

            return cmd;
        }

        /// <summary>
        /// Executes the reader.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns></returns>
        public static DataTableReader ExecuteReader(DbCommand command)
        {
            return ExecuteReader(command, CommandBehavior.Default);
        }

        /// <summary>
        /// Executes the reader.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="behavior">The behavior.</param>
        /// <returns></returns>
        public static DataTableReader ExecuteReader(DbCommand command, CommandBehavior behavior)
        {
            // Records whether this method opened the connection, so it closes only a connection it
            // opened itself. This differs from the other helpers, which close any open connection.
            var connectionOpenedHere = false;

            if (command.Connection.State == ConnectionState.Closed)
            {
                connectionOpenedHere = true;
                command.Connection.Open();
            }

            // Every result set is copied into its own DataTable. DataTable.Load moves the reader
            // to the next result set and closes it after the last one, so the loop stops once all
            // sets are read.
            var reader = command.ExecuteReader(behavior);
            var tables = new List<DataTable>();
            var dataTable = new DataTable();

            dataTable.Load(reader);
            tables.Add(dataTable);

            while (!reader.IsClosed)
            {
                dataTable = new DataTable();
                dataTable.Load(reader);
                tables.Add(dataTable);
            }

            if (connectionOpenedHere && command.Connection.State == ConnectionState.Open) command.Connection.Close();

            // Returns a disconnected DataTableReader over all the loaded tables, so the caller can
            // read the results after the connection has been closed.
            return new DataTableReader(tables.ToArray());
        }

        /// <summary>
        /// Executes the non query.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns></returns>
        public static int ExecuteNonQuery(DbCommand command)
        {
            // Opens the connection if it is closed, and always closes it afterwards. The return
            // value is the affected row count reported by the provider.
            if (command.Connection.State == ConnectionState.Closed) command.Connection.Open();
            var result = command.ExecuteNonQuery();
            if (command.Connection.State == ConnectionState.Open) command.Connection.Close();

            return result;
        }

        /// <summary>
        /// Executes the scalar.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns></returns>
        public static object ExecuteScalar(DbCommand command)
        {
            // ExecuteScalar returns the first column of the first row, or null when the query
            // returns no rows.
            if (command.Connection.State == ConnectionState.Closed) command.Connection.Open();
            var result = command.ExecuteScalar();
            if (command.Connection.State == ConnectionState.Open) command.Connection.Close();
            return result;
        }
        #endregion DbCommand
        #endregion Public Functions
    }
}
