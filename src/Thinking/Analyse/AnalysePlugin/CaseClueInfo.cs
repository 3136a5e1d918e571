/*
 * Records the case clues tied to the start person and branches the analysis to the other people
 * those clues name. DoWork reads each clue together with its object rows and adds one row per
 * object to the t_thinking_personclue table of the shared DataSource, saving as it goes. For each
 * object that names someone other than the start person, it runs a PersonBasicInfo plugin one
 * level deeper, as a child of this plugin.
 */
using System;
using System.Linq;
using System.Data;

using Supervision.Search.Thinking.Common;

namespace Supervision.Search.Thinking.Analyse.AnalysePlugin
{
    /// <summary>
    /// 人物相关案件（线索）。
    /// </summary>
    [AnalyserPlugin("人物案件线索信息")]
    public class CaseClueInfo : AnalysePluginBase
    {
        protected override void DoWork()
        {
            // Clues are chosen by the clue's own appelleeid, while the appelleeid and appellee
            // read below come from the joined object row; a null PersonID is matched as the empty
            // string.
            string sql = @"select c.cluecode, c.mainproblem, o.appellee, o.appelleeid, o.objecttype from t_caseclue c left join t_caseclueobjects o on c.cluecode=o.cluecode where c.appelleeid='" + (StartInfo.PersonID ?? "").Replace("'", "''") + "'";

            try
            {
                using (DataSet ds = new DataSet())
                {
                    DB.LoadDataSet(sql, ds, "t_caseclue");

                    foreach (DataRow row in ds.Tables["t_caseclue"].Rows)
                    {
                        // A clue with no object rows gives no appellee id from the left join: no
                        // object to record or follow.
                        if (row["appelleeid"] == DBNull.Value)
                            continue;
                        DataRow dr = DataSource.Tables["t_thinking_personclue"].NewRow();
                        
                        dr["THINKINGID"] = StartInfo.ThinkingID;

                        dr["PERSONID"] = StartInfo.PersonID;
                        dr["CLUECODE"] = row["CLUECODE"];
                        dr["CLUEOBJECTTYPE"] = row["objecttype"];
                        dr["APPELLEE"] = row["appellee"];
                        dr["APPELLEEID"] = row["appelleeid"];



                        DataSource.Tables["t_thinking_personclue"].Rows.Add(dr);

                        // An object naming the start person is recorded but not followed, so the
                        // analysis does not branch back to the same person.
                        if (row["appelleeid"].ToString() != StartInfo.PersonID)
                        {
                            // The child gets its own copy, so setting PersonID and PersonName here
                            // leaves this plugin's StartInfo unchanged.
                            TAStartInfo tai = StartInfo.Clone();
                            
                            tai.PersonID = row["appelleeid"].ToString();
                            tai.PersonName = row["appellee"].ToString();

                            AnalysePluginBase apb = new PersonBasicInfo();
                            apb.Level = this.Level + 1;
                            // Index is 1-based, in the order children are added.
                            apb.Index = SubPlugins.Count + 1;

                            SubPlugins.Add(apb);

                            apb.ParentPlugin = this;

                            // apb, registered above, runs with the cloned start info.
                            Analyser.Run(apb, tai);
                        }

                        // Runs once per stored row, so the table is saved after each addition.
                        DB.UpdateDataSet(DataSource, "t_thinking_personclue");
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
