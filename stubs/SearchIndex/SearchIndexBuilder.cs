// Stand-in for the system's other indexing program: builds the person, unit and house-address
// indexes that SearcherTest searches (indexFullpath + "userindex\files", "unitindex\files",
// "addresindex\files") from TAB_PERSON, TAB_UNIT and TAB_PERSON_ASSETS_HOUSE with the PanGu analyzer.
using System.Configuration;
using System.Data;
using System.Text;
using Lucene.Net.Analysis.PanGu;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Store;
using Supervision.DataAccess;

namespace Supervision.Search.Indexer
{
    public static class SearchIndexBuilder
    {
        public static void BuildAll()
        {
            string root = ConfigurationManager.AppSettings["indexFullpath"];
            Build(root + "userindex\\files", "select ID,NAME,IDCARDNUM,MOBILEPHONE,SEX,EMAIL,BIRTHDAY,POSTNAME,WORKUNIT from TAB_PERSON",
                "SearchNAME", new string[] { "NAME" }, new string[] { "IDCARDNUM", "MOBILEPHONE" });
            Build(root + "unitindex\\files", "select ID,NAME,CORPORATE,ADDRESS from TAB_UNIT",
                "SearchField", new string[] { "NAME", "CORPORATE", "ADDRESS" }, new string[0]);
            Build(root + "addresindex\\files", "select ID,HOUSEADD,HOUSEBUYER,ASSETVALUE,GETTIME,PERSONID from TAB_PERSON_ASSETS_HOUSE",
                "SearchField", new string[] { "HOUSEADD", "HOUSEBUYER" }, new string[0]);
        }

        /// <summary>
        /// One document a row: every column stored and analysed under its own name, the search
        /// columns together in searchField, and each digit of the number columns a term of its own
        /// in NumField, written as the search writes its digits ("1;3;8;").
        /// </summary>
        private static void Build(string path, string sql, string searchField, string[] searchColumns, string[] numberColumns)
        {
            IndexWriter writer = new IndexWriter(FSDirectory.GetDirectory(path, true), new PanGuAnalyzer(), true);
            IDataReader reader = DBFactory.Local.ExecuteReader(sql);
            while (reader.Read())
            {
                Document doc = new Document();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    doc.Add(new Field(reader.GetName(i), reader[i].ToString(), Field.Store.YES, Field.Index.TOKENIZED));
                }
                StringBuilder search = new StringBuilder();
                foreach (string column in searchColumns)
                {
                    search.Append(reader[column]).Append(' ');
                }
                doc.Add(new Field(searchField, search.ToString(), Field.Store.NO, Field.Index.TOKENIZED));
                foreach (string column in numberColumns)
                {
                    StringBuilder digits = new StringBuilder();
                    foreach (char c in reader[column].ToString())
                    {
                        if (char.IsDigit(c))
                            digits.Append(c).Append(';');
                    }
                    doc.Add(new Field("NumField", digits.ToString(), Field.Store.NO, Field.Index.TOKENIZED));
                }
                writer.AddDocument(doc);
            }
            reader.Close();
            writer.Optimize();
            writer.Close();
        }
    }
}
