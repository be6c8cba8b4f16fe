// Stand-in for the platform's server: generic and smart tables, their schema and their rows.
namespace Torvonix.Foundation.Server
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessObjects.QueryObject;
    using Torvonix.Foundation.Common;
    using Torvonix.Foundation.Common.Base;
    using Torvonix.Foundation.Common.Helpers;

    /// <summary>
    /// The table services. A table keeps its rows in <see cref="TableEntity.Data"/> from the generation of its schema on:
    /// a column <c>&lt;Table&gt;Id</c>, a column for each property, and the audit and history columns.
    /// Only the services that load rows hand them back.
    /// </summary>
    internal static class TableServer
    {
        /// <summary>
        /// Creates a table, without rows.
        /// </summary>
        internal static T Create<T>(T table) where T : TableEntity
        {
            return Bare(GenericServer.Create(Bare(Store.Copy(table))));
        }

        /// <summary>
        /// A copy of the stored table of the type of <paramref name="type"/> and that Id, without its rows.
        /// </summary>
        internal static T GetById<T>(T type, long id) where T : TableEntity
        {
            return Bare((T)GenericServer.GetById(type, id));
        }

        /// <summary>
        /// A copy of the stored table with the rows that pass all the filters.
        /// </summary>
        internal static T GetByIdWithFilter<T>(T type, long id, FilterCollection filters) where T : TableEntity
        {
            return WithRows(type, id, rows =>
            {
                rows.Rows.Cast<DataRow>().Where(row => !GenericServer.Matches(row, filters)).ToList().ForEach(rows.Rows.Remove);
                return rows;
            });
        }

        /// <summary>
        /// A copy of the stored table with its rows, sorted by the columns given.
        /// </summary>
        internal static T LoadData<T>(T table, SortingObjectCollection sorting) where T : TableEntity
        {
            return WithRows(table, table.Id, rows =>
            {
                rows.DefaultView.Sort = string.Join(", ", (sorting ?? new SortingObjectCollection()).Select(s => string.Format("[{0}] {1}", s.Name, s.Direction == SortDirection.Descending ? "DESC" : "ASC")));
                return rows.DefaultView.ToTable();
            });
        }

        /// <summary>
        /// Generates the schema of a table from its properties; the rows that it holds keep their values.
        /// </summary>
        internal static T GenerateSchema<T>(T table) where T : TableEntity
        {
            return Bare(GenericServer.Change(table, stored =>
            {
                DataTable rows = new DataTable(stored.Name);
                rows.Columns.Add(stored.Name + "Id", typeof(long));
                foreach (TableProperty property in stored.Columns.Cast<TableProperty>().OrderBy(p => p.Position))
                {
                    ScalarType scalarType = (ScalarType)Store.GetByName(typeof(ScalarType), property.ScalarType.Name);
                    rows.Columns.Add(property.Name, Type.GetType(scalarType.NativeType));
                }

                rows.Columns.Add("CreatedBy", typeof(string));
                rows.Columns.Add("CreatedOn", typeof(DateTime));
                rows.Columns.Add("ModifiedBy", typeof(string));
                rows.Columns.Add("ModifiedOn", typeof(DateTime));
                rows.Columns.Add("LastServiceHistoryId", typeof(long));
                rows.Columns.Add("LastOperationHistorySeq", typeof(long));
                if (stored.Data != null)
                {
                    rows.Merge(Rows(stored.Data), false, MissingSchemaAction.Ignore);
                }

                stored.Data = Write(rows);
            }));
        }

        /// <summary>
        /// Inserts the rows given, or replaces the stored row whose key columns hold the same values.
        /// </summary>
        internal static T InsertOrUpdateRows<T>(T table, NgpDataSet values) where T : TableEntity
        {
            long serviceHistoryId = Store.NextId();
            return ChangeRows(table, values, (stored, rows, value) =>
            {
                DataRow row = Find(stored, rows, value);
                if (row == null)
                {
                    row = rows.Rows.Add();
                    row[stored.Name + "Id"] = Store.NextId();
                    row["CreatedBy"] = Store.CurrentUser;
                    row["CreatedOn"] = DateTime.UtcNow;
                }

                foreach (string name in stored.Columns.Cast<TableProperty>().Select(p => p.Name).Where(n => rows.Columns.Contains(n) && value.Table.Columns.Contains(n)))
                {
                    row[name] = value[name];
                }

                row["ModifiedBy"] = Store.CurrentUser;
                row["ModifiedOn"] = DateTime.UtcNow;
                row["LastServiceHistoryId"] = serviceHistoryId;
                row["LastOperationHistorySeq"] = 1;
            });
        }

        /// <summary>
        /// Removes the stored rows whose key columns hold the values of a row given.
        /// </summary>
        internal static T RemoveRows<T>(T table, NgpDataSet values) where T : TableEntity
        {
            return ChangeRows(table, values, (stored, rows, value) =>
            {
                DataRow row = Find(stored, rows, value);
                if (row != null)
                {
                    rows.Rows.Remove(row);
                }
            });
        }

        /// <summary>
        /// Adds the properties given to a table, or replaces its properties of the same name.
        /// </summary>
        internal static T FullUpdate<T>(T table, IEnumerable<TableProperty> properties) where T : TableEntity
        {
            return Bare(GenericServer.Change(table, stored =>
            {
                foreach (TableProperty property in properties ?? new TableProperty[0])
                {
                    int index = stored.Columns.Cast<TableProperty>().ToList().FindIndex(p => p.Name == property.Name);
                    if (index < 0)
                    {
                        stored.Columns.Add(property);
                    }
                    else
                    {
                        stored.Columns[index] = property;
                    }
                }
            }));
        }

        /// <summary>
        /// Terminates a table.
        /// </summary>
        internal static T Terminate<T>(T table) where T : TableEntity
        {
            return Bare(GenericServer.SetState(table, UniversalState.Terminated));
        }

        /// <summary>
        /// The table without its rows.
        /// </summary>
        private static T Bare<T>(T table) where T : TableEntity
        {
            table.Data = null;
            return table;
        }

        /// <summary>
        /// A copy of the stored table with its rows as <paramref name="select"/> makes them, when its schema is generated.
        /// </summary>
        private static T WithRows<T>(T type, long id, Func<DataTable, DataTable> select) where T : TableEntity
        {
            T table = (T)GenericServer.GetById(type, id);
            if (table.Data != null)
            {
                table.Data = Write(select(Rows(table.Data)));
            }

            return table;
        }

        /// <summary>
        /// Runs a change on the stored rows for each row given and stores them again; refused before the schema is generated.
        /// </summary>
        private static T ChangeRows<T>(T table, NgpDataSet values, Action<TableEntity, DataTable, DataRow> change) where T : TableEntity
        {
            return Bare(GenericServer.Change(table, stored =>
            {
                if (stored.Data == null)
                {
                    throw Store.Fault("10003", string.Format("The schema of {0} is not generated", stored.Name));
                }

                DataTable rows = Rows(stored.Data);
                foreach (DataRow value in Rows(values).Rows)
                {
                    change(stored, rows, value);
                }

                stored.Data = Write(rows);
            }));
        }

        /// <summary>
        /// The stored row whose key columns hold the values of the row given, or null; a table without keys matches none.
        /// </summary>
        private static DataRow Find(TableEntity table, DataTable rows, DataRow value)
        {
            FilterCollection keys = new FilterCollection();
            keys.AddRange(table.Columns.Cast<TableProperty>().Where(p => p.IsKey).Select(p => new Filter { Name = p.Name, Operator = FieldOperator.Equals, Value = GenericServer.FieldValue(value, p.Name) }));
            return keys.Count == 0 ? null : rows.Rows.Cast<DataRow>().FirstOrDefault(row => GenericServer.Matches(row, keys));
        }

        /// <summary>
        /// The first table of a data set as it crosses the wire.
        /// </summary>
        internal static DataTable Rows(NgpDataSet data)
        {
            DataSet dataSet = new DataSet();
            dataSet.ReadXmlSchema(new StringReader(data.XMLSchema));
            dataSet.ReadXml(new StringReader(data.DataXML), XmlReadMode.IgnoreSchema);
            return dataSet.Tables[0];
        }

        /// <summary>
        /// A table as it crosses the wire.
        /// </summary>
        private static NgpDataSet Write(DataTable rows)
        {
            return GenericServer.ToNgpDataSet(rows.DataSet ?? new DataSet { Tables = { rows } });
        }
    }
}
