/*
 * Turns full-text search hits into a DataSet for display. The constructor takes a searcher from
 * the ASP.NET application cache under the key "fulltextsearcher", or builds one over
 * IndexCreator.IndexStoredPath and caches it, so instances share one searcher while that entry
 * lives. GetResult and GetResultTest each ask the searcher for a page of Lucene documents and keep
 * its Highlighter in a field. They then fill a single "Result" table with one row per document.
 * Titles come from getTitle, which picks a label by the DataSource field, and the Content cell
 * comes from getContent, which relies on the Highlighter stored just before the loop.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;
using System.Data;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Search;
using Lucene.Net.Documents;
using Lucene.Net.QueryParsers;
using Lucene.Net.Index;
using Lucene.Net.Store;
using Lucene.Net.Highlight;

namespace Supervision.Search.FullTextSearch
{
    public class ResultGenerator
    {
        private BratadorSearcher searcher;
        private List<Document> docList;      
        /// <summary>
        /// Both fields hold the state of the latest search on this instance; getContent reads
        /// lighter, so it has to be assigned before any row is built.
        /// </summary>
        private Highlighter lighter;

        private CacheItemRemovedCallback onRemove = null;       //缓存移除时的回调函数
        private Analyzer theAnalyzer;

        public ResultGenerator()
        {
            theAnalyzer = new StandardAnalyzer();             //设置分词器为标准分词器
            // The cached searcher is reused when present, so the index is opened only when the
            // entry is absent.
            object obj = HttpRuntime.Cache["fulltextsearcher"];
            if (obj == null)
            {

                onRemove = new CacheItemRemovedCallback(RemoveCache);
                searcher = new BratadorSearcher(IndexCreator.IndexStoredPath);
                // With no absolute expiry and a one-hour sliding window, the entry expires an hour
                // after the key was last read; at Normal priority the cache may also evict it
                // under memory pressure, and the next constructor call then builds a fresh
                // searcher.
                HttpRuntime.Cache.Insert("fulltextsearcher", searcher, null, DateTime.MaxValue, TimeSpan.FromHours(1), CacheItemPriority.Normal, onRemove);
            }
            else
            {
                searcher = (BratadorSearcher)obj;
            }
        }
        private void RemoveCache(string key, object value, CacheItemRemovedReason reason)
        {
            
        }

        /// <summary>
        /// start and count go straight to the searcher, which also sets max; rows follow the order
        /// of the returned list, and an empty list gives a table with the six columns and no rows.
        /// </summary>
        public DataSet GetResult(string keyword,int start,int count,string ofilter,out int max)
        {      
            docList = searcher.GetResult(keyword,start,count,ofilter, out max);
            // This must come before the loop, because getContent highlights with this field.
            lighter = searcher.Lighter;

            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            dt.TableName = "Result";
            dt.Columns.Add(new DataColumn("Title", typeof(string)));
            dt.Columns.Add(new DataColumn("Content", typeof(string)));
            dt.Columns.Add(new DataColumn("DataSource", typeof(string)));
            dt.Columns.Add(new DataColumn("TableName", typeof(string)));
            dt.Columns.Add(new DataColumn("PKey", typeof(string)));
            dt.Columns.Add(new DataColumn("DocPath", typeof(string)));

            ds.Tables.Add(dt);
            DataRow newrow;
            foreach (Document doc in docList)
            {
                newrow = dt.NewRow();
                newrow["Title"] = getTitle(doc);
                newrow["Content"] = getContent(doc);
                newrow["DataSource"] = doc.Get("DataSource");
                // Only the exact strings "DataBase" and "Document" fill the locating columns; for
                // any other source, TableName, PKey and DocPath stay DBNull.
                if (newrow["DataSource"].ToString() == "DataBase")
                {
                    newrow["TableName"] = doc.Get("TableName");
                    newrow["PKey"] = doc.Get("PKey");
                }
                else if (newrow["DataSource"].ToString() == "Document")
                {
                    newrow["DocPath"] = doc.Get("DocPath");
                }

                dt.Rows.Add(newrow);
            }
            return ds;

            
        }
        /// <summary>
        /// Builds the same table as GetResult; only the searcher call differs, with filtertype
        /// passed after the out parameter.
        /// </summary>
        public DataSet GetResultTest(string keyword, int start, int count, out int max,string filtertype)
        {        
            docList = searcher.GetResultTest(keyword, start, count, out max, filtertype);
            lighter = searcher.Lighter;

            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            dt.TableName = "Result";
            dt.Columns.Add(new DataColumn("Title", typeof(string)));
            dt.Columns.Add(new DataColumn("Content", typeof(string)));
            dt.Columns.Add(new DataColumn("DataSource", typeof(string)));
            dt.Columns.Add(new DataColumn("TableName", typeof(string)));
            dt.Columns.Add(new DataColumn("PKey", typeof(string)));
            dt.Columns.Add(new DataColumn("DocPath", typeof(string)));

            ds.Tables.Add(dt);
            DataRow newrow;
            foreach (Document doc in docList)
            {
                newrow = dt.NewRow();
                newrow["Title"] = getTitle(doc);
                newrow["Content"] = getContent(doc);
                newrow["DataSource"] = doc.Get("DataSource");
                if (newrow["DataSource"].ToString() == "DataBase")
                {
                    newrow["TableName"] = doc.Get("TableName");
                    newrow["PKey"] = doc.Get("PKey");
                }
                else if (newrow["DataSource"].ToString() == "Document")
                {
                    newrow["DocPath"] = doc.Get("DocPath");
                }

                dt.Rows.Add(newrow);
            }
            return ds;        
        }

        private string getTitle(Document doc)
        {
            string ret = "";
            // When the DataSource field is missing, Get returns null, and a switch on a null
            // string falls to default, giving the bare "未知项:" prefix.
            switch (doc.Get("DataSource"))
            {
                case "DataBase":
                    ret = TranslateTable(doc);
                    break;
                case "Document":
                    ret= TranslateDocument(doc);
                    break;
                default:
                    ret = "未知项:" + doc.Get("DataSource");
                    break;
            }
            return ret;
        }

        private string getContent(Document doc)
        {
            string ret = doc.Get("Content"); 
           
            try
            {                
                // A fresh StandardAnalyzer tokenises the stored text under the field name
                // "Content", so the highlighter can map token offsets back into ret.
                TokenStream stream = new StandardAnalyzer().TokenStream("Content", new System.IO.StringReader(ret));

                if (stream != null)
                {                  
                    // Only one fragment is requested, so the "..." separator is never placed
                    // between fragments; the result is the single best-scoring passage as judged
                    // by the searcher's Highlighter.
                    return lighter.GetBestFragments(stream, ret, 1, "...");
                }
                else
                    return ret;
               
            }
            catch (Exception e)
            {
                // Any failure while tokenising or highlighting, including a document with no
                // stored Content, gives a null Content cell instead of an exception.
                return null;
            }            
        }

        private string TranslateTable(Document doc)
        {
            string tableDesc = "";
            // Table names are matched exactly and case-sensitively; any unlisted name, including a
            // missing TableName field, falls to the default label.
            switch (doc.Get("TableName"))
            {
                case "TAB_PERSON":
                    tableDesc = "人物基本信息";
                    break;
                case "TAB_PERSON_ASSETS":
                    tableDesc = "人物资产信息";
                    break;
                case "TAB_PERSON_ASSETS_BANK":
                    tableDesc = "人物资产信息（银行）";
                    break;
                case "TAB_PERSON_ASSETS_CAR":
                    tableDesc = "人物资产信息（汽车）";
                    break;
                case "TAB_PERSON_ASSETS_HOUSE":
                    tableDesc = "人物资产信息（房产）";
                    break;
                case "TAB_PERSON_ASSETS_SALARY":
                    tableDesc = "人物资产信息（工资）";
                    break;
                case "TAB_PERSON_ASSETS_OTHERS":
                    tableDesc = "资产信息（其他）";
                    break;
                case "TAB_PERSON_AWARDPUNISH":
                    tableDesc = "奖惩信息";
                    break;
                case "TAB_PERSON_COMRECORD":
                    tableDesc = "通讯记录";
                    break;
                case "TAB_PERSON_JOB":
                    tableDesc = "工作履历";
                    break;
                case "TAB_PERSON_WHEREABOUTSNEW":
                    tableDesc = "出入境信息";
                    break;
                case "TAB_PERSON_PERSONALMATTERNEW":
                    tableDesc = "个人事项报告信息";
                    break;
                case "TAB_UNIT":
                    tableDesc = "单位信息";
                    break;
                case "TAB_UNIT_ASSETS":
                    tableDesc = "单位资产信息";
                    break;
                case "TAB_S_AUDITINFO":
                    tableDesc = "审计信息";
                    break;
                case "TAB_PROJ_INFO":
                    tableDesc = "行政审批";
                    break;
                case "TAB_S_HZPROJECTS":
                    tableDesc = "工程招投标";
                    break;
                case "TAB_S_GOVSTOCK":
                    tableDesc = "政府采购";
                    break;               
                default:
                    tableDesc = "未知项目";
                    break;
            }
            return tableDesc;
        }
        private string TranslateDocument(Document doc)
        {
            string desc ="";
            // Documents without FILECLASS, or with a value not listed below, get an empty title.
            string fc = doc.Get("FILECLASS");
            if (fc != null)
            {
                switch (fc)
                {
                    case "PersonAttch":
                        desc = "人物信息相关文档";
                        break;
                    case "UnitAttach":
                        desc = "单位信息相关文档";
                        break;
                    case "SocialDoc":
                        string[] dirs = doc.Get("FOLDER").Split(',');
                        desc = "事项信息";
                        break;
                    
                }
            }
            return desc;
        }
    }
}
