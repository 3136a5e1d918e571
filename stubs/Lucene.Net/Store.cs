// Stand-in for Lucene.Net 2.x (not served by any registry): index folders and writing, handing on to Lucene.Net 4.8.
extern alias lucene48;
using L48 = lucene48::Lucene.Net;

namespace Lucene.Net.Store
{
    public class Directory
    {
        internal L48.Store.Directory Inner;
    }

    public class FSDirectory : Directory
    {
        /// <summary>The folder is made when missing; an IndexWriter with create true empties it.</summary>
        public static FSDirectory GetDirectory(string path, bool create)
        {
            FSDirectory dir = new FSDirectory();
            dir.Inner = new L48.Store.SimpleFSDirectory(new System.IO.DirectoryInfo(path));
            return dir;
        }
    }
}

namespace Lucene.Net.Index
{
    public class IndexWriter
    {
        private readonly L48.Index.IndexWriter inner;

        public IndexWriter(Lucene.Net.Store.Directory directory, Lucene.Net.Analysis.Analyzer analyzer, bool create)
        {
            L48.Index.IndexWriterConfig config = new L48.Index.IndexWriterConfig(L48.Util.LuceneVersion.LUCENE_48, analyzer.Inner);
            config.OpenMode = create ? L48.Index.OpenMode.CREATE : L48.Index.OpenMode.CREATE_OR_APPEND;
            inner = new L48.Index.IndexWriter(directory.Inner, config);
        }

        public void AddDocument(Lucene.Net.Documents.Document doc)
        {
            inner.AddDocument(doc.Inner);
        }

        public void Optimize()
        {
            inner.ForceMerge(1);
        }

        /// <summary>Commits and releases the write lock.</summary>
        public void Close()
        {
            inner.Dispose();
        }
    }
}
