/*
 * Collects a person's assets from five source tables (houses, cars, bank accounts, salary and
 * other assets) into t_thinking_personassets of the plugin's DataSource. Each source is loaded
 * into its own table of a scratch DataSet. Every row is mapped to the same six columns, with
 * ASSETTYPE set to a fixed label per source. All of this sits in one try that ends with a single
 * UpdateDataSet, so a failure at any step before it saves nothing.
 */
using System;
using System.Data;
using System.Linq;
using Supervision.Search.Thinking.Common;
using Supervision.DataAccess;

namespace Supervision.Search.Thinking.Analyse.AnalysePlugin
{
    [AnalyserPlugin("人物资产信息")]
    public class AssetInfo : AnalysePluginBase
    {
        protected override void DoWork()
        {
            string sql = "";
            try
            {
                // The scratch DataSet holds only source rows; the results go to DataSource, which
                // outlives it.
                using (DataSet ds = new DataSet())
                {
                    #region 房产
                    sql = "select ID, HOUSEADD, ASSETVALUE from tab_person_assets_house where personid='" + SqlText(StartInfo.PersonID) + "'";
                    DB.LoadDataSet(sql, ds, "tab_person_assets_house");
                    foreach (DataRow dr in ds.Tables["tab_person_assets_house"].Rows)
                    {
                        DataRow _new = this.DataSource.Tables["t_thinking_personassets"].NewRow();
                        // Uppercase names such as THINKINGID reach the lowercase DataSetThinking
                        // columns because DataTable column lookup falls back to a case-insensitive
                        // match.
                        _new["THINKINGID"] = StartInfo.ThinkingID;
                        _new["PERSONID"] = StartInfo.PersonID;
                        _new["ASSETID"] = dr["ID"];
                        // The primary key includes ASSETTYPE, so a house and a car that share ID 7
                        // become the separate keys (…, 7, 房产) and (…, 7, 汽车). Two rows with the
                        // same ID and type make Rows.Add throw.
                        _new["ASSETTYPE"] = "房产";
                        _new["ASSETNAME"] = dr["HOUSEADD"];
                        _new["ASSETVALUE"] = dr["ASSETVALUE"];
                        DataSource.Tables["t_thinking_personassets"].Rows.Add(_new);
                    }
                    #endregion
                    #region 汽车
                    sql = "select ID, CARMODEL, CARNUM, ASSETVALUE from tab_person_assets_car where personid='" + SqlText(StartInfo.PersonID) + "'";
                    DB.LoadDataSet(sql, ds, "tab_person_assets_car");
                    foreach (DataRow dr in ds.Tables["tab_person_assets_car"].Rows)
                    {
                        DataRow _new = this.DataSource.Tables["t_thinking_personassets"].NewRow();
                        _new["THINKINGID"] = StartInfo.ThinkingID;
                        _new["PERSONID"] = StartInfo.PersonID;
                        _new["ASSETID"] = dr["ID"];
                        _new["ASSETTYPE"] = "汽车";
                        // ToString turns a DBNull part into an empty string, so model "X" with no
                        // plate gives "X ".
                        _new["ASSETNAME"] = dr["CARMODEL"].ToString() + " " + dr["CARNUM"].ToString();
                        _new["ASSETVALUE"] = dr["ASSETVALUE"];
                        DataSource.Tables["t_thinking_personassets"].Rows.Add(_new);
                    }
                    #endregion
                    #region 银行存款
                    sql = "select ID, BANK, BANKACCOUNT, ASSETVALUE from tab_person_assets_bank where personid='" + SqlText(StartInfo.PersonID) + "'";
                    DB.LoadDataSet(sql, ds, "tab_person_assets_bank");
                    foreach (DataRow dr in ds.Tables["tab_person_assets_bank"].Rows)
                    {
                        DataRow _new = this.DataSource.Tables["t_thinking_personassets"].NewRow();
                        _new["THINKINGID"] = StartInfo.ThinkingID;
                        _new["PERSONID"] = StartInfo.PersonID;
                        _new["ASSETID"] = dr["ID"];
                        _new["ASSETTYPE"] = "银行";
                        _new["ASSETNAME"] = dr["BANK"].ToString() + " " + dr["BANKACCOUNT"].ToString();
                        _new["ASSETVALUE"] = dr["ASSETVALUE"];
                        DataSource.Tables["t_thinking_personassets"].Rows.Add(_new);
                    }
                    #endregion
                    #region 工资
                    sql = "select ID, SALARY, ASSETVALUE from tab_person_assets_salary where personid='" + SqlText(StartInfo.PersonID) + "'";
                    DB.LoadDataSet(sql, ds, "tab_person_assets_salary");
                    foreach (DataRow dr in ds.Tables["tab_person_assets_salary"].Rows)
                    {
                        DataRow _new = this.DataSource.Tables["t_thinking_personassets"].NewRow();
                        _new["THINKINGID"] = StartInfo.ThinkingID;
                        _new["PERSONID"] = StartInfo.PersonID;
                        _new["ASSETID"] = dr["ID"];
                        _new["ASSETTYPE"] = "工资";
                        _new["ASSETNAME"] = "年收入";
                        // Salary rows take their value from SALARY rather than ASSETVALUE, and all
                        // of them share the name 年收入.
                        _new["ASSETVALUE"] = dr["SALARY"];
                        DataSource.Tables["t_thinking_personassets"].Rows.Add(_new);
                    }
                    #endregion
                    #region 其他
                    sql = "select ID, OTHERASSET, ASSETVALUE from tab_person_assets_others where personid='" + SqlText(StartInfo.PersonID) + "'";
                    DB.LoadDataSet(sql, ds, "tab_person_assets_others");
                    foreach (DataRow dr in ds.Tables["tab_person_assets_others"].Rows)
                    {
                        DataRow _new = this.DataSource.Tables["t_thinking_personassets"].NewRow();
                        _new["THINKINGID"] = StartInfo.ThinkingID;
                        _new["PERSONID"] = StartInfo.PersonID;
                        _new["ASSETID"] = dr["ID"];
                        _new["ASSETTYPE"] = "其他";
                        _new["ASSETNAME"] = dr["OTHERASSET"];
                        _new["ASSETVALUE"] = dr["ASSETVALUE"];
                        DataSource.Tables["t_thinking_personassets"].Rows.Add(_new);
                    }
                    #endregion
                }
                // Runs only after all five sources have been copied, so the table is saved only
                // when every query and insert succeeded.
                DB.UpdateDataSet(DataSource, "t_thinking_personassets");
            }
            catch (Exception ex)
            {
                // The message is kept only in a local, so the caller on the starting thread sees
                // no error.
                string msg = ex.Message;
            }
        }
    }
}
