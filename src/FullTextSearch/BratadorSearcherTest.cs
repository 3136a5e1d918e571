/*
 * Runs keyword searches over a Lucene index, turns raw search text into boosted PanGu query
 * strings, and wraps matched words in red HTML font tags for display. GetResult needs an instance
 * built with an index path, because it searches with the IndexSearcher opened there, and the
 * caller ends with Close. The parameterless instance serves only GetKeyWordsSplitBySpace and
 * GetGaoLiang, which touch no fields. GetGaoLiang relies on HtmlEncode so that search words are
 * matched against the same encoded text that gets returned.
 */
using System;
using System.Collections.Generic;
using Lucene.Net.QueryParsers;
using Lucene.Net.Analysis;
using Lucene.Net.Search;
using Lucene.Net.Documents;
using Lucene.Net.Analysis.PanGu;
using Lucene.Net.Highlight;
using System.Text;
using PanGu;
using System.IO;
using System.Text.RegularExpressions;


namespace Supervision.Search.FullTextSearch
{
    class BratadorSearcherTest
    {
        //默认的全文检索解析器
        QueryParser theParser;
        //核心分词器
        Analyzer theAnalyzer;
        //索引搜索器
        IndexSearcher theSearcher;
        //高亮标亮器
        Highlighter highlighter;

        /// <summary>
        /// 构造函数，使用默认的全文检索解析器
        /// </summary>
        /// <param name="indexpath">检索的索引的路径</param>
        public BratadorSearcherTest(string indexpath)
        {
            // One PanGu analyzer feeds the parser, so query text is split into words the same way
            // for every part; unqualified terms go to the "Content" field.
            theAnalyzer = new PanGuAnalyzer();
            theParser = new QueryParser("Content", theAnalyzer);
            // Only this constructor opens a searcher; GetResult and Close read theSearcher and
            // fail on an instance built without a path.
            theSearcher = new IndexSearcher(indexpath);
        }

        /// <summary>
        /// Leaves every field null; such an instance is fit only for the helper methods that read
        /// no fields.
        /// </summary>
        public BratadorSearcherTest()
        {

        }
        /// <summary>
        /// 返回检索的结果集
        /// </summary>
        /// <param name="keyword">检索的关键字</param>
        /// <param name="start">开始读取的条数</param>
        /// <param name="count">每次返回的个数</param>
        /// <param name="max">检索到的总条数</param>
        /// <returns></returns>
        public List<Document> GetResult(string keyword, int start, int count, out int max)
        {
            List<Document> docs = new List<Document>();

            if (keyword != "")
            {
                // Each ';'-separated part is parsed on its own and added as a required clause, so
                // "tax;2019" matches only documents that satisfy both parts; blank parts are
                // dropped.
                string[] keys = keyword.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                BooleanQuery bQuery = new BooleanQuery();

                foreach (string str in keys)
                {
                    if (str != "" && str.Trim() != "")
                    {
                        Query theQuery = theParser.Parse(str);
                        //BooleanClause.Occur.MUST表示and
                        bQuery.Add(theQuery, BooleanClause.Occur.MUST);
                    }
                }

                SimpleHTMLFormatter simhtml = new SimpleHTMLFormatter("<font style =\"color:red\">", "</font>");
                // The highlighter is rebuilt on every search from the combined query, so Lighter
                // returns the one from the latest non-empty search and stays null before any.
                highlighter = new Highlighter(simhtml, new QueryScorer(bQuery));
                Hits theHits = theSearcher.Search(bQuery);

                max = theHits.Length();
                //循环读取返回的结果
                for (int i = start; i < start + count; i++)
                {
                    // Pages past the end are clipped: with start 10, count 5 and max 12, only hits
                    // 10 and 11 are returned.
                    if (i < max)
                    {
                        docs.Add(theHits.Doc(i));
                    }
                }

                // 搜索器保持打开，同一实例可再次检索，由调用方用 Close 释放
                return docs;
            }
            else
            {
                // An empty keyword searches nothing and reports zero hits with an empty list.
                max = 0;
                return docs;
            }
        }

