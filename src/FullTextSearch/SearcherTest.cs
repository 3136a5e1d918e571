/*
 * Searches three Lucene indexes, stored in folders named userindex, unitindex and addresindex
 * under the configured indexFullpath, and returns one page of hits as a DataTable. Each search
 * method builds a single AND query: the free keyword goes to a combined search field, and each
 * non-empty extra argument becomes a required clause on its own field, rewritten by
 * BratadorSearcherTest.GetKeyWordsSplitBySpace. A new IndexSearcher is opened per call, the hit
 * count is capped at 2000, the requested page is copied into rows with some columns highlighted by
 * GetGaoLiang, and the searcher is closed before returning. spitword exposes the same PanGu
 * tokenizing on its own.
 */
using System;
using Lucene.Net.Analysis.PanGu;
using Lucene.Net.QueryParsers;
using Lucene.Net.Search;
using Lucene.Net.Documents;
using PanGu;
using System.Configuration;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Lucene.Net.Highlight;
using Lucene.Net.Analysis;
using Supervision.Search.Thinking.Analyse;

namespace Supervision.Search.FullTextSearch
{
    /**
     利用盘古分词，以及lucene实现的全文搜索
     */
    public class SearcherTest
    {

        //全文检索分词器
        Lucene.Net.Analysis.PanGu.PanGuAnalyzer analyzer;

        /// <summary>
        /// Built without an index path; only its query-rewriting and highlighting helpers are
        /// called, and neither reads its fields.
        /// </summary>
        BratadorSearcherTest bratadorSearcher;

        /// <summary>
        /// Written only by spitword, and only when the keyword yields at least one token.
        /// </summary>
        private String[] arrKey = null;

        public SearcherTest()
        {
            analyzer = new PanGuAnalyzer();
            bratadorSearcher = new BratadorSearcherTest();
        }

        /// <summary>
        /// Fills a page of limit rows starting at zero-based index start and writes the capped hit
        /// total to count. The name, ID card and phone filters are added only when keyword has
        /// non-blank text; otherwise the query has no clauses.
        /// </summary>
        public DataTable GetUtmostPersonName(string keyword, int start, int limit, ref int count, string name, string idcardnum, string mobilephone)
        {
            // Shifted to one-based here and back to zero-based in the loop, so the loop runs from
            // start - 1 to start - 1 + limit, e.g. start 0, limit 10 gives indexes 0 to 9.
            start = start + 1;
            string wordstr = keyword;
            // The setting is joined without a separator, so it must end with a path separator for
            // the folder to resolve.
            string indexpath = ConfigurationManager.AppSettings["indexFullpath"] + "userindex" + "\\" + "files";
            
            BooleanQuery andquery = new BooleanQuery();
            string numbstr = "";

            //多条件的
            if (!IsNull(wordstr))
            {
                //所有非数字
                string tokens = Regex.Replace(wordstr, "[0-9]", "", RegexOptions.IgnoreCase);
                // Letters and other non-digit text are searched in SearchNAME with type 1, so the
                // words are optional and boosted by Rank rather than all required.
                if (tokens.Trim() != "")
                {
                    tokens = bratadorSearcher.GetKeyWordsSplitBySpace(tokens, new PanGuTokenizer(), 1);
                    Query one = new QueryParser("SearchNAME", analyzer).Parse(tokens);
                    andquery.Add(one, BooleanClause.Occur.MUST);
                }
                //所有的数字
                string tokens1 = Regex.Replace(wordstr, "[^0-9]", "", RegexOptions.IgnoreCase).Replace(" ", "");
                // Each digit becomes its own ';'-separated term in NumField; "138" gives "1;3;8;".
                // numbstr is reused below to highlight the ID card and phone columns.
                if (tokens1.Trim() != "")
                {
                    for (int j = 0; j < tokens1.Length; j++)
                    {
                        numbstr = numbstr + tokens1[j] + ";";
                    }
                    Query one = new QueryParser("NumField", analyzer).Parse(numbstr);
                    andquery.Add(one, BooleanClause.Occur.MUST);
                }

                // Type 2 puts "+" on every word, so each word of the name must occur in NAME; the
                // ID card and phone filters below work the same way on their fields.
                if (name != "")
                {
                    name = bratadorSearcher.GetKeyWordsSplitBySpace(name, new PanGuTokenizer(), 2);
                    Query one = new QueryParser("NAME", analyzer).Parse(name);
                    andquery.Add(one, BooleanClause.Occur.MUST);

                }
                if (idcardnum != "") {
                    idcardnum=bratadorSearcher.GetKeyWordsSplitBySpace(idcardnum, new PanGuTokenizer(), 2);
                    Query one = new QueryParser("IDCARDNUM", analyzer).Parse(idcardnum);
                    andquery.Add(one, BooleanClause.Occur.MUST);

                }
                if (mobilephone != "")
                {
                    mobilephone = bratadorSearcher.GetKeyWordsSplitBySpace(mobilephone, new PanGuTokenizer(), 2);
                    Query one = new QueryParser("MOBILEPHONE", analyzer).Parse(mobilephone);
                    andquery.Add(one, BooleanClause.Occur.MUST);

                }
                
            }

            // Each call opens and closes its own searcher, so a rebuilt index is seen by the next
            // call.
            IndexSearcher theSearcher = new IndexSearcher(indexpath);
            Hits hits = theSearcher.Search(andquery);
            DataTable result = new DataTable();
            result.Columns.Add(new DataColumn("ID", typeof(string)));
            result.Columns.Add(new DataColumn("NAME", typeof(string)));
            result.Columns.Add(new DataColumn("IDCARDNUM", typeof(string)));
            result.Columns.Add(new DataColumn("MOBILEPHONE", typeof(string)));
            result.Columns.Add(new DataColumn("SEX", typeof(string)));
            result.Columns.Add(new DataColumn("EMAIL", typeof(string)));
            result.Columns.Add(new DataColumn("BIRTHDAY", typeof(string)));
            result.Columns.Add(new DataColumn("POSTNAME", typeof(string)));
            result.Columns.Add(new DataColumn("WORKUNIT", typeof(string)));
            result.Columns.Add(new DataColumn("imagefile", typeof(string)));

            count = hits.Length();
            // count is the smaller of the hit total and 2000; 2500 hits report 2000, and the loop
            // never reads past it.
            if (count > 2000)
            {
                count = 2000;
            }
            else
            {
                count = hits.Length();
            }

            // With start 1990, limit 20 and 2500 hits, indexes 1990 to 1999 are read, giving 10
            // rows.
            for (int i = start -1; i < start - 1 + limit && i < count; i++)
            {
                Document doc = hits.Doc(i);
                DataRow row = result.NewRow();
                row[0] = doc.Get("ID");
                // NAME is highlighted with the whole keyword, digits included, while the ID card
                // and phone columns use only the digit terms; with no digits, numbstr is empty and
                // those columns are only HTML-encoded.
                row[1] = bratadorSearcher.GetGaoLiang(keyword, doc.Get("NAME"));
                row[2] = bratadorSearcher.GetGaoLiang(numbstr, doc.Get("IDCARDNUM"));
                row[3] = bratadorSearcher.GetGaoLiang(numbstr, doc.Get("MOBILEPHONE"));
                row[4] = doc.Get("SEX");
                row[5] = doc.Get("EMAIL");
                row[6] = doc.Get("BIRTHDAY");
                row[7] = doc.Get("POSTNAME");
                row[8] = doc.Get("WORKUNIT");
                // The imagefile column is always left empty.
                row[9] = "";
                result.Rows.Add(row);
            }

            theSearcher.Close();
            return result;
        }

