/*
 * Runs SQL against MySQL through one of two shared instances, each bound to a named connection
 * string. Each call opens its own connection from the configuration and closes it before
 * returning. ExecuteReader is the exception: its connection stays open until the caller closes the
 * returned reader. The only state an instance holds is the connection name, so calls share nothing
 * but the configuration.
 */
using System.Configuration;
using System.Data;
using System.Text;
using MySqlConnector;

namespace Supervision.DataAccess
{
    /// <summary>
    /// 数据库访问。每次调用打开自己的连接，多个线程可同时使用。
    /// </summary>
    public class DBFactory
    {
        /// <summary>
        /// 本地业务库，连接串 Local
        /// </summary>
        public static readonly DBFactory Local = new DBFactory("Local");

        /// <summary>
        /// 身份证照片库，连接串 LocalZP
        /// </summary>
        public static readonly DBFactory LocalZP = new DBFactory("LocalZP");

        /// <summary>
        /// Key into ConfigurationManager.ConnectionStrings, read again on every Open.
        /// </summary>
        private string connectionName;

        /// <summary>
        /// Private, so Local and LocalZP are the only instances.
        /// </summary>
        private DBFactory(string name)
        {
            connectionName = name;
        }

        private MySqlConnection Open()
        {
            // A name missing from the configuration gives null here and ends in a
            // NullReferenceException.
            MySqlConnection conn = new MySqlConnection(ConfigurationManager.ConnectionStrings[connectionName].ConnectionString);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// 第一行第一列的值，没有值时为 ""
        /// </summary>
        public string ExecuteScalar(string sql)
        {
            using (MySqlConnection conn = Open())
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            {
                object value = cmd.ExecuteScalar();
                // A SQL NULL comes back as DBNull, whose ToString is "", so no row and NULL look
                // alike; for example, a count of three gives "3".
                return value == null ? "" : value.ToString();
            }
        }

        /// <summary>
        /// 打开的读取器，Close 时一并关闭连接
        /// </summary>
        public IDataReader ExecuteReader(string sql)
        {
            // The command does not own the connection in a using. CommandBehavior.CloseConnection
            // ties the connection to the reader, so the caller must Close the reader to free it.
            MySqlCommand cmd = new MySqlCommand(sql, Open());
            return cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }

        /// <summary>
        /// 查询结果填入（追加到）ds 的 table 表
        /// </summary>
        public void LoadDataSet(string sql, DataSet ds, string table)
        {
            using (MySqlConnection conn = Open())
            using (MySqlDataAdapter adapter = new MySqlDataAdapter(sql, conn))
            {
                // Fill creates the table when it is missing and otherwise appends to it.
                adapter.Fill(ds, table);
            }
        }

        public int ExecuteNonQuery(CommandType commandType, string sql)
        {
            using (MySqlConnection conn = Open())
            using (MySqlCommand cmd = new MySqlCommand(sql, conn))
            {
                cmd.CommandType = commandType;
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 把 ds 中 table 表新增的行写入同名数据库表
        /// </summary>
        public void UpdateDataSet(DataSet ds, string table)
        {
            DataTable dt = ds.Tables[table];
            using (MySqlConnection conn = Open())
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Only added rows are written; modified and deleted rows are skipped.
                    if (dr.RowState != DataRowState.Added)
                        continue;
                    StringBuilder names = new StringBuilder();
                    StringBuilder values = new StringBuilder();
                    // There is one command per row on the shared connection and no transaction, so
                    // rows inserted before a failing one stay in the database.
                    MySqlCommand cmd = new MySqlCommand("", conn);
                    foreach (DataColumn dc in dt.Columns)
                    {
                        names.Append(names.Length == 0 ? "" : ",").Append(dc.ColumnName);
                        // For example, columns ID and NAME at ordinals 0 and 1 give "insert into T
                        // (ID,NAME) values (@p0,@p1)".
                        values.Append(values.Length == 0 ? "" : ",").Append("@p").Append(dc.Ordinal);
                        cmd.Parameters.AddWithValue("@p" + dc.Ordinal, dr[dc]);
                    }
                    cmd.CommandText = "insert into " + dt.TableName + " (" + names + ") values (" + values + ")";
                    cmd.ExecuteNonQuery();
                }
            }
            // This marks the added rows Unchanged so a repeat call does not insert them again. It
            // is reached only if every insert succeeded.
            dt.AcceptChanges();
        }
    }
}
