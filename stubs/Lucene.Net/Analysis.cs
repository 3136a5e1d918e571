// Stand-in for Lucene.Net 2.x (not served by any registry): the analysis members the project calls,
// handing on to Lucene.Net 4.8.
extern alias lucene48;
using System.IO;
using L48 = lucene48::Lucene.Net;

namespace Lucene.Net.Analysis
{
    /// <summary>2.x Analyzer: the 4.8 analyzer that does the work is set by each subclass.</summary>
    public class Analyzer
    {
        internal L48.Analysis.Analyzer Inner;

        public virtual TokenStream TokenStream(string fieldName, TextReader reader)
        {
            return new TokenStream(Inner.GetTokenStream(fieldName, reader));
        }
    }

    /// <summary>2.x TokenStream read token by token with Next, null at the end.</summary>
    public sealed class TokenStream
    {
        internal readonly L48.Analysis.TokenStream Inner;
        private readonly L48.Analysis.TokenAttributes.ICharTermAttribute term;
        private bool started;

        internal TokenStream(L48.Analysis.TokenStream inner)
        {
            Inner = inner;
            term = inner.AddAttribute<L48.Analysis.TokenAttributes.ICharTermAttribute>();
        }

        public Token Next()
        {
            if (!started)
            {
                Inner.Reset();
                started = true;
            }
            if (Inner.IncrementToken())
                return new Token(term.ToString());
            Inner.End();
            Inner.Dispose();
            return null;
        }
    }

    public class Token
    {
        private readonly string text;

        internal Token(string text)
        {
            this.text = text;
        }

        public string TermText()
        {
            return text;
        }
    }
}

namespace Lucene.Net.Analysis.Standard
{
    /// <summary>Splits as the 2.x StandardAnalyzer did: 4.8 keeps that grammar as ClassicAnalyzer.</summary>
    public class StandardAnalyzer : Analyzer
    {
        public StandardAnalyzer()
        {
            Inner = new lucene48::Lucene.Net.Analysis.Standard.ClassicAnalyzer(L48.Util.LuceneVersion.LUCENE_48);
        }
    }
}
