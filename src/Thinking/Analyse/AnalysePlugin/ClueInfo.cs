/*
 * Gathers complaint and report clues tied to one person from two sources, combined by one UNION
 * ALL query. The first branch reads clues linked through tab_s_clueact_track; the second reads
 * messages whose topic carries the person's ID. Each branch names its source table in a literal
 * column. Rows are copied column by column into the person-clue table of DataSource and saved with
 * a single UpdateDataSet, inside one try whose catch keeps the error only in a local.
 */
using System;
using System.Data;
using System.Linq;
using Supervision.DataAccess;
using Supervision.Search.Thinking.Common;

namespace Supervision.Search.Thinking.Analyse.AnalysePlugin
{
    [AnalyserPlugin("人物关联线索")]
    public class ClueInfo : AnalysePluginBase
    {
        /// <summary>
        /// idcardnum depends on the subject type. USERTYPE 1 gives an organization code with its
        /// label, 0 gives an ID card number with its label, and anything else falls back to the
        /// credentials on the track or topic row. The second branch always looks up clue type label
        /// value 99.
        /// </summary>
        protected override void DoWork()
        {
            //投诉举报线索查询
            //cluetype 线索类型1-骗取国家农业补贴款线索 2-廉政监察类 3-纪律处分类 4-信访类线索 5-审计类 6-法纪法规类 7-违法违规类 99-其他
            string sql = @"select clue.cluecode, lgdir.label as cluetype, 'tab_s_clue' as source, 'tab_s_csract' as actsource,case when subject.USERTYPE = 1 then decode(subject.SUBJECTINCODE,null,'','机构代码') || subject.SUBJECTINCODE when nvl(subject.USERTYPE,' ') = 0 then '身份证号： ' || subject.CREDENTIALSCODE else decode(track.CREDENTIALSTYPE,null,'','身份证号') || track.CREDENTIALSCODE end as idcardnum, subject.SUBJECTNAME as appellee, clue.ACCEPTTIME as jubaotime,clue.ACCEPTPERSON as jubaoren,   approve.approvetime, approve.approveman, clue.MAINPROBLEM as jiubaoproblem, clue.penaltymoney as jiufajine, dir.label as mainproblemLabel  from tab_s_clue clue left join tab_s_csract act on clue.CLUEID = act.CLUESID left join tab_s_csrsubject subject on subject.ACTID = act.ACTID left join tab_s_clueact_track track on track.CLUEID = clue.CLUEID left join tab_s_csract_approval approve on act.actid = approve.actid left join z_s_lgdir dir on dir.labelvalue = clue.MAINPROBLEM and dir.typegroupid = '6' left join z_s_lgdir lgdir on clue.CLUETYPE = lgdir.labelvalue and lgdir.typegroupid = 'CLUETYPE' where  track.personid = '" + SqlText(StartInfo.PersonID) + @"'
union all
select main.MSGNO, lgdir.label as cluetype, 'tab_otheroffice_message' as source, 'tab_s_csract' as actsource, case when subject.USERTYPE = 1 then decode(subject.SUBJECTINCODE,null,'','机构代码') || subject.SUBJECTINCODE when nvl(subject.USERTYPE,' ') = 0 then '身份证号： ' || subject.CREDENTIALSCODE else decode(topi.CREDENTIALSTYPE,null,'','身份证号') || topi.CREDENTIALSCODE end as idcardnum, subject.SUBJECTNAME as appellee ,main.TELSJSJ as jubaotime, main.TELRENAME as jubaoren, approve.approvetime, approve.approveman,   decode(topi.mainproblem,null,topi.otherproblem,topi.mainproblem) as jiubaoproblem, '' as jiufajine,dir.label as mainproblemLabel  from tab_otheroffice_message main inner join tab_otheroffice_topic topi on main.id = topi.msgid left join tab_s_csract act on main.MSGNO = act.data_source and act.actsource = '3' left join tab_s_csrsubject subject on subject.ACTID = act.ACTID left join tab_s_csract_approval approve on act.actid = approve.actid  left join z_s_lgdir dir on topi.MAINPROBLEM = dir.labelvalue and dir.typegroupid = '6' left join z_s_lgdir lgdir on '99' = lgdir.labelvalue and lgdir.typegroupid = 'CLUETYPE'   where topi.PERSONID = '" + SqlText(StartInfo.PersonID) + @"'";
            try
            {
                using (DataSet ds = new DataSet())
                {
                    // TASingle._TABLE_PERSONCLUE names both the scratch table and the DataSource
                    // table, so it must equal a DataSetThinking table name.
                    DB.LoadDataSet(sql, ds, TASingle._TABLE_PERSONCLUE);
                    // The left joins can return several rows for one clue, one for each joined
                    // subject, track or approval row.
                    foreach (DataRow dr in ds.Tables[TASingle._TABLE_PERSONCLUE].Rows)
                    {
                        DataRow _new = this.DataSource.Tables[TASingle._TABLE_PERSONCLUE].NewRow();
                        _new["THINKINGID"] = StartInfo.ThinkingID;
                        _new["PERSONID"] = StartInfo.PersonID;
                        // The key columns thinkingid, personid and appelleeid hold the same values
                        // for every row of one run, so CLUECODE must differ between rows. A
                        // repeated code makes Rows.Add throw and skips the save.
                        _new["CLUECODE"] = dr["cluecode"];
                        _new["CLUEOBJECTTYPE"] = dr["cluetype"];
                        _new["SOURCE"] = dr["source"];
                        _new["ACTSOURCE"] = dr["actsource"];
                        _new["idcardnum"] = dr["idcardnum"];
                        // APPELLEE takes the name and APPELLEEID the person id; the key includes
                        // APPELLEEID.
                        _new["APPELLEE"] = dr["appellee"];
                        _new["APPELLEEID"] = StartInfo.PersonID;
                        _new["JUBAOTIME"] = dr["jubaotime"];
                        _new["JUBAOREN"] = dr["jubaoren"];
                        _new["APPROVETIME"] = dr["approvetime"];
                        _new["APPROVEMAN"] = dr["approveman"];
                        _new["JIUBAOPROBLEM"] = dr["jiubaoproblem"];
                        _new["JIUFAJINE"] = dr["jiufajine"];
                        _new["MAINPROBLEMLABEL"] = dr["mainproblemLabel"];
                        _new["CLUEOBJECTTYPE"] = dr["cluetype"];

                        DataSource.Tables[TASingle._TABLE_PERSONCLUE].Rows.Add(_new);
                    }
                    // Saving comes after the loop, so it happens only when every row was added.
                    DB.UpdateDataSet(DataSource, TASingle._TABLE_PERSONCLUE);
                }
            }
            catch (Exception ex)
            {
                // The message stays in a local; nothing reaches the caller.
                string msg = ex.Message;
            }
        }
    }
}
