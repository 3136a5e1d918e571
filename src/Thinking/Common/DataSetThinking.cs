/*
 * In-memory schema for analysis results: one table for the run itself and five for a person's
 * basic data, family, assets, petitions and clues. The constructor builds every table with its
 * columns and primary key, so each new instance starts empty but ready for plugins to fill and
 * pass to UpdateDataSet. Column names are lowercase; plugins write uppercase names, which
 * DataTable resolves case-insensitively. The primary keys decide which rows count as duplicates,
 * and Rows.Add throws ConstraintException on a repeated key.
 */
using System;
using System.Data;

namespace Supervision.Search.Thinking.Common
{
    public class DataSetThinking:DataSet
    {
        /// <summary>
        /// The fixed table names are what plugins use to look tables up and what they pass to
        /// UpdateDataSet.
        /// </summary>
        private DataTable t_thinking = new DataTable("t_thinking");

        private DataTable t_thinking_person = new DataTable("t_thinking_person");

        private DataTable t_thinking_personfamily = new DataTable("t_thinking_personfamily");

        private DataTable t_thinking_personassets = new DataTable("t_thinking_personassets");

        private DataTable t_thinking_personxf = new DataTable("t_thinking_personxf");

        private DataTable t_thinking_personclue = new DataTable("t_thinking_personclue");

        public DataSetThinking()
        {
            AddColumns();
        }