        /// <summary>
        /// Same paging and cap as the person search, over the unit index; unitname and corporate
        /// must be non-null, since they are trimmed whenever keyword has text.
        /// </summary>
        public DataTable GetUtmostUnitName(string keyword, int start, int limit, ref int count, string unitname, string corporate)
        {
            start = start + 1;
            string wordstr = keyword;
            string indexpath = ConfigurationManager.AppSettings["indexFullpath"] + "unitindex" + "\\" + "files";

            BooleanQuery andquery = new BooleanQuery();

            //多条件的
            if (!IsNull(wordstr))
            {
                if (wordstr.Trim() != "")
                {
                    wordstr = bratadorSearcher.GetKeyWordsSplitBySpace(wordstr, new PanGuTokenizer(), 1);
                    // The free keyword has its optional, boosted words searched in SearchField,
                    // and the unit name and corporate filters below are required clauses.
                    Query one = new QueryParser("SearchField", analyzer).Parse(wordstr);
                    andquery.Add(one, BooleanClause.Occur.MUST);
                }

                if (unitname.Trim() != "")
                {
                    unitname = bratadorSearcher.GetKeyWordsSplitBySpace(unitname, new PanGuTokenizer(), 2);
                    Query one = new QueryParser("NAME", analyzer).Parse(unitname);
                    andquery.Add(one, BooleanClause.Occur.MUST);
                }

                if (corporate.Trim() != "")
                {
                    corporate = bratadorSearcher.GetKeyWordsSplitBySpace(corporate, new PanGuTokenizer(), 2);
                    Query one = new QueryParser("CORPORATE", analyzer).Parse(corporate);
                    andquery.Add(one, BooleanClause.Occur.MUST);
                }
            }

            // The searcher is opened after the query is built and closed once the rows are copied.
            IndexSearcher theSearcher = new IndexSearcher(indexpath);
            Hits hits = theSearcher.Search(andquery);
            DataTable result = new DataTable();
            result.Columns.Add(new DataColumn("ID", typeof(string)));
            result.Columns.Add(new DataColumn("NAME", typeof(string)));
            result.Columns.Add(new DataColumn("CORPORATE", typeof(string)));
            result.Columns.Add(new DataColumn("ADDRESS", typeof(string)));

            count = hits.Length();
            if (count > 2000)
            {
                count = 2000;
            }
            else
            {
                count = hits.Length();
            }

            for (int i = start - 1; i < start - 1 + limit && i < count; i++)
            {
                Document doc = hits.Doc(i);
                DataRow row = result.NewRow();
                row[0] = doc.Get("ID");
                // Only the NAME column is highlighted; CORPORATE and ADDRESS are copied as stored.
                row[1] = bratadorSearcher.GetGaoLiang(keyword, doc.Get("NAME"));
                row[2] = doc.Get("CORPORATE");
                row[3] = doc.Get("ADDRESS");
                result.Rows.Add(row);
            }

            theSearcher.Close();
            return result;
        }

