/*
 * Copies a person's petition records from tab_person_xf into t_thinking_personxf of DataSource and
 * saves that table with one UpdateDataSet call.
 */
using System;
using System.Data;
using System.Linq;
using Supervision.Search.Thinking.Common;
using Supervision.DataAccess;

namespace Supervision.Search.Thinking.Analyse.AnalysePlugin
{
    [AnalyserPlugin("人物信访信息")]
    public class XFInfo : AnalysePluginBase
    {
        /// <summary>
        /// ISSUECONTENT is cut to at most 20 characters by substr and made plain text by to_char,
        /// so only a short preview is stored.
        /// </summary>
        protected override void DoWork()
        {
            //信访信息查询
            string sql = "select XFNO, ISSUETYPECODE, to_char(substr(ISSUECONTENT, 0, 20)) as ISSUECONTENT, XFDATE from tab_person_xf where personid='" + SqlText(StartInfo.PersonID) + "'";
            try
            {
                using (DataSet ds = new DataSet())
                {
                    DB.LoadDataSet(sql, ds, "tab_person_xf");
                    foreach (DataRow dr in ds.Tables["tab_person_xf"].Rows)
                    {
                        // The key is thinkingid, personid and xfno, so a repeated XFNO makes
                        // Rows.Add throw; the catch then ends the method and nothing is saved.
                        DataRow _new = this.DataSource.Tables["t_thinking_personxf"].NewRow();
                        _new["THINKINGID"] = StartInfo.ThinkingID;
                        _new["PERSONID"] = StartInfo.PersonID;
                        _new["XFNO"] = dr["XFNO"];
                        _new["ISSUETYPECODE"] = dr["ISSUETYPECODE"];
                        _new["ISSUECONTENT"] = dr["ISSUECONTENT"];
                        _new["XFDATE"] = dr["XFDATE"];
                        DataSource.Tables["t_thinking_personxf"].Rows.Add(_new);
                    }
                    DB.UpdateDataSet(DataSource, "t_thinking_personxf");
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
        }
    }
}
