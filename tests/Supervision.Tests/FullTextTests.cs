/*
 * Tests full-text indexing and search the way a caller would. The FullTextIndex fixture builds the
 * index once for the test class, after the DbFixture has loaded data.sql. It saves a configuration
 * with the default tables plus one folder, reads it back, and indexes every saved table, the saved
 * folder and a second folder given by path. Each test then queries through ResultGenerator and
 * checks the Result table. It covers captions, keys, highlighting, several required keywords,
 * paging with the total count, filtering out tables, and an empty keyword.
 */
using System.Data;
using System.IO;
using Supervision.Search.FullTextSearch;
using Xunit;

namespace Supervision.Tests
{
    /// <summary>Builds the full-text index once, as a caller does: configuration, tables, folders.</summary>
    public class FullTextIndex
    {
        /// <summary>
        /// Kept so a test can check what was saved and read back, not just what was built.
        /// </summary>
        public DSConfig.DataBaseDataTable SavedTables;
        public DSConfig.DirectoryDataTable SavedFolders;

        public FullTextIndex(DbFixture db)
        {
            ConfigOperator config = new ConfigOperator();
            config.BuildData();
            // IsContain is "true" here; the test below expects report.txt from under this folder
            // to be found.
            config.Directory.Rows.Add(DbFixture.Base("docs/configured"), "txt", "true");
            config.Save();

            // A separate operator rereads the saved file, so the index reflects the saved
            // configuration.
            ConfigOperator saved = new ConfigOperator();
            saved.Read();
            SavedTables = saved.DataBase;
            SavedFolders = saved.Directory;
            IndexCreator creator = new IndexCreator();
            foreach (DSConfig.DataBaseRow row in saved.DataBase.Rows)
            {
                creator.IndexDataBase(row);
            }
            creator.IndexPath(saved.Directory);
            // This folder is not in the configuration; it is indexed by plain path.
            creator.IndexPath(DbFixture.Base("docs/plain"));
            creator.Finish();
        }
    }

    [Collection("db")]
    public class FullTextTests : IClassFixture<FullTextIndex>
    {
        private readonly FullTextIndex index;

        public FullTextTests(FullTextIndex index)
        {
            this.index = index;
        }

        /// <summary>
        /// The filter is a comma-separated list of table names to leave out; by default the helper
        /// returns up to the first 50 hits.
        /// </summary>
        private static DataTable Find(string keyword, string filter, out int max, int start = 0, int count = 50)
        {
            return new ResultGenerator().GetResult(keyword, start, count, filter, out max).Tables["Result"];
        }

        [Fact]
        public void IndexesConfiguredTablesAndFolders()
        {
            // BuildData writes 23 tables with TAB_PERSON first, and only the one added folder
            // exists.
            Assert.Equal(23, index.SavedTables.Rows.Count);
            Assert.Equal("TAB_PERSON", index.SavedTables.Rows[0]["TableName"]);
            Assert.Single(index.SavedFolders.Rows);

            int max;
            DataTable fromSubfolder = Find("专项检查", "", out max);
            Assert.Equal("Document", fromSubfolder.Rows[0]["DataSource"]);
            Assert.EndsWith("report.txt", (string)fromSubfolder.Rows[0]["DocPath"]);
            // Highlighting wraps single characters, so the test looks for one wrapped character
            // rather than the whole phrase.
            Assert.Contains("<font style =\"color:red\">专</font>", (string)fromSubfolder.Rows[0]["Content"]);
            DataTable fromPlainFolder = Find("廉政教育", "", out max);
            Assert.EndsWith("note.txt", (string)fromPlainFolder.Rows[0]["DocPath"]);
            Assert.Contains("<font style =\"color:red\">廉</font>", (string)fromPlainFolder.Rows[0]["Content"]);
            Assert.Equal("PE004", Find("赵六", "", out max).Rows[0]["PKey"]);
        }

        [Fact]
        public void FindsRowsWithCaptionHighlightAndKey()
        {
            int max;
            DataTable rows = Find("宁波", "", out max);
            // Exactly two rows contain this place name: unit UN002 and one person, each captioned
            // by the title of its table.
            Assert.Equal(2, max);
            DataRow unit = rows.Select("TableName = 'TAB_UNIT'")[0];
            Assert.Equal("单位信息", unit["Title"]);
            Assert.Equal("UN002", unit["PKey"]);
            Assert.Contains("<font style =\"color:red\">宁</font>", (string)unit["Content"]);
            Assert.Equal("人物基本信息", rows.Select("TableName = 'TAB_PERSON'")[0]["Title"]);
        }

        [Fact]
        public void KeywordsSplitOnSemicolonAreAllRequired()
        {
            int max;
            // The semicolon splits the input into keywords that must all match, so only person
            // PE001 and job row J1, which contain both, are returned.
            DataTable rows = Find("杭州;局长", "", out max);
            Assert.Equal(2, max);
            Assert.Equal(new[] { "PE001", "J1" }, new[] { rows.Select("TableName = 'TAB_PERSON'")[0]["PKey"], rows.Select("TableName = 'TAB_PERSON_JOB'")[0]["PKey"] });
        }

        [Fact]
        public void PagesWhileMaxGivesTheTotal()
        {
            int max;
            DataTable all = Find("杭州", "", out max);
            int total = max;
            // Start 1 with count 2 returns rows 1 and 2 of the full list, so the first row of the
            // page is row 1 of the full list, and max is still the full total.
            DataTable page = Find("杭州", "", out max, 1, 2);
            Assert.True(total > 3);
            Assert.Equal(total, max);
            Assert.Equal(2, page.Rows.Count);
            Assert.Equal(all.Rows[1]["PKey"], page.Rows[0]["PKey"]);
        }

        [Fact]
        public void FilteredTablesDropOut()
        {
            int max;
            Assert.NotEmpty(Find("杭州", "", out max).Select("TableName = 'TAB_UNIT'"));
            // The lower-case tab_unit still removes TAB_UNIT rows, so table names are expected to
            // match regardless of case.
            DataTable rows = Find("杭州", "tab_unit,TAB_S_GOVSTOCK", out max);
            Assert.Empty(rows.Select("TableName = 'TAB_UNIT' or TableName = 'TAB_S_GOVSTOCK'"));
            Assert.NotEmpty(rows.Select("TableName = 'TAB_PERSON'"));

            // GetResultTest takes its filter as the last argument; here "u" is expected to drop
            // unit rows while person rows remain.
            DataTable test = new ResultGenerator().GetResultTest("杭州", 0, 50, out max, "u").Tables["Result"];
            Assert.Empty(test.Select("TableName = 'TAB_UNIT'"));
            Assert.NotEmpty(test.Select("TableName = 'TAB_PERSON'"));
        }

        [Fact]
        public void EmptyKeywordGivesNothing()
        {
            int max;
            // An empty keyword gives an empty table and a total of zero rather than an error.
            Assert.Equal(0, Find("", "", out max).Rows.Count);
            Assert.Equal(0, max);
        }
    }
}
