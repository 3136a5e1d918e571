/*
 * A typed DataSet holding the indexing configuration in two string-only tables, "DataBase" and
 * "Directory". Each table overrides row creation, so every row it holds, whether added by value
 * array, NewRow or loading, is its typed row class. That is why callers can cast rows to
 * DataBaseRow or DirectoryRow inside foreach. The typed properties read and write the same named
 * columns as the indexer does.
 */
using System;
using System.Data;

namespace Supervision.Search.FullTextSearch
{
    /// <summary>
    /// 索引配置：要索引的数据库表（DataBase）和文件目录（Directory）
    /// </summary>
    public class DSConfig : DataSet
    {
        /// <summary>
        /// Both tables are created with the set and added in the constructor, so Tables holds
        /// DataBase first and Directory second.
        /// </summary>
        private DataBaseDataTable dataBase = new DataBaseDataTable();
        private DirectoryDataTable directory = new DirectoryDataTable();

        public DSConfig()
        {
            // DataSetName is the root element name when the set is written as XML.
            DataSetName = "DSConfig";
            Tables.Add(dataBase);
            Tables.Add(directory);
        }

        public DataBaseDataTable DataBase
        {
            get { return dataBase; }
        }

        public DirectoryDataTable Directory
        {
            get { return directory; }
        }

        public class DataBaseDataTable : DataTable
        {
            public DataBaseDataTable() : base("DataBase")
            {
                Columns.Add("TableName", typeof(string));
                Columns.Add("NotContentFields", typeof(string));
                Columns.Add("KeyField", typeof(string));
            }

            public DataBaseRow NewDataBaseRow()
            {
                // The cast holds because NewRowFromBuilder below always returns a DataBaseRow.
                return (DataBaseRow)NewRow();
            }

            /// <summary>
            /// DataTable calls this for every new row, including Rows.Add(values) and rows loaded
            /// from data, so no plain DataRow enters the table.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DataBaseRow(builder);
            }

            /// <summary>
            /// DataTable uses this type when it builds row arrays, for example from Select.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(DataBaseRow);
            }
        }

        public class DataBaseRow : DataRow
        {
            internal DataBaseRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string TableName
            {
                // The cast throws InvalidCastException when the column holds DBNull, which is the
                // case for a row whose value was never set.
                get { return (string)this["TableName"]; }
                set { this["TableName"] = value; }
            }

            public string NotContentFields
            {
                get { return (string)this["NotContentFields"]; }
                set { this["NotContentFields"] = value; }
            }

            public string KeyField
            {
                get { return (string)this["KeyField"]; }
                set { this["KeyField"] = value; }
            }
        }

        /// <summary>
        /// There is no NewDirectoryRow; rows are added with Rows.Add(path, format, isContain) in
        /// column order.
        /// </summary>
        public class DirectoryDataTable : DataTable
        {
            public DirectoryDataTable() : base("Directory")
            {
                Columns.Add("Path", typeof(string));
                Columns.Add("FileFormat", typeof(string));
                Columns.Add("IsContain", typeof(string));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DirectoryRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(DirectoryRow);
            }
        }

        public class DirectoryRow : DataRow
        {
            internal DirectoryRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string Path
            {
                get { return (string)this["Path"]; }
                set { this["Path"] = value; }
            }

            public string FileFormat
            {
                get { return (string)this["FileFormat"]; }
                set { this["FileFormat"] = value; }
            }

            /// <summary>
            /// This is kept as text, not bool; callers write "true" or "false".
            /// </summary>
            public string IsContain
            {
                get { return (string)this["IsContain"]; }
                set { this["IsContain"] = value; }
            }
        }
    }
}
