/*
 * Builds nodes and detail rows for a person-centred relation graph from database tables, using a
 * JSON "node" object posted in the request form. Most relations come in pairs. A Node method
 * counts matching rows and returns null when there are none, or a Node whose nodecode equals the
 * table name and the suffix of a Get… DataSet method. That DataSet method runs the matching
 * select, aliases columns to id, nodetext, nodecode, info and sometimes tablename, and loads them
 * into a table named "Data". Getassets and Gettab_unit gather several Node methods into one list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Newtonsoft.Json;
using Supervision.DataAccess;
using Supervision.Common.Web;
using PanGu;
using Newtonsoft.Json.Linq;
using Supervision.Common;

namespace Supervision.Search.RelationSearch
{
    /// <summary>
    /// The class has no fields, so every method stands alone and its result depends only on the
    /// request and the database.
    /// </summary>
    public class GetSearchData
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside one quoted SQL literal: it's
            // becomes it''s. A null input returns null, and C# string concatenation turns that
            // null into nothing, so the literal becomes ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 银行账户信息
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public DataSet Gettab_person_assets_bank(RequestParams RP)
        {
            // Each method that reads the node expects RP.RequestForm["node"] to hold a JSON
            // object; JObject.Parse throws on malformed or non-object text. A missing id property
            // converts to a null string.
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            DataSet Findds_dataset = new DataSet();

            // The SQL || operator builds info as an HTML fragment of labels and values separated
            // by <br>. The bank name becomes nodetext, and nodecode is an empty literal for these
            // rows.
            string Findsql = "select id,'银行账号：'||BANKACCOUNT||'<br>' || '所存银行：'||BANK||'<br>'||'价值：'||ASSETVALUE " +
            "AS info ,BANK AS nodetext,'' AS nodecode from TAB_PERSON_ASSETS_BANK";
            // With no id the where clause is skipped, and the query returns the bank rows of every
            // person rather than an empty set.
            if (!string.IsNullOrEmpty(id))
                Findsql += " where personid='" + EscapeSql(id) + "'";
            // LoadDataSet fills a table named "Data" in the new DataSet, the same table name every
            // DataSet-returning method in this class uses.
            DBFactory.Local.LoadDataSet(Findsql, Findds_dataset, "Data");
            return Findds_dataset;
        }

        /// <summary>
        /// 获取银行信息节点
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public Node GetPersonBankNode(RequestParams RP)
        {
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            Node Findnode = new Node();


            string Findsql = "select Count(*) from TAB_PERSON_ASSETS_BANK";
            if (!string.IsNullOrEmpty(id))
                Findsql += " where personid='" + EscapeSql(id) + "'";
            // Counts over the same table and filter as Gettab_person_assets_bank, so this node
            // appears exactly when that query would return rows.
            int Findrow = Convert.ToInt32(DBFactory.Local.ExecuteScalar(Findsql));
            // A zero count returns null instead of an empty node; Getassets drops null results, so
            // empty categories never show up.
            if (Findrow == 0)
            {
                Findnode = null;
            }
            else
            {
                // nodecode repeats the table name, which is also the suffix of
                // Gettab_person_assets_bank. id keeps the person id, the value that method filters
                // on.
                Findnode.nodetext = "银行资产信息";
                Findnode.nodecode = "tab_person_assets_bank";
                Findnode.id = id;
                Findnode.sourceorgan = "";
            }
            return Findnode;
        }

        /// <summary>
        /// 汽车资产节点
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public DataSet Gettab_person_assets_car(RequestParams RP)
        {
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            DataSet Findds_dataset = new DataSet();
            
            // Each Chinese label is split across C# literals; the quote that closes a label opens
            // the next literal, so the pieces join into one valid SQL string.
            string Findsql = "select id,'车牌号："+ 
                "'||carnum||'<br>'||'车辆型号：'||CARMODEL||'<br>'||'资产价值："+
                "'||ASSETVALUE AS info,carnum AS nodetext,'' AS nodecode from TAB_PERSON_ASSETS_CAR"; ;
            if (!string.IsNullOrEmpty(id))
                Findsql += " where personid='" + EscapeSql(id) + "'";
            DBFactory.Local.LoadDataSet(Findsql, Findds_dataset, "Data");
            return Findds_dataset;
        }

        /// <summary>
        /// 获取汽车信息节点
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public Node GetPersonCarNode(RequestParams RP)
        {
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            Node Findnode = new Node();
            
            string Findsql;
            Findsql = "select Count(*) from TAB_PERSON_ASSETS_CAR";
            if (!string.IsNullOrEmpty(id))
                Findsql += " where personid='" + EscapeSql(id) + "'";
            // Same count-then-node pattern as the bank node, using TAB_PERSON_ASSETS_CAR and the
            // personid filter of Gettab_person_assets_car.
            int Findrow = Convert.ToInt32(DBFactory.Local.ExecuteScalar(Findsql));
            if (Findrow == 0)
            {
                Findnode = null;
            }
            else
            {
                Findnode.nodetext = "汽车资产信息";
                Findnode.nodecode = "tab_person_assets_car";
                Findnode.id = id;
                Findnode.sourceorgan = "";
            }
            return Findnode;
        }

        /// <summary>
        /// 家属关系
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public DataSet Gettab_p_familymember(RequestParams RP)
        {
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            DataSet Findds_dataset = new DataSet();
            
            string Findsql = "";
            // Without an id no SQL is built, and the caller gets a DataSet with no tables at all.
            // The asset queries, by contrast, fall back to every row.
            if (!string.IsNullOrEmpty(id))
            {
                // The inner union collects relatives in both directions. Where the person is
                // person1, the other side is person2, shown as "(relationtype)name" with nodecode
                // 'AttachData'. Where the person is person2, the other side is person1, with a
                // bare name and an empty nodecode. UNION drops duplicate rows. The left join to
                // TAB_PERSON adds the person card HTML and keeps relatives who have no TAB_PERSON
                // row.
                Findsql += " SELECT b.* ,'tab_person' as tablename,'<div>姓名："+
                "' || a.NAME || '<br>性别：' || a.sex || '<br>身份证号："+
                "'  || a.idcardnum ||  '<br>工作单位：' || a.workunit || '</div><div>" +
                "<img src=' || a.imagefile || '></img></div>'   AS info "+
                "from (select PERSON2 AS ID ,'(' || relationtype || ')' || person2name AS nodetext,"+
                "'AttachData' AS nodecode from TAB_P_FAMILYMEMBER "+
                "where person1='" + EscapeSql(id) + "'  union  " +
                "select PERSON1,person1name,'' from TAB_P_FAMILYMEMBER where person2='" + EscapeSql(id) + "') b " +
                "LEFT JOIN TAB_PERSON a ON a.ID = b.ID ";
            }
            // Guards LoadDataSet against the empty command string left when no id was given.
            if (Findsql != "")
                DBFactory.Local.LoadDataSet(Findsql, Findds_dataset, "Data");
            return Findds_dataset;
        }

        /// <summary>
        /// 家庭成员节点
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public Node GetPersonFamilymemberNode(RequestParams RP)
        {
            Node Findnode = new Node();
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            
            string Findsql = "";
            if (!string.IsNullOrEmpty(id))
            {
                // Matches the person on either side, covering both halves of the union in
                // Gettab_p_familymember. The count can exceed the number of distinct relatives,
                // but only zero versus non-zero matters.
                Findsql += " select count(id) from TAB_P_FAMILYMEMBER where person1='" + EscapeSql(id) + "' or person2='" + EscapeSql(id) + "'";
            }
            // An empty id skips the query and counts as zero, so the method returns null.
            int Findrow = Findsql == "" ? 0 : Convert.ToInt32(DBFactory.Local.ExecuteScalar(Findsql));
            if (Findrow == 0)
            {
                Findnode = null;
            }
            else
            {
                Findnode.nodetext = "家属信息";
                Findnode.nodecode = "tab_p_familymember";
                Findnode.id = id;
                Findnode.sourceorgan = "";
            }
            return Findnode;
        }

        /// <summary>
        /// 房产关系
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public DataSet Gettab_person_assets_house(RequestParams RP)
        {
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            DataSet Findds_dataset = new DataSet();
            
            // Adds an empty Tag column on top of the usual id, nodetext, info and nodecode. The
            // property number serves as nodetext.
            string Findsql = "select id as id,housepropertynum AS nodetext,'获取时间："+
                "'|| gettime ||'<br>'||'共有人：'|| partowner||'<br>'||"+
                "'地址：'|| houseadd||'<br>'||'价值："+
                "'||housevalues||'<br>'||'面积："+
                "'|| housearea AS info ,'' AS nodecode,'' AS Tag from TAB_PERSON_ASSETS_HOUSE"; ;
            if (!string.IsNullOrEmpty(id))
                Findsql += " where PERSONID='" + EscapeSql(id) + "'";
            DBFactory.Local.LoadDataSet(Findsql, Findds_dataset, "Data");
            return Findds_dataset;
        }

        /// <summary>
        /// 获取房产信息节点
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public Node GetPersonHouseNode(RequestParams RP)
        {
            Node Findnode = new Node();
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            
            string Findsql = "select count(id) from TAB_PERSON_ASSETS_HOUSE";
            if (!string.IsNullOrEmpty(id))
                Findsql += " where PERSONID='" + EscapeSql(id) + "'";
            // Counts with the same PERSONID filter as Gettab_person_assets_house.
            int Findrow = Convert.ToInt32(DBFactory.Local.ExecuteScalar(Findsql));
            if (Findrow == 0)
            {
                Findnode = null;
            }
            else
            {
                Findnode.nodetext = "房产信息";
                Findnode.nodecode = "tab_person_assets_house";
                Findnode.id = id;
                Findnode.sourceorgan = "";
            }
            return Findnode;
        }

        /// <summary>
        /// 其他资产关系
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public DataSet Gettab_person_assets_others(RequestParams RP)
        {
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            DataSet Findds_dataset = new DataSet();
            
            // nodetext comes from the otherasset column, and info joins the asset value and the
            // acquisition time.
            string Findsql = "select ID ,'其他资产价值："+
                "'||assetvalue||'<br>'||'获得时间："+
                "'||gettime AS info ,'' AS nodecode,otherasset AS nodetext " +
                "from TAB_PERSON_ASSETS_OTHERS"; 
            if (!string.IsNullOrEmpty(id))
                Findsql += " where PERSONID='" + EscapeSql(id) + "'";
            DBFactory.Local.LoadDataSet(Findsql, Findds_dataset, "Data");
            return Findds_dataset;
        }

        /// <summary>
        /// 获取其他资产节点
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public Node GetPersonOtherassetsNode(RequestParams RP)
        {
            Node Findnode = new Node();
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            
            string Findsql = "select count(id) from TAB_PERSON_ASSETS_OTHERS";
            if (!string.IsNullOrEmpty(id))
                Findsql += " where PERSONID='" + EscapeSql(id) + "'";
            int Findrow = Convert.ToInt32(DBFactory.Local.ExecuteScalar(Findsql));
            if (Findrow == 0)
            {
                Findnode = null;
            }
            else
            {
                Findnode.nodetext = "其他资产信息";
                Findnode.nodecode = "tab_person_assets_others";
                Findnode.id = id;
                Findnode.sourceorgan = "";
            }
            return Findnode;
        }

        /// <summary>
        /// 人与资产节点
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public List<Node> Getassets(RequestParams RP)
        {
            // Runs five count queries in a fixed order: salary, bank, car, house, other assets.
            // Each one parses the request form itself. Categories with no rows are left out, so a
            // person with only a bank account and a house yields [bank, house], and one with no
            // assets yields an empty list.
            List<Node> list = new List<Node>();
            Node Newnode = new Node();
            Newnode = new GetSearchData().GetPersonSalaryNode(RP);//工资节点
            if (Newnode != null)
                list.Add(Newnode);
            Newnode = new GetSearchData().GetPersonBankNode(RP);//银行节点
            if (Newnode != null)
                list.Add(Newnode);
            Newnode = new GetSearchData().GetPersonCarNode(RP);//汽车节点
            if (Newnode != null)
                list.Add(Newnode);
            Newnode = new GetSearchData().GetPersonHouseNode(RP);//房产信息节点
            if (Newnode != null)
                list.Add(Newnode);
            Newnode = new GetSearchData().GetPersonOtherassetsNode(RP);//其他资产节点
            if (Newnode != null)
                list.Add(Newnode);
            return list;
        }

        /// <summary>
        /// 资产节点
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public Node GetAssetsNode(RequestParams RP)
        {
            // Always returns a node without querying the database, even when the person has no
            // asset rows. The person id is carried in id, and nodecode is 'assets'.
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            Node n = new Node();
            string id = (string)node["id"];
            n.nodetext = "资产信息";
            n.nodecode = "assets";
            n.id = id;
            n.sourceorgan = "";
            return n;
        }

        /// <summary>
        /// 工资关系
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public DataSet Gettab_person_assets_salary(RequestParams RP)
        {
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            DataSet Findds_dataset = new DataSet();
            
            // The paying unit, prefixed with a label, becomes nodetext, and info shows the salary
            // and the pay time.
            string Findsql = "select id,'年薪："+
                "'||SALARY||'<br>发薪时间："+
                "'||gettime as info,'发薪单位："+
                "'||UNIT as nodetext,''as nodecode from tab_person_assets_salary";
            if (!string.IsNullOrEmpty(id))
                Findsql += " where personid='" + EscapeSql(id) + "'";
            DBFactory.Local.LoadDataSet(Findsql, Findds_dataset, "Data");
            return Findds_dataset;
        }

        /// <summary>
        /// 获取工资信息节点
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public Node GetPersonSalaryNode(RequestParams RP)
        {
            Node Findnode = new Node();
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            
            string Findsql = "select Count(*) from tab_person_assets_salary";
            if (!string.IsNullOrEmpty(id))
                Findsql += " where personid='" + EscapeSql(id) + "'";
            // Counts over the same table and personid filter as Gettab_person_assets_salary.
            int Findrow = Convert.ToInt32(DBFactory.Local.ExecuteScalar(Findsql));
            if (Findrow == 0)
            {
                Findnode = null;
            }
            else
            {
                // Unlike the other person nodes, this one sets info to an empty string and leaves
                // sourceorgan unset.
                Findnode.nodetext = "工资信息";
                Findnode.nodecode = "tab_person_assets_salary";
                Findnode.id = id;
                Findnode.info = "";
            }
            return Findnode;
        }

        /// <summary>
        /// 其他涉案人员
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public DataSet Getotherappellee(RequestParams RP)
        {
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            // A missing tag property gives null, and tag.Split then throws, so this node must
            // carry a tag.
            string tag = (string)node["tag"];

            // Turns a comma-separated tag into a quoted SQL IN list. "P1,P2" becomes 'P1','P2',
            // and "P1" becomes 'P1'. Each piece is escaped separately, and any spaces around
            // commas stay part of the id.
            string[] cards = tag.Split(',');
            tag = "";
            for (int index = 0; index < cards.Length; index++)
            {
                tag += "'" + EscapeSql(cards[index]) + "'" + (index == cards.Length - 1 ? "" : ",");
            }

            string AccessLevel = RP.Cookies[Common.EnumCookiesName.AccessLevel.ToString()].Value;
            DataSet Findds_dataset = new DataSet();
            // Returns one row per listed id found in tab_person, with the same person card HTML
            // and 'AttachData' nodecode used for family members. Ids absent from tab_person
            // produce no row.
            string Findsql = "SELECT  ID,NAME AS nodetext,'AttachData' AS nodecode,"
            + "'<div>姓名:' || NAME || '<br>性别:' || sex || '<br>身份证号:'  || idcardnum"+
            " ||  '<br>工作单位:' || workunit || '</div><div><img src=' || imagefile || '></img></div>' AS info,'tab_person' as tablename "+
            "FROM tab_person  where ID IN (" + tag + ")";

            DBFactory.Local.LoadDataSet(Findsql, Findds_dataset, "Data");
            return Findds_dataset;
        }

        /// <summary>
        /// 涉及人员节点
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public List<Node> GetXGSJRYNode(RequestParams RP)
        {
            Node Newnode = new Node();
            List<Node> list = new List<Node>();
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            string AccessLevel = RP.Cookies[Common.EnumCookiesName.AccessLevel.ToString()].Value;
            DataSet Findds_dataset = new DataSet();
            
            // Reads the other-appellee name and id columns of the clue whose cluecode equals the
            // node id. Without an id every clue is loaded and only the first row is examined.
            string Findsql = "select OTHERAPPELLEE,OTHERAPPELLEEID from t_caseclue";
            if (!string.IsNullOrEmpty(id))
                Findsql += " where cluecode='" + EscapeSql(id) + "' ";

            DBFactory.Local.LoadDataSet(Findsql, Findds_dataset, "t_caseclue");
            // Rows[0] requires at least one row; an empty result throws IndexOutOfRangeException.
            // DBNull.ToString returns an empty string, so a null OTHERAPPELLEE is caught by the
            // first test.
            if (Findds_dataset.Tables["t_caseclue"].Rows[0]["OTHERAPPELLEE"].ToString() == "" ||
            Findds_dataset.Tables["t_caseclue"].Rows[0]["OTHERAPPELLEE"].ToString() == null)
            {
                Newnode = null;
            }
            else
            {
                Newnode.nodetext = "涉及人员";
                Newnode.nodecode = "OTHERAPPELLEE";
                Newnode.id = id;
                // tag stores the raw OTHERAPPELLEEID text; Getotherappellee reads a node tag and
                // splits it on commas.
                Newnode.tag = Findds_dataset.Tables["t_caseclue"].Rows[0]["OTHERAPPELLEEID"].ToString();
            }
            // The node is added even when it is null, so the list always has exactly one entry and
            // callers must check that entry for null.
            list.Add(Newnode);
            return list;
        }

       
        /// <summary>
        /// 线索关系
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public DataSet Gett_caseclue(RequestParams RP)
        {
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            string AccessLevel = RP.Cookies[Common.EnumCookiesName.AccessLevel.ToString()].Value;
            DataSet Findds_dataset = new DataSet();

            // DISTINCT applies to the whole selected row despite the parentheses. It collapses the
            // repeats produced when several object rows link the same clue to the same appellee.
            // The clue code serves as both id and nodetext, and nodecode 'XGSJRYNode' matches the
            // name of GetXGSJRYNode.
            string Findsql = "select distinct(c.cluecode) AS ID,'线索来源：'||CLUESOURCE||'<br>'||'反映人：'||REPORTER||'<br>'" +
            "||'其他涉及人员：'||OTHERAPPELLEE||'<br>'||'问题种类：' || c.problemtype || '<br>主要问题：'||c.MAINPROBLEM" +
            " AS info, c.cluecode as nodetext,'XGSJRYNode'  AS nodecode,'t_caseclue' as tablename  from t_caseclue c";
            // Without an id no join is added, and every clue is returned unordered.
            if (!string.IsNullOrEmpty(id))
            {
                // The where on o.APPELLEEID discards rows where the left join found no match, so
                // only clues linked to this person remain. Ordering by cluecode happens only in
                // this branch.
                Findsql += " left join t_caseclueobjects o on c.cluecode=o.cluecode where o.APPELLEEID='" + EscapeSql(id) + "' order by c.cluecode";
            }
            DBFactory.Local.LoadDataSet(Findsql, Findds_dataset, "Data");
            return Findds_dataset;
        }

        /// <summary>
        /// 获取线索节点
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public Node GetPersonCaseClueNode(RequestParams RP)
        {
            Node Findnode = new Node();
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            string AccessLevel = RP.Cookies[Common.EnumCookiesName.AccessLevel.ToString()].Value;
            
            string Findsql = "select count(cluecode) from t_caseclue";
            if (!string.IsNullOrEmpty(id))
                Findsql += " where cluecode in (select cluecode from T_CASECLUEOBJECTS where APPELLEEID='" + EscapeSql(id) + "')";
            int Findrow = Convert.ToInt32(DBFactory.Local.ExecuteScalar(Findsql));
            if (Findrow == 0)
            {
                Findnode = null;
            }
            else
            {
                Findnode.nodetext = "线索信息";
                Findnode.nodecode = "t_caseclue";
                Findnode.id = id;
            }
            return Findnode;
        }

        /// <summary>
        /// 信访关系
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public DataSet Gettab_person_xf(RequestParams RP)
        {
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            DataSet Findds_dataset = new DataSet();
            
            // xfno becomes the id, nodetext shows the visit date with a label, and tablename is
            // the literal 'tab_person_xf'.
            string Findsql = "select xfno AS ID,'信访类别："+
                "'||XFCLASSCODE||'<br>'||'信访方式：'||XFTYPECODE||'<br>"+
                "'||'反映人："+
                "'||ACCUSERNAME||'<br>'||'信访日期："+
                "'||XFDATE  AS info,'信访日期："+
                "'||XFDATE AS nodetext,'' AS nodecode,'tab_person_xf' as tablename  from tab_person_xf";
            if (!string.IsNullOrEmpty(id))
                Findsql += " where personid='" + EscapeSql(id) + "'";
            DBFactory.Local.LoadDataSet(Findsql, Findds_dataset, "Data");
            return Findds_dataset;
        }

        /// <summary>
        /// 获取信访节点
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public Node GetPersonXFNode(RequestParams RP)
        {
            Node Findnode = new Node();
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            
            string Findsql = "select count(xfno) from tab_person_xf";
            if (!string.IsNullOrEmpty(id))
                Findsql += " where personid='" + EscapeSql(id) + "'";
            int Findrow = Convert.ToInt32(DBFactory.Local.ExecuteScalar(Findsql));
            if (Findrow == 0)
            {
                Findnode = null;
            }
            else
            {
                Findnode.nodetext = "信访信息";
                Findnode.nodecode = "tab_person_xf";
                Findnode.id = id;
            }
            return Findnode;
        }

        /// <summary>
        /// 案件关系
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public DataSet Gett_case(RequestParams RP)
        {
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            string AccessLevel = RP.Cookies[Common.EnumCookiesName.AccessLevel.ToString()].Value;
            DataSet Findds_dataset = new DataSet();
            
            string Findsql = "select casecode AS ID,casecode AS nodetext,'案件名称：'|| casename  || '<br>'||'承办单位："
            +"'||ORGANNAME||'<br>'||'承办处室："
            +"'||DEPART||'<br>'||'案件类型："
            +"'||CASETYPE||'<br>'||'案件性质："
            +"'||CASENATURE||'<br>"
            +"'||'被调查人工作单位：' ||WORKUNIT AS info,'' AS nodecode,'t_case' as tablename    from t_case";
            // LIKE with a trailing % matches every APPELLEEID that begins with the id. For
            // example, id "P01" matches both "P01" and "P012".
            if (!string.IsNullOrEmpty(id))
                Findsql += " where APPELLEEID like '" + EscapeSql(id) + "%'";
            DBFactory.Local.LoadDataSet(Findsql, Findds_dataset, "Data");
            return Findds_dataset;
        }

        /// <summary>
        /// 获取案件节点
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public Node GetCaseNode(RequestParams RP)
        {
            Node Findnode = new Node();
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            string AccessLevel = RP.Cookies[Common.EnumCookiesName.AccessLevel.ToString()].Value;
            
            string Findsql = "select Count(casecode) from t_case";
            if (!string.IsNullOrEmpty(id))
                Findsql += " where APPELLEEID like '" + EscapeSql(id) + "%'";
            // Counts with the same prefix filter as Gett_case, so the node appears exactly when
            // that query has rows.
            int Findrow = Convert.ToInt32(DBFactory.Local.ExecuteScalar(Findsql));
            if (Findrow == 0)
            {
                Findnode = null;
            }
            else
            {
                Findnode.nodetext = "案件信息";
                Findnode.nodecode = "t_case";
                Findnode.id = id;
            }
            return Findnode;
        }

        /// <summary>
        /// 工作关系
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public DataSet Gettab_person_job(RequestParams RP)
        {
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            DataSet Findds_dataset = new DataSet();

            // Here info holds only the unit name, while nodetext joins post name and work time
            // with a <br>. Most other queries in this class put the multi-line details in info
            // instead.
            string Findsql = "select ID,'单位名称:'"
            +"||UNIT AS info,"
            +"'职务名称:' ||POSTNAME"
            +"||'<br>'||'工作时间:'||WORKTIME AS nodetext,"
            +"'' AS nodecode from TAB_PERSON_JOB";
            if (!string.IsNullOrEmpty(id))
                Findsql += " where PERSONID='" + EscapeSql(id) + "'";
            DBFactory.Local.LoadDataSet(Findsql, Findds_dataset, "Data");
            return Findds_dataset;
        }

        /// <summary>
        /// 获取工作信息节点
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public Node GetPersonJobNode(RequestParams RP)
        {
            Node Findnode = new Node();
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            string Findsql;
            Findsql = "select count(id) from TAB_PERSON_JOB";
            if (!string.IsNullOrEmpty(id))
                Findsql += " where PERSONID='" + EscapeSql(id) + "'";

            int Findrow = Convert.ToInt32(DBFactory.Local.ExecuteScalar(Findsql));
            if (Findrow == 0)
            {
                Findnode = null;
            }
            else
            {
                Findnode.nodetext = "工作信息";
                Findnode.nodecode = "tab_person_job";
                Findnode.id = id;
            }
            return Findnode;
        }

        /// <summary>
        /// 工作关系节点
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public List<Node> Gettab_unit(RequestParams RP)
        {
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            // id and info are read the way GetPersonWorkUnitNode fills them: WORKUNITID as id and
            // WORKUNIT as info.
            string info = (string)node["info"];

            List<Node> list = new List<Node>();
            Node Newnode = new Node();
            // An empty id skips the legal-person lookup; the lookups below depend only on info.
            if (id != string.Empty)
            {
                Newnode = GetFaRenNode(RP, id);//法人节点
                if (Newnode != null)
                    list.Add(Newnode);
            }
            if (info != string.Empty)
            {
                // Procurement and tender records are matched by unit name, not unit id, so both
                // lookups need info.
                Newnode = GetZFCGNode(RP, info);//政府采购节点
                if (Newnode != null)
                    list.Add(Newnode);
            }
            if (info != string.Empty)
            {
                Newnode = GetGCZTBNode(RP, info);//工程招投标节点
                if (Newnode != null)
                    list.Add(Newnode);
            }
            return list;
        }

        /// <summary>
        /// 工作单位节点
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public Node GetPersonWorkUnitNode(RequestParams RP)
        {
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            DataSet Findds_dataset = new DataSet();
            Node Findnode = new Node();
            string id = (string)node["id"];

            // Unlike most lookups here, this one always filters; a null or empty id becomes id=''.
            string sql = "select id,WORKUNITID,WORKUNIT from tab_person where id='" + EscapeSql(id) + "' ";
            DBFactory.Local.LoadDataSet(sql, Findds_dataset, "TAB_PERSON");
            // The table is loaded as "TAB_PERSON" but read as "tab_person". DataTableCollection
            // falls back to a case-insensitive match when only one table fits, so both names
            // resolve to the same table.
            if (Findds_dataset.Tables["tab_person"].Rows.Count == 0)
            {
                Findnode = null;
            }
            else
            {
                Findnode.nodetext = "单位信息";
                Findnode.nodecode = "tab_unit";
                // The node's id switches from the person id to WORKUNITID, and info carries
                // WORKUNIT. A null column yields an empty string, because DBNull.ToString returns
                // one.
                Findnode.id = Findds_dataset.Tables["tab_person"].Rows[0]["WORKUNITID"].ToString();
                Findnode.sourceorgan = "";
                Findnode.info = Findds_dataset.Tables["tab_person"].Rows[0]["WORKUNIT"].ToString();
            }
            return Findnode;
        }

        /// <summary>
        /// 法人信息
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public DataSet Getfaren_info(RequestParams RP)
        {
            DataSet Findds_dataset = new DataSet();
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            string id = (string)node["id"];
            // Loads the person card for the id. GetFaRenNode stores a unit's CORPORATEID as id
            // under nodecode faren_info, matching this method's name.
            string Findsql = "SELECT  ID,NAME AS nodetext,'AttachData' AS nodecode,'<div>姓名:' "
            + "|| NAME || '<br>性别:' || sex || '<br>身份证号:'  || idcardnum"
            + " ||  '<br>工作单位:' || workunit || '</div><div><img src=' || imagefile || '></img></div>' AS info,'tab_person' as tablename FROM tab_person  where ID='" + EscapeSql(id) + "'";
            DBFactory.Local.LoadDataSet(Findsql, Findds_dataset, "Data");
            return Findds_dataset;
        }

        /// <summary>
        /// 法人节点
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public Node GetFaRenNode(RequestParams RP, string id)
        {
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            Node Findnode = new Node();
            DataSet Findds_dataset = new DataSet();
            // Filters on the id argument, not on the node's id. An empty argument loads the whole
            // tab_unit table, and the first row is used.
            string Findsql = "select id,name,address,CORPORATE,CORPORATEIDCARDNUM,CORPORATEID from tab_unit";
            if (!string.IsNullOrEmpty(id))
                Findsql += " where id='" + EscapeSql(id) + "'";
            DBFactory.Local.LoadDataSet(Findsql, Findds_dataset, "tab_unit");
            if (Findds_dataset.Tables["tab_unit"].Rows.Count == 0)
            {
                Findnode = null;
            }
            else
            {
                Findnode.nodetext = "法人信息";
                Findnode.nodecode = "faren_info";
                Findnode.id = Findds_dataset.Tables["tab_unit"].Rows[0]["CORPORATEID"].ToString();
                Findnode.sourceorgan = "";
                // info is a two-line HTML snippet of the legal person's name and ID card number
                // from the first matching unit row.
                Findnode.info = "姓名：" + Findds_dataset.Tables["tab_unit"].Rows[0]["CORPORATE"].ToString() + "<br>" + "身份证：" + Findds_dataset.Tables["tab_unit"].Rows[0]["CORPORATEIDCARDNUM"].ToString();
            }
            return Findnode;
        }

        /// <summary>
        /// 政府采购节点
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public Node GetZFCGNode(RequestParams RP, string info)
        {
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            DataSet Findds_dataset = new DataSet();
            Node Findnode = new Node();
            // Loads the procurement rows for the unit name only to test whether any exist; the
            // selected columns are not read afterwards.
            string Findsql = "select id,STOCKUNITNAME AS nodetext,'' AS info,'tab_s_govstock' AS nodecode  from tab_s_govstock where STOCKUNITNAME='" + EscapeSql(info) + "' ";
            DBFactory.Local.LoadDataSet(Findsql, Findds_dataset, "tab_s_govstock");
            if (Findds_dataset.Tables["tab_s_govstock"].Rows.Count == 0)
            {
                Findnode = null;
            }
            else
            {
                Findnode.nodetext = "政府采购信息";
                Findnode.nodecode = "tab_s_govstock";
                // id and info both hold the unit name, the value Gettab_s_govstock filters
                // STOCKUNITNAME with.
                Findnode.id = info;
                Findnode.info = info;
            }
            return Findnode;
        }

        /// <summary>
        /// 政府采购
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public DataSet Gettab_s_govstock(RequestParams RP)
        {
            // Reads a plain form field named id instead of the node JSON, and uses it as the
            // purchasing unit name.
            string id = RP.RequestForm["id"];
            DataSet Findds_dataset = new DataSet();
            string Findsql = "select id,STOCKUNITNAME AS nodetext,'采购方式：'||STOCKWAY "
                + "||'</br>'|| '采购内容：'|| STOCKCONTENT AS info,'' AS nodecode,'tab_s_govstock' as tablename  from tab_s_govstock where STOCKUNITNAME='" + EscapeSql(id) + "' ";
            DBFactory.Local.LoadDataSet(Findsql, Findds_dataset, "Data");
            return Findds_dataset;
        }

        /// <summary>
        /// 工程招投标
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public Node GetGCZTBNode(RequestParams RP, string info)
        {
            JObject node = JObject.Parse(RP.RequestForm["node"]);
            DataSet Findds_dataset = new DataSet();
            Node Findnode = new Node();
            // Matches projects whose zbdw equals the unit name and, like GetZFCGNode, checks only
            // whether any rows exist.
            string Findsql = "select id,PROJECTNAME as nodetext,'tab_s_hzprojects' as nodecode,'' as info,'tab_s_hzprojects' as tablename from tab_s_hzprojects where zbdw='" + EscapeSql(info) + "'";
            DBFactory.Local.LoadDataSet(Findsql, Findds_dataset, "tab_s_hzprojects");
            if (Findds_dataset.Tables["tab_s_hzprojects"].Rows.Count == 0)
            {
                Findnode = null;
            }
            else
            {
                Findnode.nodetext = "工程招投标信息";
                Findnode.nodecode = "tab_s_hzprojects";
                Findnode.id = info;
                Findnode.info = info;
            }
            return Findnode;
        }

        /// <summary>
        /// 工程招投标信息
        /// </summary>
        /// <param name="RP"></param>
        /// <returns></returns>
        public DataSet Gettab_s_hzprojects(RequestParams RP)
        {
            // Also reads the plain id form field as the unit name and applies the same zbdw filter
            // GetGCZTBNode uses when deciding whether to offer this node.
            string id = RP.RequestForm["id"];
            DataSet Findds_dataset = new DataSet();
            // info lists expert, builder, content, agent and winning price, with the literal 万元
            // appended after zbjg.
            string Findsql = "select id,PROJECTNAME as nodetext,'评审专家：'"
            +"|| zj_name ||'<br>建设单位："
            +"'|| DEPTNAME ||'<br>采购内容："
            +"'||PROJECTADDR"
            +"|| '<br>代理单位："
            +"'||AGENTCOMPANYID || '<br>中标价格："
            +"'|| zbjg || '万元' as info, "
            +"'' as nodecode,'tab_s_hzprojects' as tablename  from tab_s_hzprojects where zbdw='" + EscapeSql(id) + "'";
            DBFactory.Local.LoadDataSet(Findsql, Findds_dataset, "Data");
            return Findds_dataset;
        }

        /// <summary>
        /// 公开级别
        /// </summary>
        public enum AccessLevel : int
        {
            /// <summary>
            /// Explicit values 0 to 3 fix the integer stored for each level, so reordering the
            /// members does not change stored numbers. 0 is also the default value of an unset
            /// AccessLevel field.
            /// </summary>
            未指定 = 0,
            不公开 = 1,
            完全公开 = 2,
            指定范围内公开 = 3,
        }
    }//end_class
}
