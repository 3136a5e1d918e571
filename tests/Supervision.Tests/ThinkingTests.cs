/*
 * Runs the thinking analysis for PE001 and several of its plugins. It then polls tables filtered
 * by THINKINGID until the expected rows appear, since the tests wait instead of checking right
 * after Run. Each test uses its own thinking ID so that counts in the shared tables stay apart.
 * Start builds start info at level 0 and index 0. RunPlugin sets StartInfo and a PersonAnalyser on
 * the plugin before calling Run.
 */
using System.Data;
using System.Threading;
using Supervision.DataAccess;
using Supervision.Search.Thinking.Analyse;
using Supervision.Search.Thinking.Analyse.AnalysePlugin;
using Xunit;

namespace Supervision.Tests
{
    [Collection("db")]
    public class ThinkingTests
    {
        private static TAStartInfo Start(string thinkingId)
        {
            TAStartInfo info = new TAStartInfo();
            info.ThinkingID = thinkingId;
            info.PersonID = "PE001";
            info.PersonName = "张三";
            info.Level = 0;
            info.Index = 0;
            return info;
        }

        private static string Count(string table, string thinkingId)
        {
            // Returns the count as text, so the waits compare it with strings such as "3".
            return DbFixture.Scalar("select count(*) from " + table + " where THINKINGID='" + thinkingId + "'");
        }

        private static void RunPlugin(AnalysePluginBase plugin, TAStartInfo info)
        {
            plugin.StartInfo = info;
            plugin.Analyser = new PersonAnalyser();
            plugin.Run();
        }

        [Fact]
        public void SavesThePersonAndRelativesOneLevelDeeper()
        {
            new TASingle().Run(Start("TK1"));
            // Waits for three person rows (the start person and two relatives) and two family-link
            // rows.
            DbFixture.WaitFor(() => Count("t_thinking_person", "TK1") == "3" && Count("t_thinking_personfamily", "TK1") == "2");
            DataSet ds = new DataSet();
            DBFactory.Local.LoadDataSet("select PERSONID, NLEVEL, NINDEX from t_thinking_person where THINKINGID='TK1' order by PERSONID", ds, "p");
            DataTable p = ds.Tables["p"];
            // The start person keeps level 0, the level set in Start.
            Assert.Equal(new object[] { "PE001", 0 }, new[] { p.Rows[0]["PERSONID"], p.Rows[0]["NLEVEL"] });
            // Relatives are stored one level deeper, at 1, and each gets its own NINDEX.
            Assert.Equal(new object[] { "PE002", 1, "PE003", 1 }, new[] { p.Rows[1]["PERSONID"], p.Rows[1]["NLEVEL"], p.Rows[2]["PERSONID"], p.Rows[2]["NLEVEL"] });
            Assert.NotEqual(p.Rows[1]["NINDEX"], p.Rows[2]["NINDEX"]);
            Assert.Equal("妻子", DbFixture.Scalar("select RELATIONTYPE from t_thinking_personfamily where THINKINGID='TK1' and FAMILYMEMBERID='PE002'"));

            // A second run with the same thinking ID must not add person rows. WaitFor cannot
            // prove that nothing arrives, so a fixed sleep comes before the check.
            new TASingle().Run(Start("TK1"));
            Thread.Sleep(2000);
            Assert.Equal("3", Count("t_thinking_person", "TK1"));
        }

        [Fact]
        public void AssetPluginSavesEveryAsset()
        {
            RunPlugin(new AssetInfo(), Start("TK2"));
            // Five rows are expected, one for each asset kind seeded for the person.
            DbFixture.WaitFor(() => Count("t_thinking_personassets", "TK2") == "5");
            // A bank asset's name is the bank name and the account number joined by a space.
            Assert.Equal("工商银行 6222000011112222", DbFixture.Scalar("select ASSETNAME from t_thinking_personassets where THINKINGID='TK2' and ASSETTYPE='银行'"));
            Assert.Equal("200000", DbFixture.Scalar("select ASSETVALUE from t_thinking_personassets where THINKINGID='TK2' and ASSETTYPE='工资'"));
        }

        [Fact]
        public void PetitionPluginSavesEveryPetition()
        {
            RunPlugin(new XFInfo(), Start("TK3"));
            // The wait is for both seeded petitions.
            DbFixture.WaitFor(() => Count("t_thinking_personxf", "TK3") == "2");
            Assert.Equal("01", DbFixture.Scalar("select ISSUETYPECODE from t_thinking_personxf where THINKINGID='TK3' and XFNO='XF1'"));
        }

        [Fact]
        public void CluePluginSavesCluesOfBothSources()
        {
            RunPlugin(new ClueInfo(), Start("TK4"));
            // Two clue rows are expected, and SOURCE records which table each came from.
            DbFixture.WaitFor(() => Count("t_thinking_personclue", "TK4") == "2");
            Assert.Equal("tab_s_clue", DbFixture.Scalar("select SOURCE from t_thinking_personclue where THINKINGID='TK4' and CLUECODE='SC1'"));
            Assert.Equal("廉政监察类", DbFixture.Scalar("select CLUEOBJECTTYPE from t_thinking_personclue where THINKINGID='TK4' and CLUECODE='SC1'"));
            // The appellee name is stored next to APPELLEEID on the clue row.
            Assert.Equal("张三", DbFixture.Scalar("select APPELLEE from t_thinking_personclue where THINKINGID='TK4' and CLUECODE='SC1' and APPELLEEID='PE001'"));
            Assert.Equal("tab_otheroffice_message", DbFixture.Scalar("select SOURCE from t_thinking_personclue where THINKINGID='TK4' and CLUECODE='MSG1'"));
        }

        [Fact]
        public void CaseCluePluginSavesObjectsAndTheOtherPersonDeeper()
        {
            RunPlugin(new CaseClueInfo(), Start("TK5"));
            // The plugin saves two clue-object rows and also adds the other involved person as a
            // thinking person.
            DbFixture.WaitFor(() => Count("t_thinking_personclue", "TK5") == "2" && Count("t_thinking_person", "TK5") == "1");
            Assert.Equal("涉及人员", DbFixture.Scalar("select CLUEOBJECTTYPE from t_thinking_personclue where THINKINGID='TK5' and APPELLEEID='PE005'"));
            // The other person goes one level deeper than the start person, at level 1.
            Assert.Equal("1", DbFixture.Scalar("select NLEVEL from t_thinking_person where THINKINGID='TK5' and PERSONID='PE005'"));
        }
    }
}
