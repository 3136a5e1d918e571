/*
 * Checks the full-text person, unit and house searches against indexes that are built once for
 * this test class from the shared database. Each test calls SearcherTest with a keyword, a start
 * offset, a page size, a ref count and optional filter strings. It then checks the returned
 * DataTable rows and the total hit count written back through count. The searches read indexes
 * that PersonIndexes builds, so xUnit must construct that fixture before the first test. The "db"
 * collection keeps these tests from running in parallel with other classes in the same collection.
 */
using System.Data;
using Supervision.Search.FullTextSearch;
using Supervision.Search.Indexer;
using Xunit;

namespace Supervision.Tests
{
    /// <summary>The person, unit and house indexes, built once by the index stand-in.</summary>
    public class PersonIndexes
    {
        /// <summary>
        /// The DbFixture parameter is never used in the body, but as a constructor argument it must
        /// exist before BuildAll runs.
        /// </summary>
        public PersonIndexes(DbFixture db)
        {
            // Because this is a class fixture, this runs once for all tests in PersonSearchTests,
            // not once per test.
            SearchIndexBuilder.BuildAll();
        }
    }

    [Collection("db")]
    public class PersonSearchTests : IClassFixture<PersonIndexes>
    {
        /// <summary>
        /// The parameter is unused; asking for it is what makes xUnit build the indexes before any
        /// test runs.
        /// </summary>
        public PersonSearchTests(PersonIndexes indexes)
        {
        }

        [Fact]
        public void FindsPersonsByNameWordWithHighlight()
        {
            int count = 0;
            // The arguments are the keyword, offset 0, page size 10, the ref total, and three
            // empty filters. Each matched character comes back in its own red font tag, so a
            // two-character match gives two tags.
            DataTable rows = new SearcherTest().GetUtmostPersonName("李四", 0, 10, ref count, "", "", "");
            Assert.Equal(1, count);
            Assert.Equal("PE002", rows.Rows[0]["ID"]);
            Assert.Equal("<font color=\"red\">李</font><font color=\"red\">四</font>", rows.Rows[0]["NAME"]);
            Assert.Equal("杭州中学", rows.Rows[0]["WORKUNIT"]);
        }

        [Fact]
        public void PageHoldsLimitRowsAndNextPageGoesOn()
        {
            int count = 0;
            SearcherTest searcher = new SearcherTest();
            // Offset 0 with size 2 returns two of the three hits, while count still reports the
            // full total of 3.
            DataTable first = searcher.GetUtmostPersonName("张", 0, 2, ref count, "", "", "");
            Assert.Equal(3, count);
            Assert.Equal(2, first.Rows.Count);
            // Offset 2 returns the one remaining hit, and the row must differ from both rows on
            // the first page.
            DataTable second = searcher.GetUtmostPersonName("张", 2, 2, ref count, "", "", "");
            Assert.Single(second.Rows);
            Assert.DoesNotContain(second.Rows[0]["ID"], new[] { first.Rows[0]["ID"], first.Rows[1]["ID"] });
        }

        [Fact]
        public void DigitsAndFiltersNarrowThePersons()
        {
            int count = 0;
            SearcherTest searcher = new SearcherTest();
            // With digits added after the name character, the hits drop from three to one, so the
            // digits also constrain the match.
            Assert.Equal("PE001", searcher.GetUtmostPersonName("张138", 0, 10, ref count, "", "", "").Rows[0]["ID"]);
            Assert.Equal(1, count);
            // Each of the fifth, sixth and seventh arguments narrows the three hits for the same
            // keyword to a single person.
            searcher.GetUtmostPersonName("张", 0, 10, ref count, "张小明", "", "");
            Assert.Equal(1, count);
            Assert.Equal("PE007", searcher.GetUtmostPersonName("张", 0, 10, ref count, "", "330102199007077890", "").Rows[0]["ID"]);
            Assert.Equal("PE001", searcher.GetUtmostPersonName("张", 0, 10, ref count, "", "", "13812345678").Rows[0]["ID"]);
            // A blank keyword returns no rows and sets count back to 0, so count is written even
            // when nothing matches.
            Assert.Equal(0, searcher.GetUtmostPersonName(" ", 0, 10, ref count, "", "", "").Rows.Count);
            Assert.Equal(0, count);
        }

        [Fact]
        public void FindsUnitsByKeywordNameAndCorporate()
        {
            int count = 0;
            SearcherTest searcher = new SearcherTest();
            DataTable rows = searcher.GetUtmostUnitName("宁波", 0, 10, ref count, "", "");
            Assert.Equal("UN002", rows.Rows[0]["ID"]);
            Assert.Equal("周九", rows.Rows[0]["CORPORATE"]);
            // The fifth argument narrows a broad one-character keyword to unit UN001.
            Assert.Equal("UN001", searcher.GetUtmostUnitName("局", 0, 10, ref count, "杭州建设局", "").Rows[0]["ID"]);
            // The sixth filter is given the corporate of the unit found first, under a different
            // keyword. No rows come back, so the keyword and the filter must both hold.
            Assert.Equal(0, searcher.GetUtmostUnitName("杭州", 0, 10, ref count, "", "周九").Rows.Count);
        }

        [Fact]
        public void FindsHousesByKeywordAddressAndBuyer()
        {
            int count = 0;
            SearcherTest searcher = new SearcherTest();
            // House rows carry PERSONID, which links each house to a person in the person index.
            DataTable rows = searcher.GetUtmostAddressName("西湖", 0, 10, ref count, "", "");
            Assert.Equal("H1", rows.Rows[0]["ID"]);
            Assert.Equal("PE001", rows.Rows[0]["PERSONID"]);
            // The fifth filter adds an address condition that the keyword's house lacks, so
            // nothing is returned.
            Assert.Equal(0, searcher.GetUtmostAddressName("宁波市", 0, 10, ref count, "西湖", "").Rows.Count);
            // The sixth filter keeps H2 for one buyer name and drops it for another.
            Assert.Equal("H2", searcher.GetUtmostAddressName("宁波市", 0, 10, ref count, "", "李四").Rows[0]["ID"]);
            Assert.Equal(0, searcher.GetUtmostAddressName("宁波市", 0, 10, ref count, "", "张三").Rows.Count);
        }

        [Fact]
        public void SplitsChinesePhraseIntoWords()
        {
            // spitword splits an unspaced phrase into its three words, in their original order.
            Assert.Equal(new[] { "反腐倡廉", "专项", "检查" }, new SearcherTest().spitword("反腐倡廉专项检查"));
        }
    }
}
