/*
 * Turns plain text files and database table rows into Lucene Documents for a full-text index. A
 * text file becomes one document with a stored DocPath and a stored, tokenized Content. A table
 * row becomes one document with its TableName, a PKey taken from the configured key column, and
 * Content joined from the row's string columns. FormatPathDT walks the directory settings and
 * sends each matching file through FormatText. FormatDataReader pulls rows through GetDataReader
 * and closes that reader itself. The DataSource field tells a hit's origin: "Document" for files,
 * "DataBase" for rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Lucene.Net.Analysis.Standard;

using Lucene.Net.Index;
using Lucene.Net.Documents;
using System.IO;
using static Supervision.Search.FullTextSearch.DSConfig;

namespace Supervision.Search.FullTextSearch
{
    class DocumentGatherer
    {
        internal DocumentGatherer()
        {
        }

        #region 格式化为Document

        /// <summary>
        /// Returns null when the file does not exist. The path and the content are stored, so
        /// search hits can show them.
        /// </summary>
        public Document FormatText(string path)
        {
            // Existence is checked first, so a missing path gives null instead of a
            // FileNotFoundException from StreamReader.
            if (File.Exists(path))
            {
                // With no encoding argument, StreamReader decodes as UTF-8 unless the file starts
                // with a byte order mark. FormatDirectoryOfText uses the system code page instead,
                // so one file can decode differently through the two methods.
                TextReader contents = new StreamReader(path);
                // The whole file is read into one string, which becomes the Content field.
                string fileContent = contents.ReadToEnd();
                contents.Close();
                Document document = new Document();
                // Field.Index.NO keeps DataSource and DocPath out of the index: they come back
                // with a hit but cannot be searched on.
                document.Add(new Field("DataSource", "Document", Field.Store.YES, Field.Index.NO));
                document.Add(new Field("DocPath", path, Field.Store.YES, Field.Index.NO));
                
                // TOKENIZED passes Content through the analyzer so single words match, and
                // Store.YES keeps the full text in the index as well.
                document.Add(new Field("Content", fileContent, Field.Store.YES, Field.Index.TOKENIZED));
                return document;
            }
            else
            {
                return null;
            }
        }
        public Document FormatWord(string path)
        {

            return null;
        }

        /// <summary>
        /// 文本文件
        /// </summary>
        /// <param name="directory"></param>
        /// <returns></returns>
        public List<Document> FormatDirectoryOfText(string directory)
        {
            // A missing directory gives an empty list, not null.
            List<Document> lstDocument = new List<Document>();
            if (Directory.Exists(directory))
            {
                // GetFiles with no pattern lists every file in the top folder only. Subfolders are
                // not visited and no extension is filtered out.
                string[] files = Directory.GetFiles(directory);
                foreach (string path in files)
                {
                    // Each file is checked again, so one removed after the listing is skipped
                    // instead of reaching StreamReader.
                    if (File.Exists(path))
                    {
                        // Reads with the system default code page; the text is stored so search
                        // hits can show it.
                        TextReader contents = new StreamReader(path, System.Text.Encoding.Default);
                        Document document = new Document();
                        document.Add(new Field("DataSource", "Document", Field.Store.YES, Field.Index.NO));
                        document.Add(new Field("DocPath", path, Field.Store.YES, Field.Index.NO));                        
                        document.Add(new Field("Content", contents.ReadToEnd(), Field.Store.YES, Field.Index.TOKENIZED));
                        contents.Close();
                        lstDocument.Add(document);
                    }
                }
            }
            return lstDocument;
        }
        /// <summary>
        /// word文件
        /// </summary>
        /// <returns></returns>
        public List<Document> FormatDirectoryOfWord()
        {

            return null;
        }
        public List<Document> FormatDataSet()
        {
            return null;
        }

        public List<Document> FormatDataReader(DataBaseRow drTableInfo)
        {
            // The reader is opened before the try, so a failing query throws straight to the
            // caller and nothing is left open to close.
            IDataReader resultReader = GetDataReader(drTableInfo);

            List<Document> lstDocument = new List<Document>();

            try
            {

                // The table name is read once and shared by every row's document.
                string tableName = drTableInfo.TableName;
                while (resultReader.Read())
                {
                    Document document = new Document();
                    document.Add(new Field("DataSource", "DataBase", Field.Store.YES, Field.Index.NO));
                    // TableName is stored for display only. The NotTableName field below is
                    // indexed but not stored, so for tab_person the indexed text is TABPERSON.
                    document.Add(new Field("TableName", tableName, Field.Store.YES, Field.Index.NO));
                    // 表名过滤按 BratadorSearcher 的写法：大写、去掉下划线
                    document.Add(new Field("NotTableName", tableName.ToUpper().Replace("_", ""), Field.Store.NO, Field.Index.TOKENIZED));

                    // KeyField must name a column of the result, or GetOrdinal throws to the
                    // caller.
                    int keyFieldOrder = resultReader.GetOrdinal(drTableInfo.KeyField);
                    // ToString turns any key type into text, e.g. an integer 42 becomes "42". PKey
                    // is stored but not indexed, so it identifies the row in a hit without being
                    // searchable.
                    string key = resultReader.GetValue(keyFieldOrder).ToString();
                    document.Add(new Field("PKey", key, Field.Store.YES, Field.Index.NO));
                    //Content
                    string[] NotContentFields = drTableInfo.NotContentFields.Split(',');
                    // NotContentFields is split on commas without trimming, and names are compared
                    // case-sensitively. Entries must therefore equal column names exactly, with no
                    // spaces, e.g. "MEMO,REMARK".
                    StringBuilder strBuilder = new StringBuilder();
                    // Content joins every column that is not excluded, not null and of type
                    // string, each followed by two spaces; numeric and date columns are left out.
                    // Example: NAME="abc" (string), AGE=30 (int), MEMO="x" with MEMO excluded
                    // gives "abc  ".
                    for (int i = 0; i < resultReader.FieldCount; i++)
                    {
                        // filterCount counts the exclusion names equal to this column's name; any
                        // count above zero leaves the column out.
                        int filterCount = 0;
                        foreach (string filterName in NotContentFields)
                        {
                            if (resultReader.GetName(i) == filterName)
                            {
                                filterCount += 1;
                                continue;
                            }
                        }

                        if (filterCount == 0)
                        {
                            if (!resultReader.IsDBNull(i))
                            {
                                if (resultReader.GetFieldType(i) == typeof(string))
                                {
                                    strBuilder.Append(resultReader.GetString(i) + "  ");
                                }
                            }
                        }
                    }
                    // Content is stored as well as tokenized, so a hit can show the joined text.
                    document.Add(new Field("Content", strBuilder.ToString(), Field.Store.YES, Field.Index.TOKENIZED));
                    lstDocument.Add(document);
                }
            }
            finally
            {
                // The reader is closed on every path; an error reaches the caller.
                resultReader.Close();
            }
            return lstDocument;
        }

        public List<Document> FormatPathDT(DirectoryDataTable dtPathInfo)
        {
            List<Document> lstDocument = new List<Document>();
            foreach (DirectoryRow dr in dtPathInfo.Rows)
            {
                string path = dr.Path;
                // FileFormat lists extensions without dots, e.g. "txt,log" gives the patterns
                // *.txt and *.log, searched one after the other.
                string[] fileTypes = dr.FileFormat.Split(',');
                SearchOption searchOption;
                // Only the exact string "true" turns on the subfolder search; "True" or "1" search
                // the top folder only.
                if (dr.IsContain == "true")
                {
                    searchOption = SearchOption.AllDirectories;
                }
                else
                {
                    searchOption = SearchOption.TopDirectoryOnly;
                }
                foreach (string fileType in fileTypes)
                {
                    foreach (string file in Directory.GetFiles(path, "*." + fileType, searchOption))
                    {
                        // Every match goes through FormatText, so it is read with StreamReader's
                        // default decoding and tagged DataSource "Document".
                        lstDocument.Add(FormatText(file));
                    }
                }

            }
            return lstDocument;
        }

        #endregion
        /// <summary>
        /// Returns an open reader over every row and column of the named table. The caller owns the
        /// reader and must close it, as FormatDataReader does in its finally.
        /// </summary>
        public static IDataReader GetDataReader(DataBaseRow dr)
        {
            string strSQL = "";
            strSQL += "select * from " + dr.TableName;
            IDataReader dataReader = Supervision.DataAccess.DBFactory.Local.ExecuteReader(strSQL);
            return dataReader;
        }
    }
}
