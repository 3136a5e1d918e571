/*
 * Runs Lucene full-text searches over the index directory passed to the constructor. Each search
 * call splits the keywords on semicolons and adds each one as a required clause on the Content
 * field. It adds the table names to exclude as prohibited clauses on NotTableName, opens a new
 * IndexSearcher, copies one page of hit documents into a list and closes the searcher. The call
 * also builds a highlighter for that same query, which Lighter exposes, so callers should read
 * Lighter only after a search and before the next one. The two public search methods differ only
 * in how the excluded table names are given.
 */
using System;
using System.Collections.Generic;


using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Search;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers;
using Lucene.Net.Highlight;

namespace Supervision.Search.FullTextSearch
{
    /// <summary>
    /// BratadorSearcher 的摘要说明。
    /// </summary>
    internal class BratadorSearcher
    {

        private string sindexpath = "";

        public BratadorSearcher(string indexpath)
        {
            // Both parsers share one StandardAnalyzer, so keyword text and table-name filters are
            // tokenized the same way.
            theAnalyzer = new StandardAnalyzer();
            theParser = new QueryParser("Content", theAnalyzer);

            // Filter values are parsed against the NotTableName field, and their clauses are
            // always added as MUST_NOT.
            tnParser = new QueryParser("NotTableName", theAnalyzer);

            sindexpath = indexpath;
        }

        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="keyword">关键词，中间使用“；”隔开</param>
        /// <param name="start">从第几条记录开始取数据</param>
        /// <param name="count">一共取多少条数据</param>
        /// <param name="ofilter">过滤表名称</param>
        /// <param name="max">符合条件的结果总记录数</param>
        /// <returns>搜索的结果集合</returns>
        public List<Document> GetResult(string keyword, int start, int count, string ofilter, out int max)
        {
            List<Document> Docs = new List<Document>();
            if (keyword != "")
            {
                // Example: "tax;fraud" gives two MUST clauses, so a hit has to match every
                // keyword. The split drops empty pieces, and the check below drops whitespace-only
                // ones.
                string[] keywords = keyword.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                BooleanQuery query = new BooleanQuery();
                Query kquery;

                foreach (string k in keywords)
                {
                    if (k != "" && k.Trim() != "")
                    {
                        kquery = theParser.Parse(k);
                        query.Add(kquery, BooleanClause.Occur.MUST);
                    }
                }

                if (ofilter.Trim() != "")
                {
                    // The outer commas are trimmed before the split, so "tab_person,tab_unit,"
                    // yields two names. Each name is uppercased and stripped of underscores
                    // (TABPERSON, TABUNIT) before it is parsed.
                    string[] filters = ofilter.Trim().Trim(',').Split(',');
                    for (int i = 0; i < filters.Length; i++)
                    {
                        kquery = tnParser.Parse((filters[i].ToUpper().Replace("_", "")));
                        query.Add(kquery, BooleanClause.Occur.MUST_NOT);
                    }
                }

                theSearcher = new IndexSearcher(sindexpath);

                //设置搜索关键字高亮显示
                SimpleHTMLFormatter formater = new SimpleHTMLFormatter("<font style =\"color:red\">", "</font>");
                // The highlighter is scored from this same query and stored in a field, so Lighter
                // returns the one built by the latest search.
                highlighter = new Highlighter(formater, new QueryScorer(query));

                Hits hits = theSearcher.Search(query);
                max = hits.Length();
                // Paging visits the indexes from start to start+count-1 and skips any index at or
                // beyond max. For example, start=10, count=10 and max=15 return hits 10 to 14.
                // start must not be negative.
                for (int i = start; i < start + count; i++)
                {
                    if (i < max)
                    {
                        Docs.Add(hits.Doc(i));
                    }
                }
                // The searcher is opened and closed within each call, and the returned list holds
                // the Document objects fetched above.
                theSearcher.Close();
                return Docs;
            }
            else
            {
                // An empty keyword string skips the search entirely and reports a total of zero.
                max = 0;
                return Docs;
            }
        }


        /// <summary>
        /// 搜索
        /// </summary>
        /// <param name="keyword">关键词，中间使用“；”隔开</param>
        /// <param name="start">从第几条记录开始取数据</param>
        /// <param name="count">一共取多少条数据</param>
        /// <param name="filtertype">过滤表名称类型，包含过滤表 F，不包含过滤表 E</param>
        /// <param name="max">符合条件的结果总记录数</param>
        /// <returns>搜索的结果集合</returns>
        public List<Document> GetResultTest(string keyword, int start, int count, out int max, string filtertype)
        {
            List<Document> Docs = new List<Document>();
            BooleanQuery query = new BooleanQuery();
            if (keyword != "")
            {
                string[] keywords = keyword.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                Query kquery;

                foreach (string k in keywords)
                {
                    if (k != "" && k.Trim() != "")
                    {
                        kquery = theParser.Parse(k);
                        query.Add(kquery, BooleanClause.Occur.MUST);
                    }
                }

                // filtertype picks one table to exclude through GetFilterTable. For example, "u"
                // gives TAB_UNIT, which is parsed as TABUNIT. An unknown code gives "" and adds no
                // exclusion. No ToUpper is applied here because the mapped names are already
                // uppercase.
                string tn = GetFilterTable(filtertype);
                if (tn != "")
                {
                    kquery = tnParser.Parse(tn.Replace("_", ""));
                    query.Add(kquery, BooleanClause.Occur.MUST_NOT);
                }

                //设置搜索关键字高亮显示
                SimpleHTMLFormatter formater = new SimpleHTMLFormatter("<font style =\"color:red\">", "</font>");
                highlighter = new Highlighter(formater, new QueryScorer(query));

                theSearcher = new IndexSearcher(sindexpath);
                Hits hits = theSearcher.Search(query);
                max = hits.Length();
                for (int i = start; i < start + count; i++)
                {
                    if (i < max)
                    {
                        Docs.Add(hits.Doc(i));
                    }
                }
                theSearcher.Close();
                return Docs;

            }
            else
            {
                max = 0;
                return Docs;
            }
        }

        public Hits GetResult(string[] keywords)
        {
            return null;
        }

        public void Close()
        {
            theSearcher.Close();
        }

        private QueryParser theParser;
        private Analyzer theAnalyzer;
        private IndexSearcher theSearcher;
        private Highlighter highlighter;
        private QueryParser tnParser;   // 表名解析

        public Highlighter Lighter
        {
            get { return highlighter; }
        }

        /// <summary>
        /// 设置过滤表名称
        /// </summary>
        /// <param name="Filter">过滤类型：p情报线索/u单位/h房产</param>
        /// <returns>过滤表名称</returns>
        private string GetFilterTable(string Filter)
        {
            string ptn = "";
            // The codes are case-sensitive single letters. Anything else, including null, falls to
            // default and returns the empty string.
            switch (Filter)
            {
                case "p":
                    ptn = "TAB_PERSON";
                    break;
                case "u":
                    ptn = "TAB_UNIT";
                    break;
                case "h":
                    ptn = "TAB_PERSON_ASSETS_HOUSE";
                    break;
                default:
                    break;
            }
            return ptn;
        }

    }
}
