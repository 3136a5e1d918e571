// Stand-in for Lucene.Net 2.x (not served by any registry): queries, searching and highlighting,
// handing on to Lucene.Net 4.8.
extern alias lucene48;
using L48 = lucene48::Lucene.Net;

namespace Lucene.Net.Search
{
    public class Query
    {
        internal L48.Search.Query Inner;
    }

    public class BooleanClause
    {
        public enum Occur { MUST, SHOULD, MUST_NOT }
    }

    public class BooleanQuery : Query
    {
        public BooleanQuery()
        {
            Inner = new L48.Search.BooleanQuery();
        }

        public void Add(Query query, BooleanClause.Occur occur)
        {
            L48.Search.Occur o = occur == BooleanClause.Occur.MUST ? L48.Search.Occur.MUST
                : occur == BooleanClause.Occur.MUST_NOT ? L48.Search.Occur.MUST_NOT : L48.Search.Occur.SHOULD;
            ((L48.Search.BooleanQuery)Inner).Add(query.Inner, o);
        }
    }

    /// <summary>All hits of a search, best first.</summary>
    public class Hits
    {
        private readonly L48.Search.IndexSearcher searcher;
        private readonly L48.Search.TopDocs top;

        internal Hits(L48.Search.IndexSearcher searcher, L48.Search.TopDocs top)
        {
            this.searcher = searcher;
            this.top = top;
        }

        public int Length()
        {
            return top.TotalHits;
        }

        public Lucene.Net.Documents.Document Doc(int n)
        {
            return new Lucene.Net.Documents.Document(searcher.Doc(top.ScoreDocs[n].Doc));
        }
    }

    public class IndexSearcher
    {
        private readonly L48.Index.DirectoryReader reader;
        private readonly L48.Search.IndexSearcher inner;

        public IndexSearcher(string path)
        {
            reader = L48.Index.DirectoryReader.Open(Lucene.Net.Store.FSDirectory.GetDirectory(path, false).Inner);
            inner = new L48.Search.IndexSearcher(reader);
        }

        public Hits Search(Query query)
        {
            // All hits are collected at once, up to one per document in the index. The floor of
            // one is there because Lucene.Net 4.8 rejects asking for zero hits on an empty index.
            // Lucene 2.x Hits instead fetched further results only as later ones were requested.
            return new Hits(inner, inner.Search(query.Inner, System.Math.Max(1, reader.MaxDoc)));
        }

        public void Close()
        {
            reader.Dispose();
        }
    }
}

namespace Lucene.Net.QueryParsers
{
    public class QueryParser
    {
        private readonly L48.QueryParsers.Classic.QueryParser inner;

        /// <summary>As in 2.x, a word that analyses into several tokens becomes a phrase.</summary>
        public QueryParser(string field, Lucene.Net.Analysis.Analyzer analyzer)
        {
            inner = new L48.QueryParsers.Classic.QueryParser(L48.Util.LuceneVersion.LUCENE_48, field, analyzer.Inner);
            inner.AutoGeneratePhraseQueries = true;
        }

        public Lucene.Net.Search.Query Parse(string query)
        {
            Lucene.Net.Search.Query q = new Lucene.Net.Search.Query();
            q.Inner = inner.Parse(query);
            return q;
        }
    }
}

namespace Lucene.Net.Highlight
{
    public class SimpleHTMLFormatter
    {
        internal readonly L48.Search.Highlight.SimpleHTMLFormatter Inner;

        public SimpleHTMLFormatter(string preTag, string postTag)
        {
            Inner = new L48.Search.Highlight.SimpleHTMLFormatter(preTag, postTag);
        }
    }

    public class QueryScorer
    {
        internal readonly L48.Search.Highlight.QueryScorer Inner;

        public QueryScorer(Lucene.Net.Search.Query query)
        {
            Inner = new L48.Search.Highlight.QueryScorer(query.Inner);
        }
    }

    public class Highlighter
    {
        private readonly L48.Search.Highlight.Highlighter inner;

        public Highlighter(SimpleHTMLFormatter formatter, QueryScorer scorer)
        {
            inner = new L48.Search.Highlight.Highlighter(formatter.Inner, scorer.Inner);
        }

        public string GetBestFragments(Lucene.Net.Analysis.TokenStream tokenStream, string text, int maxNumFragments, string separator)
        {
            return inner.GetBestFragments(tokenStream.Inner, text, maxNumFragments, separator);
        }
    }
}
