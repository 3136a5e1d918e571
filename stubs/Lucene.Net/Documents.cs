// Stand-in for Lucene.Net 2.x (not served by any registry): documents and fields, handing on to Lucene.Net 4.8.
extern alias lucene48;
using System.IO;
using L48 = lucene48::Lucene.Net;

namespace Lucene.Net.Documents
{
    public class Document
    {
        internal readonly L48.Documents.Document Inner;

        public Document() : this(new L48.Documents.Document())
        {
        }

        internal Document(L48.Documents.Document inner)
        {
            Inner = inner;
        }

        public void Add(Field field)
        {
            Inner.Add(field.Inner);
        }

        /// <summary>The stored value of the field, null when the document stores none.</summary>
        public string Get(string name)
        {
            return Inner.Get(name);
        }
    }

    public class Field
    {
        public enum Store { YES, NO }

        public enum Index { NO, TOKENIZED }

        internal readonly L48.Documents.Field Inner;

        /// <summary>Index.NO is stored only; TOKENIZED is analysed, and stored when Store.YES.</summary>
        public Field(string name, string value, Store store, Index index)
        {
            if (index == Index.NO)
                Inner = new L48.Documents.StoredField(name, value);
            else
                Inner = new L48.Documents.TextField(name, value, store == Store.YES ? L48.Documents.Field.Store.YES : L48.Documents.Field.Store.NO);
        }

        /// <summary>Text read from the reader when the document is indexed: analysed, not stored.</summary>
        public Field(string name, TextReader reader)
        {
            Inner = new L48.Documents.TextField(name, reader);
        }
    }
}
