/*
 * Builds a Lucene index from scratch at the path given by the indexpath app setting. The
 * constructor opens the directory and the writer in create mode. The Index methods turn a
 * configured database table, a configured directory list or a plain directory path into documents
 * through DocumentGatherer and add them. Finish must be called last to optimize and close the
 * writer.
 */
using System;
using System.Collections.Generic;
using Lucene.Net;
using System.Web;
using System.IO;
using Lucene.Net.Analysis;
using Lucene.Net.Store;
using Lucene.Net.Index;
using Lucene.Net.Documents;
using System.Web.Configuration;

namespace Supervision.Search.FullTextSearch
{
    public class IndexCreator
    {
        /// <summary>
        /// Read once, when the type is first used; a missing indexpath key makes the static
        /// initializer throw.
        /// </summary>
        public static string IndexStoredPath = WebConfigurationManager.AppSettings["indexpath"].ToString();
        private IndexWriter theWriter;
        private Analyzer theAnalyzer;
        private Lucene.Net.Store.Directory theDirectory;

        private DocumentGatherer documentGatherer;

        public IndexCreator()
        {

            theAnalyzer = new Lucene.Net.Analysis.Standard.StandardAnalyzer();
            // The true flags here and on the writer mean an index already at the path is replaced
            // rather than appended to.
            theDirectory = FSDirectory.GetDirectory(IndexStoredPath, true);
            theWriter = new IndexWriter(theDirectory, theAnalyzer, true);

            documentGatherer = new DocumentGatherer();
        }

        #region Add
        private void Add(Document doc)
        {
            theWriter.AddDocument(doc);
        }
        private void Add(List<Document> docs)
        {
            foreach (Document doc in docs)
            {
                theWriter.AddDocument(doc);
            }
        }
        #endregion

        #region Index
        /// <summary>
        /// 索引数据库中的一个表
        /// </summary>
        /// <param name="drTableInfo"></param>
        public void IndexDataBase(DSConfig.DataBaseRow drTableInfo)
        {
            Add(documentGatherer.FormatDataReader(drTableInfo));
        }
        /// <summary>
        /// 索引配置文件中一个文件目录
        /// </summary>
        /// <param name="dtPathInfo"></param>
        public void IndexPath(DSConfig.DirectoryDataTable dtPathInfo)
        {
            Add(documentGatherer.FormatPathDT(dtPathInfo));
        }
        public void IndexPath(string pathstr)
        {
            Add(documentGatherer.FormatDirectoryOfText(pathstr));
        }
        #endregion

        public void Finish()
        {
            // After Close the writer takes no more documents, so another run needs a new
            // IndexCreator.
            theWriter.Optimize();
            theWriter.Close();
        }
    }
}