        public Hits GetResult(string[] keywords)
        {
            return null;
        }
        /// <summary>
        /// 关闭资源
        /// </summary>
        public void Close()
        {
            theSearcher.Close();
        }

        public Highlighter Lighter
        {
            get { return highlighter; }
        }

        public string GetKeyWordsSplitBySpace(string keyword, PanGuTokenizer panGuTokenizer, int type)
        {
            //将搜索文本自动拼接+或者^
            StringBuilder str = new StringBuilder();

            //使用盘古分词进行切分
            var wordInfos = panGuTokenizer.SegmentToWordInfos(keyword);
            foreach (WordInfo word in wordInfos)
            {
                // Null entries from the tokenizer are skipped rather than written into the query.
                if (word == null)
                    continue;
                // Each word gets a boost of 3 to the power of its Rank, truncated to int; Rank 2
                // gives "word^9.0". Type 1 leaves words optional, type 2 prefixes "+" to make each
                // required, and any other type yields an empty string.
                switch (type)
                {
                    case 1:
                        str.AppendFormat(" {0}^{1}.0 ", word.Word, (int)Math.Pow(3, word.Rank));
                        break;
                    case 2:
                        str.AppendFormat("+{0}^{1}.0 ", word.Word, (int)Math.Pow(3, word.Rank));
                        break;
                }
            }
            // Trim drops the spaces padded around the first and last words.
            return str.ToString().Trim();
        }

        /**
         高亮显示搜索词的方法
         */
        public string GetGaoLiang(string keyword, string title)
        {
            // With no keyword the title is only HTML-encoded; a null title then comes back as
            // null.
            if (keyword == null || keyword == "")
                return HtmlEncode(title);
            string result = "";
            string[] arrKey = null;

            PanGuAnalyzer analyzer = new PanGuAnalyzer();
            TextReader tr = new StringReader(keyword); TokenStream ts = analyzer.TokenStream("Content", tr);
            Token t;
            // Tokens are joined with commas and split again below, giving the list of words to
            // highlight.
            while ((t = ts.Next()) != null)
            {
                string word = t.TermText(); 
                if (result != "")
                    result = result + "," + word;
                else
                    result = word;
            }
            if (result.Trim() != "")
            {
                arrKey = result.Split(',');
            }
            // When the keyword yields no tokens this is a single empty string, which the loop
            // skips, so the title comes back encoded with nothing marked.
            string[] arrstr = result.Split(',');//结果切分
            title = HtmlEncode(title);
            // Every key is marked in one case-sensitive pass, so inserted tags, encoded entities and
            // text already marked are not wrapped again; empty keys are skipped.
            string pattern = "&#?[a-zA-Z0-9]+;";
            foreach (string key in arrstr)
            {
                //关键字高亮显示，自定义颜色样式
                if (key != "")
                    pattern += "|" + Regex.Escape(HtmlEncode(key));
            }
            // The entity alternative comes first, so at a position where "&amp;" or "&#39;" starts
            // it wins and is kept as is; e.g. key "a" on "a&amp;" marks only the leading "a". A
            // non-null title is required here once the keyword has text.
            return Regex.Replace(title, pattern, m => m.Value.StartsWith("&") ? m.Value : "<font color=\"red\">" + m.Value + "</font>");
        }

        /// <summary>
        /// Escapes the five HTML-special characters one by one and returns null for null input;
        /// keys and titles both pass through it so they match in the same encoded form.
        /// </summary>
        private static string HtmlEncode(string text)
        {
            if (text == null)
                return null;
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                switch (c)
                {
                    case '&': sb.Append("&amp;"); break;
                    case '<': sb.Append("&lt;"); break;
                    case '>': sb.Append("&gt;"); break;
                    case '"': sb.Append("&quot;"); break;
                    case '\'': sb.Append("&#39;"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
    }
}