        private void AddColumns()
        {
            // Each table joins the set first; its key is added after its columns because the
            // constraint needs the column objects.
            base.Tables.Add(t_thinking);
            t_thinking.Columns.Add("id", typeof(string));
            t_thinking.Columns.Add("name", typeof(string));
            t_thinking.Columns.Add("startdate", typeof(DateTime));
            t_thinking.Columns.Add("enddate", typeof(DateTime));
            t_thinking.Columns.Add("status", typeof(string));
            t_thinking.Columns.Add("personid", typeof(string));
            t_thinking.Columns.Add("source", typeof(string));
            // The final true makes the constraint the primary key, so id must be unique and
            // non-null.
            t_thinking.Constraints.Add("PK_t_thinking", t_thinking.Columns["id"], true);

            #region 人物基本信息表
            base.Tables.Add(t_thinking_person);
            t_thinking_person.Columns.Add("thinkingid", typeof(string));
            t_thinking_person.Columns.Add("personid", typeof(string));
            t_thinking_person.Columns.Add("personname", typeof(string));
            t_thinking_person.Columns.Add("sex", typeof(string));
            t_thinking_person.Columns.Add("birthday", typeof(string));
            t_thinking_person.Columns.Add("nativeplace", typeof(string));
            t_thinking_person.Columns.Add("nationality", typeof(string));
            t_thinking_person.Columns.Add("idcardnum", typeof(string));
            t_thinking_person.Columns.Add("workunit", typeof(string));
            t_thinking_person.Columns.Add("workunitid", typeof(string));
            t_thinking_person.Columns.Add("postname", typeof(string));
            t_thinking_person.Columns.Add("postlevel", typeof(string));
            t_thinking_person.Columns.Add("persontype", typeof(string));
            // nlevel and nindex are int; PersonBasicInfo fills them from the plugin's Level and
            // Index.
            t_thinking_person.Columns.Add("nlevel", typeof(int));
            t_thinking_person.Columns.Add("nindex", typeof(int));
            // Keyed on personid alone, so one instance holds at most one row per person even
            // across thinking IDs; PersonBasicInfo uses a fresh instance on each call.
            t_thinking_person.Constraints.Add("PK_t_thinking_person", t_thinking_person.Columns["personid"], true);
            #endregion
            #region 人物家庭表
            base.Tables.Add(t_thinking_personfamily);
            t_thinking_personfamily.Columns.Add("thinkingid", typeof(string));
            t_thinking_personfamily.Columns.Add("personid", typeof(string));
            t_thinking_personfamily.Columns.Add("familymemberid", typeof(string));
            t_thinking_personfamily.Columns.Add("familymembername", typeof(string));
            t_thinking_personfamily.Columns.Add("relationtype", typeof(string));
            // Family rows are unique per thinking, person and family member, so the same member
            // can appear under different people.
            t_thinking_personfamily.Constraints.Add("PK_t_thinking_personfamily",
                new DataColumn[] { t_thinking_personfamily.Columns["thinkingid"], 
                t_thinking_personfamily.Columns["personid"],
                t_thinking_personfamily.Columns["familymemberid"] },
                true);
            #endregion
            #region 人物资产表
            base.Tables.Add(t_thinking_personassets);
            t_thinking_personassets.Columns.Add("thinkingid", typeof(string));
            t_thinking_personassets.Columns.Add("personid", typeof(string));
            t_thinking_personassets.Columns.Add("assetid", typeof(string));
            t_thinking_personassets.Columns.Add("assettype", typeof(string));
            t_thinking_personassets.Columns.Add("assetname", typeof(string));
            t_thinking_personassets.Columns.Add("assetvalue", typeof(string));
            // The key adds assettype to assetid because the IDs come from five separate source
            // tables and may repeat between them.
            t_thinking_personassets.Constraints.Add("PK_t_thinking_personassets",
                new DataColumn[] { t_thinking_personassets.Columns["thinkingid"], 
                t_thinking_personassets.Columns["personid"],
                t_thinking_personassets.Columns["assetid"], 
                t_thinking_personassets.Columns["assettype"] },
                true);
            #endregion
            #region 人物信访表
            base.Tables.Add(t_thinking_personxf);
            t_thinking_personxf.Columns.Add("thinkingid", typeof(string));
            t_thinking_personxf.Columns.Add("personid", typeof(string));
            t_thinking_personxf.Columns.Add("xfno", typeof(string));
            t_thinking_personxf.Columns.Add("issuetypecode", typeof(string));
            t_thinking_personxf.Columns.Add("issuecontent", typeof(string));
            // xfdate is the only DateTime column in the petition table; the other columns are
            // strings.
            t_thinking_personxf.Columns.Add("xfdate", typeof(DateTime));
            t_thinking_personxf.Constraints.Add("PK_t_thinking_personxf",
                new DataColumn[] { t_thinking_personxf.Columns["thinkingid"], 
                t_thinking_personxf.Columns["personid"],
                t_thinking_personxf.Columns["xfno"] },
                true);
            #endregion
            
            #region 人物关联线索
            base.Tables.Add(t_thinking_personclue);
            t_thinking_personclue.Columns.Add("thinkingid", typeof(string));
            t_thinking_personclue.Columns.Add("personid", typeof(string));
            t_thinking_personclue.Columns.Add("cluecode", typeof(string));
            t_thinking_personclue.Columns.Add("clueobjecttype", typeof(string));
            t_thinking_personclue.Columns.Add("mainproblem", typeof(string));
            t_thinking_personclue.Columns.Add("appellee", typeof(string));
            t_thinking_personclue.Columns.Add("appelleeid", typeof(string));
            t_thinking_personclue.Columns.Add("source", typeof(string));
            t_thinking_personclue.Columns.Add("actsource", typeof(string));
            t_thinking_personclue.Columns.Add("idcardnum", typeof(string));
            // Report and approval times are kept as strings here, unlike xfdate.
            t_thinking_personclue.Columns.Add("jubaotime", typeof(string));
            t_thinking_personclue.Columns.Add("jubaoren", typeof(string));
            t_thinking_personclue.Columns.Add("approvetime", typeof(string));
            t_thinking_personclue.Columns.Add("approveman", typeof(string));
            t_thinking_personclue.Columns.Add("jiubaoproblem", typeof(string));
            t_thinking_personclue.Columns.Add("jiufajine", typeof(string));
            t_thinking_personclue.Columns.Add("mainproblemlabel", typeof(string));
            // appelleeid is part of the key, but ClueInfo fills it with the analysed person's ID,
            // so within one run the clue code alone tells rows apart.
            t_thinking_personclue.Constraints.Add("PK_t_thinking_personclue",
                new DataColumn[] { t_thinking_personclue.Columns["thinkingid"], 
                t_thinking_personclue.Columns["personid"],
                t_thinking_personclue.Columns["cluecode"],
                t_thinking_personclue.Columns["appelleeid"] },
                true);

            #endregion
        }
    }
}
