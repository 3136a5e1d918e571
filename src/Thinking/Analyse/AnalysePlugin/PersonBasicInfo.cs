/*
 * Adds the person's basic record from tab_person to t_thinking_person once per thinking run. It
 * counts existing rows for this thinking and person first. Only on "0" does it load the person,
 * copy each selected column by name into a new row of a fresh DataSetThinking together with nlevel
 * and nindex, and save that row.
 */
using System;
using System.Data;
using System.Linq;
using Supervision.Search.Thinking.Common;

namespace Supervision.Search.Thinking.Analyse.AnalysePlugin
{
    [AnalyserPlugin("人物基本信息")]
    public class PersonBasicInfo : AnalysePluginBase
    {
        protected override void DoWork()
        {
            // The scalar is compared as text, so only the exact string "0" lets the insert go
            // ahead. This check is outside the try, so errors from it are not caught here.
            string sql_CHECK = "select count(personid) from t_thinking_person where thinkingid='" + SqlText(StartInfo.ThinkingID) + "' and personid='" + SqlText(StartInfo.PersonID) + "'";
            if (DB.ExecuteScalar(sql_CHECK)=="0")
            {
                // Each alias (personid, personname, …) must equal a t_thinking_person column,
                // because the loop below copies by column name.
                string sql_GET = "select id as personid,name as personname,sex,birthday,nativeplace,nationality,idcardnum,workunit,workunitid,postname,postlevel,persontype from tab_person where id='" + SqlText(this.StartInfo.PersonID.ToString()) + "'";
                try
                {
                    using (DataSet ds = new DataSet())
                    {
                        DB.LoadDataSet(sql_GET, ds, "tab_person");
                        // A separate DataSetThinking is used, so this plugin leaves its DataSource
                        // untouched.
                        using (DataSetThinking ndataset = new DataSetThinking())
                        {
                            DataRow dr_NEW = ndataset.Tables["t_thinking_person"].NewRow();
                            dr_NEW["thinkingid"] = StartInfo.ThinkingID;
                            dr_NEW["nLevel"] = Level;
                            dr_NEW["nIndex"] = Index;
                            foreach (DataColumn dc in ds.Tables[0].Columns)
                            {
                                // Rows[0] assumes the person exists; with no tab_person row it
                                // throws, and the catch ends the method without saving.
                                dr_NEW[dc.ColumnName] = ds.Tables[0].Rows[0][dc];
                            }
                            ndataset.Tables["t_thinking_person"].Rows.Add(dr_NEW);
                            DB.UpdateDataSet(ndataset, "t_thinking_person");
                        }
                    }
                }
                catch (Exception ex)
                {
                    string msg = ex.Message;
                }
            }
        }
    }
}