        /// <summary>
        /// Same paging and cap as the other searches, over the addresindex folder; the house
        /// address and buyer filters apply only when keyword has non-blank text.
        /// </summary>
        public DataTable GetUtmostAddressName(string keyword, int start, int limit, ref int count, string houseadd, string housebuyer)
        {
            start = start+1;
            string wordstr = keyword;
            string indexpath = ConfigurationManager.AppSettings["indexFullpath"] + "addresindex" + "\\" + "files";

            BooleanQuery andquery = new BooleanQuery();

            //多条件的
            if (!IsNull(wordstr))
            {
                if (wordstr.Trim() != "")
                {
                    wordstr = bratadorSearcher.GetKeyWordsSplitBySpace(wordstr, new PanGuTokenizer(), 1);
                    // Keyword words are optional and boosted in SearchField; HOUSEADD and
                    // HOUSEBUYER clauses below require every word.
                    Query one = new QueryParser("SearchField", analyzer).Parse(wordstr);
                    andquery.Add(one, BooleanClause.Occur.MUST);
                }

                if (houseadd != "")
                {
                    houseadd = bratadorSearcher.GetKeyWordsSplitBySpace(houseadd, new PanGuTokenizer(), 2);
                    Query one = new QueryParser("HOUSEADD", analyzer).Parse(houseadd);
                    andquery.Add(one, BooleanClause.Occur.MUST);
                }

                if (housebuyer != "")
                {
                    housebuyer = bratadorSearcher.GetKeyWordsSplitBySpace(housebuyer, new PanGuTokenizer(), 2);
                    Query one = new QueryParser("HOUSEBUYER", analyzer).Parse(housebuyer);
                    andquery.Add(one, BooleanClause.Occur.MUST);
                }
            }

            IndexSearcher theSearcher = new IndexSearcher(indexpath);
            Hits hits = theSearcher.Search(andquery);
            DataTable result = new DataTable();
            result.Columns.Add(new DataColumn("ID", typeof(string)));
            result.Columns.Add(new DataColumn("HOUSEADD", typeof(string)));
            result.Columns.Add(new DataColumn("HOUSEBUYER", typeof(string)));
            result.Columns.Add(new DataColumn("ASSETVALUE", typeof(string)));
            result.Columns.Add(new DataColumn("GETTIME", typeof(string)));
            result.Columns.Add(new DataColumn("PERSONID", typeof(string)));

            count = hits.Length();
            if (count > 2000)
            {
                count = 2000;
            }
            else
            {
                count = hits.Length();
            }

            for (int i = start -1; i < start - 1 + limit && i < count; i++)
            {
                Document doc = hits.Doc(i);
                DataRow row = result.NewRow();
                row[0] = doc.Get("ID");
                // Only the house address is highlighted with the keyword; the other columns are
                // copied as stored.
                row[1] = bratadorSearcher.GetGaoLiang(keyword, doc.Get("HOUSEADD"));
                row[2] = doc.Get("HOUSEBUYER");
                row[3] = doc.Get("ASSETVALUE");
                row[4] = doc.Get("GETTIME");
                row[5] = doc.Get("PERSONID");
                result.Rows.Add(row);
            }

            theSearcher.Close();
            return result;
        }


        /**
        判断输入的关键字是不是空
        */
        bool IsNull(string str)
        {
            // Whitespace-only text counts as empty, so a keyword of spaces adds no clauses.
            if (str == null || str.Trim() == "")
                return true;
            else
                return false;
        }
        /// <summary>
        /// Splits keyword into PanGu tokens on the "Content" field and returns them in order; text
        /// with no tokens returns one empty string.
        /// </summary>
        public string[] spitword(string keyword)
        {
            string result = "";
            TextReader tr = new StringReader(keyword); TokenStream ts = analyzer.TokenStream("Content", tr);
            Token t;
            while ((t = ts.Next()) != null)
            {
                string word = t.TermText(); 
                if (result != "")
                    result = result + "," + word;
                else
                    result = word;
            }
            // arrKey is replaced only when tokens were found, so an empty result leaves its
            // earlier value.
            if (result.Trim() != "")
            {
                arrKey = result.Split(',');
            }
            string[] arrstr = result.Split(',');//结果切分
            return arrstr;
        }
    }
}
