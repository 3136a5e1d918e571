/*
 * Runs the relation search for lists of names and checks the WebInfo lookup helpers against the
 * seeded database. A RelationProcess is built from the names and Start runs it. GetResultDS then
 * returns one table for each resolved person, named by that person's ID, with a row for each
 * relationship keyed by RelationPKey.
 */
using System.Data;
using System.Linq;
using Supervision.Search.RelationSearch;
using Xunit;

namespace Supervision.Tests
{
    [Collection("db")]
    public class RelationTests
    {
        /// <summary>
        /// Sorting the keys keeps the assertions independent of the order rows were added in.
        /// </summary>
        private static string[] Keys(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(r => (string)r["RelationPKey"]).OrderBy(k => k).ToArray();
        }

        [Fact]
        public void EachNamedPersonGetsEveryReachableRelationshipOnce()
        {
            // These names are separated by a full-width comma, while the unknown-name test uses
            // ASCII commas.
            RelationProcess process = new RelationProcess("张三，钱七");
            process.Start();
            DataSet result = process.GetResultDS();
            // Table names appear in the same order as the names passed in.
            Assert.Equal(new[] { "PE001", "PE005" }, result.Tables.Cast<DataTable>().Select(t => t.TableName).ToArray());
            Assert.Equal(new[] { "R01", "R02", "R03", "R04" }, Keys(result.Tables["PE001"]));
            Assert.Equal(new[] { "R01", "R02", "R03", "R04" }, Keys(result.Tables["PE005"]));
            // R04 links PE007 through PE006, its ParentID, so relationships beyond direct ones are
            // also included.
            DataRow far = result.Tables["PE001"].Select("RelationPKey = 'R04'")[0];
            Assert.Equal("PE007", far["ID"]);
            Assert.Equal("PE006", far["ParentID"]);
            Assert.Equal("AF2", far["AffairID"]);
        }

        [Fact]
        public void UnknownNameGivesNoRelation()
        {
            RelationProcess process = new RelationProcess("张三,无此人,钱七");
            process.Start();
            // One unknown name among two known ones leaves the whole result without tables, not
            // only the unknown name's table.
            Assert.Empty(process.GetResultDS().Tables);
        }

        [Fact]
        public void WebInfoLooksUpNamesKindsTablesAndCodes()
        {
            Assert.Equal("张三", WebInfo.GetNameByID("PE001"));
            // For an ID that is not a person, or a code with no match, these helpers return an
            // empty string rather than null.
            Assert.Equal("", WebInfo.GetNameByID("UN001"));
            Assert.Equal("家属", WebInfo.GetRelationKind("AF1"));
            Assert.Equal("TAB_P_FAMILYMEMBER", WebInfo.GetSourceTable("AF1"));
            Assert.Equal("TAB_P_BRIBERY", WebInfo.GetSourceTable("AF2"));
            Assert.Equal("", WebInfo.GetSourceTable("AF9"));
            Assert.Equal("http://127.0.0.1:8080/", WebInfo.GetServerIP("331002"));
            Assert.Equal("", WebInfo.GetServerIP("3310"));
            Assert.Equal("331002", WebInfo.LocalAreaCode);
            Assert.Equal("331000", WebInfo.SuperiorCode);
        }
    }
}
