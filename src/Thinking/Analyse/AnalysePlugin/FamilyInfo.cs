/*
 * Finds the family relations of the start person in tab_p_family, where the person may be on
 * either side, and records each relation in t_thinking_personfamily. For each relative it starts a
 * PersonBasicInfo sub-plugin one level deeper, numbers it, adds it to SubPlugins, links this
 * plugin as its parent and runs it through Analyser with a start info carrying the relative's id
 * and name. All rows are saved with one UpdateDataSet call after the loop; an exception ends the
 * work and is not rethrown.
 */
using System;
using System.Data;
using Supervision.Search.Thinking.Common;

namespace Supervision.Search.Thinking.Analyse.AnalysePlugin
{
    /// <summary>
    /// 关系家庭成员
    /// </summary>
    [AnalyserPlugin("人物家属信息")]
    public class FamilyInfo : AnalysePluginBase
    {
        public FamilyInfo()
        { }

        protected override void DoWork()
        {
            // Doubling single quotes lets the id sit inside the quoted SQL literals below, so
            // O'Hara becomes O''Hara; a null id becomes an empty string.
            string personId = (StartInfo.PersonID ?? string.Empty).Replace("'", "''");
            string strsql = "select id, person1, personname1, person2, personname2, relationtype from tab_p_family where person1='" + personId + "' or person2='" + personId + "'";

            string strlog;
            try
            {
                using (DataSet ds = new DataSet())
                {
                    DB.LoadDataSet(strsql, ds, "tab_p_family");
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        DataRow drds = DataSource.Tables["t_thinking_personfamily"].NewRow();
                        drds["THINKINGID"] = StartInfo.ThinkingID;
                        drds["PERSONID"] = StartInfo.PersonID;
                        // The comparison uses the unescaped id. When neither side equals it, both
                        // branches run: the person2 values replace the person1 values in this row,
                        // and two sub-plugins start.
                        if (dr["person1"].ToString() != StartInfo.PersonID)
                        {
                            drds["FAMILYMEMBERID"] = dr["person1"];
                            drds["FAMILYMEMBERNAME"] = dr["personname1"];
                            //deeper
                            TAStartInfo startinfo = StartInfo.Clone();
                            startinfo.PersonID = dr["person1"].ToString();
                            startinfo.PersonName = dr["personname1"].ToString();
                            PersonBasicInfo subPlugin1 = new PersonBasicInfo();
                            subPlugin1.Level = this.Level + 1;
                            // Index is read before the Add, so the first child gets 1, the second
                            // 2, and so on.
                            subPlugin1.Index = this.SubPlugins.Count + 1;
                            SubPlugins.Add(subPlugin1);
                            subPlugin1.ParentPlugin = this;
                            Analyser.Run(subPlugin1, startinfo);
                        }
                        if (dr["person2"].ToString() != StartInfo.PersonID)
                        {
                            drds["FAMILYMEMBERID"] = dr["person2"];
                            drds["FAMILYMEMBERNAME"] = dr["personname2"];
                            //deeper
                            TAStartInfo startinfo = StartInfo.Clone();
                            startinfo.PersonID = dr["person2"].ToString();
                            startinfo.PersonName = dr["personname2"].ToString();
                            PersonBasicInfo subPlugin1 = new PersonBasicInfo();
                            subPlugin1.Level = this.Level + 1;
                            subPlugin1.Index = this.SubPlugins.Count + 1;
                            SubPlugins.Add(subPlugin1);
                            subPlugin1.ParentPlugin = this;
                            Analyser.Run(subPlugin1, startinfo);
                        }
                        drds["RELATIONTYPE"] = dr["relationtype"];
                        // The row is added once it is filled in, since FAMILYMEMBERID is part of the key.
                        DataSource.Tables["t_thinking_personfamily"].Rows.Add(drds);
                    }
                    DB.UpdateDataSet(DataSource, "t_thinking_personfamily");
                }
            }
            catch (Exception e)
            {
                strlog = e.Message;
            }
            return;
        }
    }
}
