/*
 * Resolves a comma-separated list of names to person IDs, runs one SearchResult per ID on its own
 * thread, and collects the results into a DataSet. The constructor does the ID lookup against
 * TAB_PERSON. Start creates the searches and their threads, and GetResultDS blocks until every
 * search reports IsComplete, then writes one table per search. searchResultList is shared by
 * Start, the polling loop and GetResultDS, so Start must run before GetResultDS or the DataSet
 * comes back empty. Match intersects result lists by node ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Newtonsoft.Json;

namespace Supervision.Search.RelationSearch
{
    public class RelationProcess
    {
        /// <summary>
        /// Person IDs in the order the names were entered; empty when any name is unknown.
        /// </summary>
        private List<string> IDList;//用户输入的关键字列表 
	    private List<ResultPersonNode> sameNodes;//对比后的结果集节点
	
	    private List<ResultPersonNode> targetNodes;
	
	    /// <summary>
	    /// One entry per ID, added by Start, polled by CheckIsComplete and read by GetResultDS.
	    /// </summary>
	    private List<SearchResult> searchResultList;//查询结果集链表
        
        public RelationProcess(string keyword)
        {
            IDList = new List<string>();
            targetNodes = new List<ResultPersonNode>();
            searchResultList = new List<SearchResult>();

            // Full-width commas become ASCII commas, so "a，b" splits the same way as "a,b".
            keyword = keyword.Replace('，', ',');
            string[] keywordStrList = keyword.Split(',');

            if (keywordStrList.Length != 0)
            {
                foreach (string s in keywordStrList)
                {
                    // Empty pieces, as from "a,,b" or a trailing comma, are skipped. Spaces are
                    // not trimmed, so " b" is looked up with its leading space.
                    if (s != "")
                    {
                        // The name must match exactly; single quotes are doubled for the SQL
                        // literal. An empty result is taken to mean no such person.
                        string personID = Supervision.DataAccess.DBFactory.Local.ExecuteScalar("select ID from TAB_PERSON where NAME = '" + s.Replace("'", "''") + "'");
                        if (personID == "")
                        {
                            // One unknown name stops the parsing and drops the ids found before it,
                            // so nothing is searched.
                            IDList.Clear();
                            return;//有字符不存在，没有相关联系
                        }
                        else
                        {
                            IDList.Add(personID);
                        }
                    }
                }
            }
        }

        public void Start()
        {
            // With no IDs nothing is started. A later GetResultDS then returns an empty DataSet
            // after one 400 ms wait.
            if (IDList.Count != 0)
            {
                foreach (string id in IDList)
                {
                    string name = WebInfo.GetNameByID(id);
                    // The result is listed before its thread starts, so the poll never sees a
                    // count that leaves out a running search.
                    SearchResult searchRL = new SearchResult(name,id);
                    searchResultList.Add(searchRL);
                    
                    Thread t = new Thread(new ThreadStart(searchRL.Run));
                    t.Start();
                }

	            // This thread only polls until all searches finish and then ends; GetResultDS does
	            // its own waiting.
	            Thread t_checkIsComplate = new Thread(new ThreadStart(CheckIsComplete));
                t_checkIsComplate.Start();
            }
            else
            {
           
            }
        }

        private void CheckIsComplete()
        {
            // Polls every 400 ms with no time limit, so a search that never sets IsComplete keeps
            // the loop running.
            while (true)
            {
                Thread.Sleep(400);
                int count = 0;
                foreach (SearchResult sr in searchResultList)
                {
                    if (sr.IsComplete)
                    {
                        count++;
                    }
                }
                if (count == searchResultList.Count)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Keeps the nodes of the first result whose ID appears in every other result. Example: ID
        /// sets {A,B,C}, {B,C} and {C,D} leave {C}. The list must hold at least one result, since
        /// lsr[0] is read first.
        /// </summary>
        private List<ResultPersonNode> Match(List<SearchResult> lsr)
        {
            List<ResultPersonNode> lrpn = new List<ResultPersonNode>();
            foreach (ResultPersonNode item in lsr[0].GetResult())
            {
                lrpn.Add(item);
            }

            for (int i = 1; i < lsr.Count; i++)
            {
                for (int j = 0; j < lrpn.Count; j++)
                {
                    int matchCount = 0;
                    foreach (ResultPersonNode item in lsr[i].GetResult())
                    {
                        if (item.ID == lrpn[j].ID)//取第一个结果集作为比较对象
                        {
                            matchCount++;
                        }
                    }
                    if (matchCount == 0)//前面循环没有匹配上,则从结果集中删除该节点
                    {
                        // RemoveAt shifts later nodes down, so j steps back to check the node that
                        // now sits at index j.
                        lrpn.RemoveAt(j);
                        j--;
                    }
                }
            }
            return lrpn;
        }

        public DataSet GetResultDS()
        {
            // Blocks the caller until every search is complete, so the results read below are
            // final.
            CheckIsComplete();
            DataSet ds = new DataSet();
            foreach (SearchResult listItem in searchResultList)
            {
                ResultPNTable dt = new ResultPNTable();
                foreach (ResultPersonNode rpn in listItem.GetResult())
                {
                    DataRow dr = dt.NewRow();
                    dr["ID"] = rpn.ID;
                    dr["ParentID"] = rpn.ParentID;
                    dr["RelationPKey"] = rpn.RelationPKey;
                    dr["AffairID"] = rpn.AffairID;
                    dt.Rows.Add(dr);
                }
                // Each table is named after its search's ID. DataSet table names must be unique,
                // so each ID must be distinct.
                dt.TableName = listItem.ID.ToString();
                ds.Tables.Add(dt);
            }
            return ds;
        }
    }

    /// <summary>
    /// Flat table for result nodes: four string columns, filled one row per node by GetResultDS.
    /// </summary>
    public class ResultPNTable : DataTable
    {
        public ResultPNTable()
        {
            Columns.Add("ID", typeof(string));
            Columns.Add("ParentID", typeof(string));
            Columns.Add("RelationPKey", typeof(string));
            Columns.Add("AffairID", typeof(string));
        }
    }
}
