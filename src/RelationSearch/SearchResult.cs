/*
 * Finds everyone linked to a starting person through TAB_RELATIONSHIP, directly or through other
 * people, by breadth-first traversal. Run takes a person ID from WatingOperateQueue, queries
 * relationship rows that have that ID on either side, and turns each row into a ResultPersonNode
 * placed in WatingAddQueue. InsertList moves those nodes into ResultList, which is kept sorted by
 * RelationPKey, with duplicate keys dropped. Each node InsertList accepts goes on to
 * InsertOperationList, which keeps OperationList sorted by ID and queues the node for querying
 * only if its ID is new. The walk ends when no new IDs appear; IsComplete then turns true, and
 * GetResult returns the collected list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Supervision.DataAccess;
using System.Diagnostics;
using System.Threading;

namespace Supervision.Search.RelationSearch
{

    public class SearchResult
    {
        /// <summary>
        /// Sorted by ID. An ID already present here is never queued again, which is what lets the
        /// walk finish on cyclic relationship data.
        /// </summary>
        private List<ResultPersonNode> OperationList;              //执行查询任务的队列，这个队列必须 有序
        private Queue<ResultPersonNode> WatingOperateQueue;        //等待查询的队列
        /// <summary>
        /// Sorted by RelationPKey. A second node with an already present RelationPKey is dropped,
        /// and its person is not passed on for querying.
        /// </summary>
        private List<ResultPersonNode> ResultList;                 //结果队列，这个队列必须 有序
        private Queue<ResultPersonNode> WatingAddQueue;            //等待加入结果队列任务队列 

        private string name;
        private string id;

        private int QueryCounter = 0;

        /// <summary>
        /// Set only at the end of Run; it stays false while Run has not finished or if Run threw.
        /// </summary>
        private bool iscomplete = false;

        private bool IsAddWorking;

        /// <summary>
        /// The start person enters the query queue directly, as a node built from the ID alone;
        /// OperationList and ResultList start empty, so the start ID is not yet recorded there.
        /// </summary>
        public SearchResult(string n, string i)
        {
            name = n;
            id = i;
            OperationList = new List<ResultPersonNode>();
            WatingOperateQueue = new Queue<ResultPersonNode>();
            WatingOperateQueue.Enqueue(new ResultPersonNode(i));

            ResultList = new List<ResultPersonNode>();
            WatingAddQueue = new Queue<ResultPersonNode>();
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside the quoted SQL literal, e.g. a'b
        /// becomes a''b; null stays null.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private void DealWatingAddList()
        {
            Thread.Sleep(10);
            while (true)
            {
                IsAddWorking = true;
                if (WatingAddQueue.Count != 0)
                {
                    InsertList(WatingAddQueue.Dequeue(), ResultList);//---结果集            
                    Debug.WriteLine(Thread.CurrentThread.ManagedThreadId+": addlist is runing!");
                }
                IsAddWorking = false;
            }
        }

        private void AddWorkItem()
        {
            while (true)
            {
                 if (WatingOperateQueue.Count != 0)
                {
                    QueryCounter++;
                    
                    try
                    {
                        DataSet ds = new DataSet();
                        string pid = WatingOperateQueue.Dequeue().ID;
                        string sql ="";
                        sql = "select ID,ID1 AS PERSONID,AFFAIRID from TAB_RELATIONSHIP where ID2 = '" + SqlQuote(pid) + "'"; 
                        DBFactory.Local.LoadDataSet(sql, ds, "TAB_RELATIONSHIP");

                        sql = "select ID,ID2 AS PERSONID,AFFAIRID from TAB_RELATIONSHIP where ID1 = '" + SqlQuote(pid) + "'";
                        DBFactory.Local.LoadDataSet(sql, ds, "TAB_RELATIONSHIP");
                        foreach (DataRow dr in ds.Tables["TAB_RELATIONSHIP"].Rows)
                        {
                            ResultPersonNode rpn = new ResultPersonNode(dr["PERSONID"].ToString(), pid, dr["ID"].ToString(), dr["AFFAIRID"].ToString());
                            WatingAddQueue.Enqueue(rpn);//---放入等待插入队列
                            
                        }
                        
                        QueryCounter--;
                    }
                    catch (Exception e)
                    {
                        QueryCounter--;
                    }
                    
                }
            }
        }

        /// <summary>
        /// Inserts into a list sorted by RelationPKey using string.Compare. A node comparing equal
        /// to an existing key is never added, and only an added node is passed to
        /// InsertOperationList. Counts 0, 1 and 2 are handled by direct comparison, and larger
        /// lists use the default branch.
        /// </summary>
        private void InsertList(ResultPersonNode resultnode, List<ResultPersonNode> lrn)
        {
            switch (lrn.Count)
            {
                case 0:
                    lrn.Add(resultnode);
                    InsertOperationList(resultnode, OperationList);
                    break;
                case 1:
                    if (string.Compare(resultnode.RelationPKey, lrn[0].RelationPKey) > 0)
                    {
                        lrn.Add(resultnode);
                        InsertOperationList(resultnode, OperationList);
                    }
                    else if (string.Compare(resultnode.RelationPKey, lrn[0].RelationPKey) < 0)
                    {
                        lrn.Insert(0, resultnode);
                        InsertOperationList(resultnode, OperationList);
                    }
                    break;
                case 2:
                    if (string.Compare(resultnode.RelationPKey, lrn[0].RelationPKey) < 0)
                    {
                        lrn.Insert(0, resultnode);
                        InsertOperationList(resultnode, OperationList);
                    }
                    else if (string.Compare(resultnode.RelationPKey, lrn[0].RelationPKey) > 0 && string.Compare(resultnode.RelationPKey, lrn[1].RelationPKey) < 0)
                    {
                        lrn.Insert(1, resultnode);
                        InsertOperationList(resultnode, OperationList);
                    }
                    else if (string.Compare(resultnode.RelationPKey, lrn[1].RelationPKey) > 0)
                    {
                        lrn.Add(resultnode);
                        InsertOperationList(resultnode, OperationList);
                    }
                    break;
                default:
                    // This is a linear scan outward from the middle. Example: keys [b, d, f] give
                    // MID = 1 and MIDKey = d. New c: at i = 1, c < d and c > b, so it goes in at
                    // index 1. New a: the between test fails at i = 1, but a < b, so it goes in at
                    // index 0. New g: at i = 1, g is not below f but is above the last key, so it
                    // is appended. New d equals MIDKey and takes neither branch.
                    int MID = lrn.Count / 2;
                    string MIDKey = lrn[MID].RelationPKey;
                    if (string.Compare(resultnode.RelationPKey, MIDKey) < 0)
                    {
                        for (int i = MID; i > 0; i--)
                        {
                            if (string.Compare(resultnode.RelationPKey, lrn[i].RelationPKey) < 0 && string.Compare(resultnode.RelationPKey, lrn[i - 1].RelationPKey) > 0)
                            {
                                lrn.Insert(i, resultnode);
                                InsertOperationList(resultnode, OperationList);
                                break;
                            }
                            else if (string.Compare(resultnode.RelationPKey, lrn[0].RelationPKey) < 0)
                            {
                                lrn.Insert(0, resultnode);
                                InsertOperationList(resultnode, OperationList);
                                break;
                            }
                        }
                    }
                    if (string.Compare(resultnode.RelationPKey, MIDKey) > 0)
                    {
                        for (int i = MID; i < lrn.Count - 1; i++)
                        {
                            if (string.Compare(resultnode.RelationPKey, lrn[i].RelationPKey) > 0 && string.Compare(resultnode.RelationPKey, lrn[i + 1].RelationPKey) < 0)
                            {
                                lrn.Insert(i + 1, resultnode);
                                InsertOperationList(resultnode, OperationList);
                                break;
                            }
                            else if (string.Compare(resultnode.RelationPKey, lrn[lrn.Count - 1].RelationPKey) > 0)
                            {
                                lrn.Add(resultnode);
                                InsertOperationList(resultnode, OperationList);
                                break;
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Uses the same placement rules as InsertList, keyed on ID instead of RelationPKey. Apart
        /// from the constructor, this is the only place nodes enter WatingOperateQueue, and a node
        /// enters only when its ID was inserted here, so each ID in this list is queued once.
        /// </summary>
        private void InsertOperationList(ResultPersonNode resultnode, List<ResultPersonNode> lrn)
        {
            switch (lrn.Count)
            {
                case 0:
                    lrn.Add(resultnode);
                    WatingOperateQueue.Enqueue(resultnode);
                    break;
                case 1:
                    if (string.Compare(resultnode.ID, lrn[0].ID) > 0)
                    {
                        lrn.Add(resultnode);
                        WatingOperateQueue.Enqueue(resultnode);
                    }
                    else if (string.Compare(resultnode.ID, lrn[0].ID) < 0)
                    {
                        lrn.Insert(0, resultnode);
                        WatingOperateQueue.Enqueue(resultnode);
                    }
                    break;
                case 2:
                    if (string.Compare(resultnode.ID, lrn[0].ID) < 0)
                    {
                        lrn.Insert(0, resultnode);
                        WatingOperateQueue.Enqueue(resultnode);
                    }
                    else if (string.Compare(resultnode.ID, lrn[0].ID) > 0 && string.Compare(resultnode.ID, lrn[1].ID) < 0)
                    {
                        lrn.Insert(1, resultnode);
                        WatingOperateQueue.Enqueue(resultnode);
                    }
                    else if (string.Compare(resultnode.ID, lrn[1].ID) > 0)
                    {
                        lrn.Add(resultnode);
                        WatingOperateQueue.Enqueue(resultnode);
                    }
                    break;
                default:
                    int MID = lrn.Count / 2;
                    string MIDKey = lrn[MID].ID;
                    if (string.Compare(resultnode.ID, MIDKey) < 0)
                    {
                        for (int i = MID; i > 0; i--)
                        {
                            if (string.Compare(resultnode.ID, lrn[i].ID) < 0 && string.Compare(resultnode.ID, lrn[i - 1].ID) > 0)
                            {
                                lrn.Insert(i, resultnode);
                                WatingOperateQueue.Enqueue(resultnode);
                                break;
                            }
                            else if (string.Compare(resultnode.ID, lrn[0].ID) < 0)
                            {
                                lrn.Insert(0, resultnode);
                                WatingOperateQueue.Enqueue(resultnode);
                                break;
                            }
                        }
                    }
                    if (string.Compare(resultnode.ID, MIDKey) > 0)
                    {
                        for (int i = MID; i < lrn.Count - 1; i++)
                        {
                            if (string.Compare(resultnode.ID, lrn[i].ID) > 0 && string.Compare(resultnode.ID, lrn[i + 1].ID) < 0)
                            {
                                lrn.Insert(i + 1, resultnode);
                                WatingOperateQueue.Enqueue(resultnode);
                                break;
                            }
                            else if (string.Compare(resultnode.ID, lrn[lrn.Count - 1].ID) > 0)
                            {
                                lrn.Add(resultnode);
                                WatingOperateQueue.Enqueue(resultnode);
                                break;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs the whole walk synchronously on the calling thread, issuing two queries per
        /// dequeued ID, and returns only when the query queue is empty.
        /// </summary>
        public void Run()
        {            
            
            while (WatingOperateQueue.Count != 0)
            {
                DataSet ds = new DataSet();
                string pid = WatingOperateQueue.Dequeue().ID;
                string sql ="";
                // The person may sit in either column. This query finds rows where pid is ID2 and
                // reports ID1 as the other person, and the next query does the reverse.
                sql = "select ID,ID1 AS PERSONID,AFFAIRID from TAB_RELATIONSHIP where ID2 = '" + SqlQuote(pid) + "'";

                DBFactory.Local.LoadDataSet(sql, ds, "TAB_RELATIONSHIP");

                sql = "select ID,ID2 AS PERSONID,AFFAIRID from TAB_RELATIONSHIP where ID1 = '" + SqlQuote(pid) + "'";
                 // Both results are loaded under the same table name, and the loop below reads
                 // that table's rows.
                 DBFactory.Local.LoadDataSet(sql, ds, "TAB_RELATIONSHIP");
                 foreach (DataRow dr in ds.Tables["TAB_RELATIONSHIP"].Rows)
                 {
                     ResultPersonNode rpn = new ResultPersonNode(dr["PERSONID"].ToString(), pid, dr["ID"].ToString(), dr["AFFAIRID"].ToString());
                     WatingAddQueue.Enqueue(rpn);//---放入等待插入队列
                 }
                 // New nodes are placed before the next ID is dequeued, so the people they bring
                 // in join the end of the queue, one level after those already waiting.
                 while (WatingAddQueue.Count != 0)
                 {
                     InsertList(WatingAddQueue.Dequeue(), ResultList);//---结果集                                
                 }
                    
            }
            iscomplete = true;
        }

        public List<ResultPersonNode> GetResult()
        {
            // Returns the live list held by this object; its contents are final only once
            // IsComplete is true.
            return ResultList;
        }

        public string Name
        {
            get { return name; }
        }

        public string ID
        {
            get { return id; }
        }

        public bool IsComplete
        {
            get { return iscomplete; }
        }

        
    }
}
