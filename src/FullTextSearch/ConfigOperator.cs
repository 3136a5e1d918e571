/*
 * Builds, loads and saves the search configuration: a DSConfig dataset whose DataBase table lists
 * the database tables to index, each with a key column and the columns kept out of indexed
 * content. The file path is read from the configpath app setting when the object is created.
 * BuildData fills rows in memory, Save writes the whole dataset as XML to that path, and Read
 * loads XML from the same path into the same dataset. The DataBase and Directory properties return
 * the dataset's own tables, so changes made through them are what Save writes.
 */
using System.Web.Configuration;

namespace Supervision.Search.FullTextSearch
{
    public class ConfigOperator
    {
        string ConfigPath;
        DSConfig Config;

        public ConfigOperator()
        {
            // The configpath key must be present: a missing key gives null, ToString then throws,
            // and construction fails before any file is touched.
            ConfigPath = WebConfigurationManager.AppSettings["configpath"].ToString();
            Config = new DSConfig();
        }

        /// <summary>
        /// Each call appends rows and does not clear the table first; TAB_PERSON is the only entry
        /// that keeps a column besides ID, namely IMAGE, out of content.
        /// </summary>
        public void BuildData()
        {
            //人
            AddDataBaseRow("TAB_PERSON", "ID,IMAGE", "ID");
            AddDataBaseRow("TAB_PERSON_ASSETS", "ID", "ID");
            AddDataBaseRow("TAB_PERSON_AWARDPUNISH", "ID", "ID");
            AddDataBaseRow("TAB_PERSON_BRIBERYINFO", "ID", "ID");
            AddDataBaseRow("TAB_PERSON_CADREINFO", "ID", "ID");
            AddDataBaseRow("TAB_PERSON_COMRECORD", "ID", "ID");
            AddDataBaseRow("TAB_PERSON_FAMILYMEMBER", "ID", "ID");
            AddDataBaseRow("TAB_PERSON_JOB", "ID", "ID");
            AddDataBaseRow("TAB_PERSON_LEAVEPOSTAUDIT", "ID", "ID");
            AddDataBaseRow("TAB_PERSON_WHEREABOUTS", "ID", "ID");
            //单位
            AddDataBaseRow("TAB_UNIT", "ID", "ID");
            AddDataBaseRow("TAB_UNIT_ASSETS", "ID", "ID");
            //重大事项
            AddDataBaseRow("TAB_S_ADMINAPPROVAL", "ID", "ID");
            AddDataBaseRow("TAB_S_ADMINPENALTY", "ID", "ID");
            AddDataBaseRow("TAB_S_AUDITINFO", "ID", "ID");
            AddDataBaseRow("TAB_S_DRCPROJECT", "ID", "ID");
            AddDataBaseRow("TAB_S_FINANCIALINFO", "ID", "ID");
            AddDataBaseRow("TAB_S_GOVSTOCK", "ID", "ID");
            AddDataBaseRow("TAB_S_HOTINFO", "ID", "ID");
            AddDataBaseRow("TAB_S_LANDTRADE", "ID", "ID");
            AddDataBaseRow("TAB_S_LAWEXECUTION", "ID", "ID");
            AddDataBaseRow("TAB_S_PROJECTS", "ID", "ID");
            AddDataBaseRow("TAB_S_PROPERTYRIGHTDEALING", "ID", "ID");
        }
        /// <summary>
        /// notcontent is a comma-separated list of fields that are not indexed as content. keyfield
        /// names the column used to identify each record.
        /// </summary>
        private void AddDataBaseRow(string tablename, string notcontent, string keyfield)
        {
            // NewDataBaseRow only creates a row with the table's columns; the row is not part of
            // the table until Rows.Add below.
            DSConfig.DataBaseRow dr = Config.DataBase.NewDataBaseRow();
            dr.TableName = tablename;
            dr.NotContentFields = notcontent;
            dr.KeyField = keyfield;
            Config.DataBase.Rows.Add(dr);
        }
        private void AddDirectoryRow()
        {
        }

        public void Read()
        {
            Config.ReadXml(ConfigPath);
        }

        public void Save()
        {
            Config.WriteXml(ConfigPath);
        }

        public DSConfig.DataBaseDataTable DataBase
        {
            get
            {
                return Config.DataBase;
            }
        }
        public DSConfig.DirectoryDataTable Directory
        {
            get
            {
                return Config.Directory;
            }
        }
    }
}
