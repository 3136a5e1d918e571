// Stand-in for PanGu (not served by any registry): Chinese word segmentation handed on to
// Lucene.Net.Analysis.SmartCn 4.8.
extern alias lucene48;
using System.Collections.Generic;
using System.IO;
using L48 = lucene48::Lucene.Net;

namespace PanGu
{
    public class WordInfo
    {
        public string Word;

        /// <summary>Weight of the word: one-character words rank 1, longer words 2.</summary>
        public int Rank;
    }
}

namespace Lucene.Net.Analysis.PanGu
{
    public class PanGuAnalyzer : Analyzer
    {
        public PanGuAnalyzer()
        {
            Inner = new L48.Analysis.Cn.Smart.SmartChineseAnalyzer(L48.Util.LuceneVersion.LUCENE_48);
        }
    }

    public class PanGuTokenizer
    {
        /// <summary>The words of the text, as the PanGu analyzer splits it.</summary>
        public ICollection<global::PanGu.WordInfo> SegmentToWordInfos(string text)
        {
            List<global::PanGu.WordInfo> words = new List<global::PanGu.WordInfo>();
            TokenStream ts = new PanGuAnalyzer().TokenStream("", new StringReader(text));
            Token t;
            while ((t = ts.Next()) != null)
            {
                global::PanGu.WordInfo word = new global::PanGu.WordInfo();
                word.Word = t.TermText();
                word.Rank = word.Word.Length > 1 ? 2 : 1;
                words.Add(word);
            }
            return words;
        }
    }
}
