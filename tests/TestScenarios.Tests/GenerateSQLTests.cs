/*
 * Tests GenerateSQL, which builds INSERT, UPDATE and DELETE text from a DataTable's columns and
 * runs commands over a SqlServerConnection. Each test gets a new database file in its own temp
 * folder holding dbo.T_ST_Order, and the folder is deleted afterwards. A row takes its schema from
 * Table, its statement from a Build*SQL call, and is then written by InsertDataRow, UpdateDataRow
 * or a delete call. These fill the audit columns and both history ids, and updates match on the
 * stored LastServiceHistoryId. ReadOrders reads the result back in OrderId order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using SqlServer;
using Torvonix.TestScenarios.Others;

namespace TestScenarios.Tests
{
    [TestClass]
    public class GenerateSQLTests
    {
        /// <summary>
        /// The table holds the audit columns and both history columns that GenerateSQL fills in
        /// itself, so the tests supply only their own business columns.
        /// </summary>
        private const string CreateOrders = "CREATE TABLE dbo.T_ST_Order (OrderId INTEGER PRIMARY KEY, Name NVARCHAR(50), Value INT, Code VARBINARY(16), RowId INT, "
            + "CreatedBy NVARCHAR(100), CreatedOn DATETIME, ModifiedBy NVARCHAR(100), ModifiedOn DATETIME, LastServiceHistoryId BIGINT, LastOperationHistorySeq BIGINT)";

        /// <summary>
        /// Name is the single key in most tests, so keyed updates and deletes find rows by name.
        /// </summary>
        private static readonly List<string> Keys = new List<string> { "Name" };

        /// <summary>
        /// Set anew by CreateDatabase before each test; DeleteDatabase uses its DataSource to find
        /// the folder to remove.
        /// </summary>
        private SqlServerConnection connection;

        [TestInitialize]
        public void CreateDatabase()
        {
            // A new GUID folder per test keeps each database file apart, so no rows carry over
            // from one test to the next.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            this.connection = new SqlServerConnection(Path.Combine(folder, "Store.db"));
            GenerateSQL.ExecuteNonQuery(GenerateSQL.CreateCommand(CreateOrders, CommandType.Text, this.connection));
        }

        [TestCleanup]
        public void DeleteDatabase()
        {
            // DataSource holds the database file path, so its directory is the per-test folder
            // made in CreateDatabase; the recursive delete removes the file with it.
            Directory.Delete(Path.GetDirectoryName(this.connection.DataSource), true);
        }

        /// <summary>
        /// Builds an empty table with no rows; its name is the SQL table name that the builders
        /// write into their statements.
        /// </summary>
        private static DataTable Table(params string[] columns)
        {
            DataTable table = new DataTable("dbo.T_ST_Order");
            foreach (string column in columns)
            {
                // Code is binary, names ending in "Id" or starting with "Last" are long, and all
                // others are text. The check is case-sensitive, so "ROWID" and "Value" become text
                // columns.
                table.Columns.Add(column, column == "Code" ? typeof(byte[]) : column.EndsWith("Id") || column.StartsWith("Last") ? typeof(long) : typeof(string));
            }

            return table;
        }

        private DataTable ReadOrders()
        {
            DataTable table = new DataTable("dbo.T_ST_Order");
            // ORDER BY OrderId makes Rows[0] and Rows[1] follow the ids the tests chose.
            table.Load(GenerateSQL.ExecuteReader(GenerateSQL.CreateCommand("SELECT * FROM dbo.T_ST_Order ORDER BY OrderId", CommandType.Text, this.connection)));
            return table;
        }

        private DataRow InsertOrder(long orderId, string name, long lastServiceHistoryId)
        {
            DataTable table = Table("OrderId", "Name", "LastServiceHistoryId");
            // The row's own history id is 0; InsertDataRow stores the lastServiceHistoryId
            // argument over it.
            DataRow row = table.Rows.Add(orderId, name, 0L);
            GenerateSQL.InsertDataRow(row, GenerateSQL.BuildInsertSQL(table), this.connection, lastServiceHistoryId, 1);
            // Reads the row back so the caller gets every column of the table, audit ones
            // included, which BuildUpdateSQL over row.Table then sees.
            return this.ReadOrders().Select("OrderId = " + orderId)[0];
        }

        [TestMethod]
        public void BuildInsertSQLWritesTheColumnsAndAddsTheMissingAuditAndHistoryColumns()
        {
            DataTable table = Table("OrderId", "Name", "ROWID", "LastServiceHistoryId");

            // ROWID is left out of the column list. The audit columns and LastOperationHistorySeq
            // missing from the table are appended unbracketed, with matching parameters.
            // LastServiceHistoryId is already present, so it is not added a second time.
            Assert.AreEqual("INSERT INTO dbo.T_ST_Order ([OrderId], [Name], [LastServiceHistoryId], CreatedBy, CreatedOn, ModifiedBy, ModifiedOn, LastOperationHistorySeq) "
                + "VALUES (@OrderId, @Name, @LastServiceHistoryId, @CreatedBy, @CreatedOn, @ModifiedBy, @ModifiedOn, @LastOperationHistorySeq)", GenerateSQL.BuildInsertSQL(table));
            // The second argument names a column to leave out, here the OrderId that the store
            // assigns.
            Assert.AreEqual("INSERT INTO dbo.T_ST_Order ([Name], [LastServiceHistoryId], CreatedBy, CreatedOn, ModifiedBy, ModifiedOn, LastOperationHistorySeq) "
                + "VALUES (@Name, @LastServiceHistoryId, @CreatedBy, @CreatedOn, @ModifiedBy, @ModifiedOn, @LastOperationHistorySeq)", GenerateSQL.BuildInsertSQL(table, "OrderId"));

            // All audit and history columns are present, one in lower case, so nothing is
            // appended; the presence check ignores case.
            DataTable audited = Table("Name", "createdby", "CreatedOn", "ModifiedBy", "ModifiedOn", "LastServiceHistoryId", "LastOperationHistorySeq");
            Assert.AreEqual("INSERT INTO dbo.T_ST_Order ([Name], [createdby], [CreatedOn], [ModifiedBy], [ModifiedOn], [LastServiceHistoryId], [LastOperationHistorySeq]) "
                + "VALUES (@Name, @createdby, @CreatedOn, @ModifiedBy, @ModifiedOn, @LastServiceHistoryId, @LastOperationHistorySeq)", GenerateSQL.BuildInsertSQL(audited));
        }

        [TestMethod]
        public void BuildUpdateSQLMatchesOnTheKeysOrTheRowIdAndTheHistoryId()
        {
            DataTable table = Table("OrderId", "Name", "Value", "LastServiceHistoryId");

            // In the keyed form OrderId is not in the SET list and the audit and history columns
            // are set unbracketed. The WHERE compares the key through ISNULL with a parameter
            // suffixed _NGPKEY, plus the history id, so a row changed since it was read is not
            // matched.
            Assert.AreEqual("UPDATE dbo.T_ST_Order SET [Name]=@Name, [Value]=@Value, ModifiedBy=@ModifiedBy, ModifiedOn=@ModifiedOn, LastServiceHistoryId=@LastServiceHistoryId, "
                + "LastOperationHistorySeq=@LastOperationHistorySeq WHERE ISNULL([Name], '') = ISNULL(@Name_NGPKEY, '') AND  LastServiceHistoryId=@LastServiceHistoryId_NGPKEY",
                GenerateSQL.BuildUpdateSQL(table, Keys));
            // With a table name the row is matched on [<name>Id] = @DbRowId, here [OrderId].
            // LastServiceHistoryId moves into the bracketed SET list, while the history check in
            // the WHERE stays.
            Assert.AreEqual("UPDATE dbo.T_ST_Order SET [Name] = @Name, [Value] = @Value, [LastServiceHistoryId] = @LastServiceHistoryId, ModifiedBy=@ModifiedBy, ModifiedOn=@ModifiedOn, "
                + "LastOperationHistorySeq=@LastOperationHistorySeq WHERE [OrderId] = @DbRowId  AND  LastServiceHistoryId=@LastServiceHistoryId_NGPKEY",
                GenerateSQL.BuildUpdateSQL(table, Keys, "Order"));
        }

        [TestMethod]
        public void DeleteWhereAndFieldBuildersNameTheKeysButNotTheHistoryId()
        {
            DataTable table = Table("OrderId", "Name", "Value", "LastServiceHistoryId");
            List<string> keys = new List<string> { "OrderId", "Name" };

            // Delete by keys compares every key through ISNULL, so null keys still match. Unlike
            // updates, it adds no history id check.
            Assert.AreEqual("DELETE FROM dbo.T_ST_Order WHERE ISNULL([OrderId], '') =ISNULL(@OrderId, '') AND ISNULL([Name], '') =ISNULL(@Name, '')", GenerateSQL.BuildDeleteSQL(table, keys));
            // Delete by id matches on OrderId, the table's first column; a table without columns
            // makes this builder throw IndexOutOfRangeException, as the last assertion shows.
            Assert.AreEqual("DELETE FROM dbo.T_ST_Order WHERE  [OrderId] = @OrderId ", GenerateSQL.BuildDeleteSQLById(table));
            Assert.AreEqual("ISNULL([OrderId],'')=ISNULL(@OrderId, '') AND ISNULL([Name],'')=ISNULL(@Name, '')", GenerateSQL.BuildWhereFieldsSQL(table, keys));
            Assert.AreEqual("[OrderId], [Name], [Value], [LastServiceHistoryId]", GenerateSQL.BuildAllFieldsSQL(table));
            // The history id counts as a key in any letter case. Listed keys must match case
            // exactly, so "Name" is a key and "name" is not.
            Assert.IsTrue(GenerateSQL.IsKey("lastServiceHistoryID", keys));
            Assert.IsTrue(GenerateSQL.IsKey("Name", keys));
            Assert.IsFalse(GenerateSQL.IsKey("name", keys));
            Assert.ThrowsException<IndexOutOfRangeException>(() => GenerateSQL.BuildDeleteSQLById(new DataTable("T_ST_Order")));
        }

        [TestMethod]
        public void ParametersTurnNullAndBlankTextIntoDBNullAndKeepTheTypeOfAnExistingOne()
        {
            DbCommand command = this.connection.CreateCommand();
            // Both null and whitespace-only text become DBNull.Value.
            GenerateSQL.InsertParameter(command, "@Null", null, ParameterDirection.Input);
            GenerateSQL.InsertParameter(command, "@Blank", "  ", ParameterDirection.Input);
            GenerateSQL.InsertParameter(command, "@Text", "a", ParameterDirection.Output);
            GenerateSQL.InsertOrUpdateParameter(command, "@Binary", new byte[] { 1 }, ParameterDirection.Input, SqlDbType.Binary, 4);
            GenerateSQL.InsertOrUpdateParameter(command, "@VarBinary", new byte[] { 2 }, ParameterDirection.Input, SqlDbType.VarBinary, 16);
            // @Binary already exists, so it is updated in place: the value becomes DBNull, but
            // type Binary and size 4 are kept, and the count stays at five rather than six.
            GenerateSQL.InsertOrUpdateParameter(command, "@Binary", "", ParameterDirection.Input);

            Assert.AreEqual(DBNull.Value, command.Parameters["@Null"].Value);
            Assert.AreEqual(DBNull.Value, command.Parameters["@Blank"].Value);
            Assert.AreEqual("a", command.Parameters["@Text"].Value);
            Assert.AreEqual(ParameterDirection.Output, command.Parameters["@Text"].Direction);
            // The connection's commands create SqlParameter instances, which carry the SqlDbType
            // and Size checked below.
            SqlParameter binary = (SqlParameter)command.Parameters["@Binary"];
            SqlParameter varBinary = (SqlParameter)command.Parameters["@VarBinary"];
            Assert.AreEqual(5, command.Parameters.Count);
            Assert.AreEqual(SqlDbType.Binary, binary.SqlDbType);
            Assert.AreEqual(4, binary.Size);
            Assert.AreEqual(DBNull.Value, binary.Value);
            Assert.AreEqual(SqlDbType.VarBinary, varBinary.SqlDbType);
            Assert.AreEqual(16, varBinary.Size);
        }

        [TestMethod]
        public void InsertDataRowWritesTheRowWithItsAuditColumnsAndHistoryIds()
        {
            // One second of slack allows for clock granularity; the stored dates are compared with
            // UtcNow, so the audit dates are written in UTC.
            DateTime before = DateTime.UtcNow.AddSeconds(-1);
            DataTable table = Table("OrderId", "Name", "ROWID", "LastServiceHistoryId");
            DataRow row = table.Rows.Add(7L, "First", 99L, 0L);

            // History ids 11 and 12 land in LastServiceHistoryId and LastOperationHistorySeq,
            // replacing the row's 0.
            GenerateSQL.InsertDataRow(row, GenerateSQL.BuildInsertSQL(table), this.connection, 11, 12);

            DataRow stored = this.ReadOrders().Rows[0];
            Assert.AreEqual(7L, stored["OrderId"]);
            Assert.AreEqual("First", stored["Name"]);
            // ROWID is left out of the insert, so the row's ROWID value never reaches the store.
            Assert.AreEqual(DBNull.Value, stored["RowId"]);
            Assert.AreEqual(Utilities.DomainUserName, stored["CreatedBy"]);
            Assert.AreEqual(Utilities.DomainUserName, stored["ModifiedBy"]);
            Assert.IsTrue((DateTime)stored["CreatedOn"] >= before && (DateTime)stored["ModifiedOn"] <= DateTime.UtcNow);
            Assert.AreEqual(11L, stored["LastServiceHistoryId"]);
            Assert.AreEqual(12L, stored["LastOperationHistorySeq"]);
            // InsertDataRow opens and closes the connection itself and leaves it closed.
            Assert.AreEqual(ConnectionState.Closed, this.connection.State);
        }

        [TestMethod]
        public void InsertDataRowLeavesOutTheIdColumnAndTypesTheBinaryColumns()
        {
            // createdBy is in the table with a value, yet the stored CreatedBy becomes the domain
            // user name.
            DataTable table = Table("OrderId", "Name", "Code", "createdBy");
            table.Rows.Add(0L, "Binary", new byte[] { 1, 2, 3 }, "Someone");
            DataRow row = table.Rows.Add(0L, "", new byte[] { 4, 5 }, null);
            // OrderId is left out, so the store assigns 1 and then 2 to the two inserts.
            string sql = GenerateSQL.BuildInsertSQL(table, "OrderId");

            // The two calls pass the size map for Code in different dictionary slots; both store
            // the bytes unchanged.
            GenerateSQL.InsertDataRow(table.Rows[0], sql, this.connection, 1, 1, "OrderId", null, new Dictionary<string, int> { { "Code", 16 } });
            GenerateSQL.InsertDataRow(row, sql, this.connection, 2, 2, "OrderId", new Dictionary<string, int> { { "Code", 2 } }, null);

            DataTable stored = this.ReadOrders();
            Assert.AreEqual(2, stored.Rows.Count);
            Assert.AreEqual(1L, stored.Rows[0]["OrderId"]);
            CollectionAssert.AreEqual(new byte[] { 1, 2, 3 }, (byte[])stored.Rows[0]["Code"]);
            Assert.AreEqual(Utilities.DomainUserName, stored.Rows[0]["CreatedBy"]);
            Assert.AreEqual(2L, stored.Rows[1]["OrderId"]);
            // Empty text is written as DBNull.
            Assert.AreEqual(DBNull.Value, stored.Rows[1]["Name"]);
            CollectionAssert.AreEqual(new byte[] { 4, 5 }, (byte[])stored.Rows[1]["Code"]);
        }

        [TestMethod]
        public void UpdateDataRowByKeysWritesTheRowOnlyWhenItsHistoryIdIsCurrent()
        {
            DataRow row = this.InsertOrder(1, "Keyed", 5);
            // The row came from the store with every column. CreatedBy is written as given, while
            // ModifiedBy is replaced by the domain user.
            row["Value"] = 42;
            row["CreatedBy"] = "Other";
            row["ModifiedBy"] = "Other";
            string sql = GenerateSQL.BuildUpdateSQL(row.Table, Keys);

            // The row holds history id 5, which matches the store, so the update applies and sets
            // history ids 6 and 7.
            GenerateSQL.UpdateDataRow(row, sql, this.connection, 6, 7, Keys, false);

            DataRow stored = this.ReadOrders().Rows[0];
            Assert.AreEqual(42, stored["Value"]);
            Assert.AreEqual("Other", stored["CreatedBy"]);
            Assert.AreEqual(Utilities.DomainUserName, stored["ModifiedBy"]);
            Assert.AreEqual(6L, stored["LastServiceHistoryId"]);
            Assert.AreEqual(7L, stored["LastOperationHistorySeq"]);

            row["Value"] = 43;
            // The stored history id is now 6, so this second update is expected to match no row,
            // and Value stays at 42.
            GenerateSQL.UpdateDataRow(row, sql, this.connection, 8, 9, Keys, false);

            Assert.AreEqual(42, this.ReadOrders().Rows[0]["Value"]);
        }

        [TestMethod]
        public void UpdateDataRowByKeysFindsTheRowByAKeyEndingInIdOrByTheKeysOldValueAndFillsTheMissingAuditColumns()
        {
            this.InsertOrder(1, "First", 5);
            this.InsertOrder(2, "Second", 5);
            List<string> idKey = new List<string> { "OrderId" };
            DataTable table = Table("OrderId", "Name", "LastServiceHistoryId");
            // A bare three-column row: UpdateDataRow fills in the missing ModifiedBy and history
            // columns. The key OrderId ends in Id and is matched on its value 1.
            DataRow first = table.Rows.Add(1L, "Renamed", 5L);

            GenerateSQL.UpdateDataRow(first, GenerateSQL.BuildUpdateSQL(table, idKey), this.connection, 6, 7, idKey, false);

            DataTable stored = this.ReadOrders();
            Assert.AreEqual("Renamed", stored.Rows[0]["Name"]);
            Assert.AreEqual(Utilities.DomainUserName, stored.Rows[0]["ModifiedBy"]);
            Assert.AreEqual(7L, stored.Rows[0]["LastOperationHistorySeq"]);
            Assert.AreEqual("Second", stored.Rows[1]["Name"]);

            DataRow second = stored.Rows[1];
            second["Name"] = "Second renamed";
            // Name is both the key and the changed column, so the row must be found by its loaded
            // value "Second", not by the new name.
            GenerateSQL.UpdateDataRow(second, GenerateSQL.BuildUpdateSQL(stored, Keys), this.connection, 8, 9, Keys, false);

            Assert.AreEqual("Second renamed", this.ReadOrders().Rows[1]["Name"]);
        }

        [TestMethod]
        public void UpdateDataRowByRowIdWritesTheRowOfThatId()
        {
            this.InsertOrder(1, "Other", 5);
            DataRow row = this.InsertOrder(2, "ById", 5);
            row["Name"] = "Renamed";
            row["Code"] = new byte[] { 9 };
            // The "Order" table name makes the update match on [OrderId] = @DbRowId, so only row 2
            // changes.
            string sql = GenerateSQL.BuildUpdateSQL(row.Table, Keys, "Order");

            GenerateSQL.UpdateDataRow(row, sql, this.connection, 6, 7, Keys, true, "OrderId", null, new Dictionary<string, int> { { "Code", 16 } });

            DataTable stored = this.ReadOrders();
            Assert.AreEqual("Other", stored.Rows[0]["Name"]);
            // The first row keeps history id 5, which shows the update did not touch it.
            Assert.AreEqual(5L, stored.Rows[0]["LastServiceHistoryId"]);
            Assert.AreEqual("Renamed", stored.Rows[1]["Name"]);
            CollectionAssert.AreEqual(new byte[] { 9 }, (byte[])stored.Rows[1]["Code"]);
            Assert.AreEqual(6L, stored.Rows[1]["LastServiceHistoryId"]);
        }

        [TestMethod]
        public void DeleteDataRowRemovesTheRowOfItsKeysAndDeleteDataRowByIdTheRowOfItsId()
        {
            DataRow keyed = this.InsertOrder(1, "Keyed", 5);
            DataRow byId = this.InsertOrder(2, "ById", 5);
            this.InsertOrder(3, "Kept", 5);

            GenerateSQL.DeleteDataRow(keyed, GenerateSQL.BuildDeleteSQL(keyed.Table, Keys), this.connection, Keys);
            // Neither delete checks the history id. Row 3 matches neither the key "Keyed" nor id
            // 2, so it is kept.
            GenerateSQL.DeleteDataRowById(byId, GenerateSQL.BuildDeleteSQLById(byId.Table), this.connection, Keys);

            DataTable stored = this.ReadOrders();
            Assert.AreEqual(1, stored.Rows.Count);
            Assert.AreEqual("Kept", stored.Rows[0]["Name"]);
        }

        [TestMethod]
        public void CommandsRunWithATenMinuteTimeoutAndReadEveryResultSet()
        {
            this.InsertOrder(1, "A", 5);
            this.InsertOrder(2, "B", 5);
            // Value is NULL in both rows, so ISNULL(Value, 0) = 0 holds for each and the count is
            // 2.
            DbCommand count = GenerateSQL.CreateCommand("SELECT COUNT(*) FROM dbo.T_ST_Order WHERE ISNULL(Value, @Value) = @Value", CommandType.Text, this.connection);
            GenerateSQL.InsertParameter(count, "@Value", 0, ParameterDirection.Input);
            DbCommand update = GenerateSQL.CreateCommand("UPDATE dbo.T_ST_Order SET Value = @Value", CommandType.Text, this.connection);
            GenerateSQL.InsertParameter(update, "@Value", 3, ParameterDirection.Input);
            DbCommand read = GenerateSQL.CreateCommand("SELECT Name FROM dbo.T_ST_Order ORDER BY Name; SELECT Value FROM dbo.T_ST_Order WHERE Name = @Name", CommandType.Text, this.connection);
            GenerateSQL.InsertParameter(read, "@Name", "B", ParameterDirection.Input);

            // CreateCommand sets the timeout to 600 seconds, ten minutes.
            Assert.AreEqual(600, count.CommandTimeout);
            // The count comes back as a long.
            Assert.AreEqual(2L, GenerateSQL.ExecuteScalar(count));
            Assert.AreEqual(2, GenerateSQL.ExecuteNonQuery(update));
            // The reader holds both result sets. Each Load consumes one and moves on to the next,
            // and after the last one the reader is closed.
            DataTableReader reader = GenerateSQL.ExecuteReader(read);
            DataTable names = new DataTable();
            names.Load(reader);
            DataTable values = new DataTable();
            values.Load(reader);

            Assert.AreEqual("A", names.Rows[0]["Name"]);
            Assert.AreEqual("B", names.Rows[1]["Name"]);
            Assert.AreEqual(1, values.Rows.Count);
            Assert.AreEqual(3, values.Rows[0]["Value"]);
            Assert.IsTrue(reader.IsClosed);
        }

        [TestMethod]
        public void ATableOfAnotherSchemaAfterACommaIsFound()
        {
            this.InsertOrder(1, "A", 5);
            GenerateSQL.ExecuteNonQuery(GenerateSQL.CreateCommand("CREATE TABLE inv.T_ST_Batch (BatchId INTEGER PRIMARY KEY)", CommandType.Text, this.connection));
            GenerateSQL.ExecuteNonQuery(GenerateSQL.CreateCommand("INSERT INTO inv.T_ST_Batch (BatchId) VALUES (1), (2)", CommandType.Text, this.connection));

            // The comma join pairs order 1 with batches 1 and 2, both with BatchId >= 1, so the
            // count is 2.
            DbCommand count = GenerateSQL.CreateCommand("SELECT COUNT(*) FROM dbo.T_ST_Order o, inv.T_ST_Batch b WHERE b.BatchId >= o.OrderId", CommandType.Text, this.connection);

            Assert.AreEqual(2L, GenerateSQL.ExecuteScalar(count));
        }

        [TestMethod]
        public void ExecuteReaderLeavesTheCallersConnectionOpenAndTheOthersCloseIt()
        {
            DbCommand read = GenerateSQL.CreateCommand("SELECT 1", CommandType.Text, this.connection);
            DbCommand write = GenerateSQL.CreateCommand("DELETE FROM dbo.T_ST_Order", CommandType.Text, this.connection);

            // A closed connection is opened for the read and closed again.
            GenerateSQL.ExecuteReader(read);
            Assert.AreEqual(ConnectionState.Closed, this.connection.State);
            this.connection.Open();
            // A connection the caller opened stays open after ExecuteReader.
            GenerateSQL.ExecuteReader(read);
            Assert.AreEqual(ConnectionState.Open, this.connection.State);
            // ExecuteScalar and ExecuteNonQuery close the connection even when the caller opened
            // it.
            GenerateSQL.ExecuteScalar(read);
            Assert.AreEqual(ConnectionState.Closed, this.connection.State);
            this.connection.Open();
            GenerateSQL.ExecuteNonQuery(write);
            Assert.AreEqual(ConnectionState.Closed, this.connection.State);
        }
    }
}
