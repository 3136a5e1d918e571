/*
 * Drives the relation tree's data endpoints the way a web request would. Every call takes a
 * request that DbFixture.Request builds from a JSON node (id, info, tag) and that node's ID.
 * Search.GetAttachData returns JSON whose data array lists the branches a person has.
 * GetSearchData then expands each branch, either into child Node lists or into a DataSet whose
 * "Data" table holds the rows. Some branches need a further request built from a returned node's
 * id, info or tag. The photo test also writes files under a site folder and updates TAB_PERSON.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Supervision.DataAccess;
using Supervision.Search.RelationSearch;
using Xunit;
using TreeSearch = Supervision.Search.RelationSearch.Search;

namespace Supervision.Tests
{
    [Collection("db")]
    public class RelationTreeTests
    {
        /// <summary>
        /// Builds the node JSON that the endpoints read; info and tag default to empty strings.
        /// </summary>
        private static string Node(string id, string info = "", string tag = "")
        {
            return new JObject { { "id", id }, { "info", info }, { "tag", tag } }.ToString();
        }

        private static string[] Codes(IEnumerable<Node> nodes)
        {
            return nodes.Select(n => n.nodecode).ToArray();
        }

        private static DataTable Rows(DataSet ds)
        {
            return ds.Tables["Data"];
        }

        [Fact]
        public void RootHoldsBasicNodeAndOneNodePerKindWithPhoto()
        {
            // A small in-memory JPEG seeds the photo tables so that the root call has a picture to
            // export.
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(4, 4);
            MemoryStream jpeg = new MemoryStream();
            bitmap.Save(jpeg, System.Drawing.Imaging.ImageFormat.Jpeg);
            // The image bytes go in as a hex literal; BitConverter's hyphens are removed to form
            // it.
            DBFactory.LocalZP.ExecuteNonQuery(CommandType.Text, "insert into smk_ga values ('Z1', '330102198001011234');"
                + "insert into zx_smk_zpxx values ('Z1', X'" + System.BitConverter.ToString(jpeg.ToArray()).Replace("-", "") + "')");
            string site = "/tmp/supervision-tests/site";
            // Clearing the site folder first means the File.Exists check can only pass if this run
            // wrote the file.
            if (Directory.Exists(site))
                Directory.Delete(site, true);

            JArray data = (JArray)JObject.Parse(new TreeSearch().GetAttachData(DbFixture.Request(Node("PE001"), "PE001", site)))["data"];
            // The order of branch codes is asserted exactly, not just which codes are present.
            Assert.Equal(new[] { "tab_person", "tab_unit", "assets", "tab_person_job", "tab_p_familymember", "t_caseclue", "tab_person_xf", "t_case" },
                data.Select(n => (string)n["nodecode"]).ToArray());
            Assert.Contains("张三", (string)data[0]["info"]);
            // The picture is written under the site folder at a path built from segments of the ID
            // number, and a path relative to the site is stored on the person row.
            Assert.True(File.Exists(site + "/UploadFiles/person/Photos/330102/1980/01/330102198001011234.jpg"));
            Assert.Equal("/UploadFiles/Person/Photos/330102/1980/01/330102198001011234.jpg", DbFixture.Scalar("select IMAGEFILE from TAB_PERSON where ID='PE001'"));

            // A person without jobs, family, clues, petitions or cases gets only the three base
            // branches. The assets branch is listed even though Getassets returns nothing for that
            // person.
            JArray none = (JArray)JObject.Parse(new TreeSearch().GetAttachData(DbFixture.Request(Node("PE004"), "PE004", site)))["data"];
            Assert.Equal(new[] { "tab_person", "tab_unit", "assets" }, none.Select(n => (string)n["nodecode"]).ToArray());
            Assert.Empty(new GetSearchData().Getassets(DbFixture.Request(Node("PE004"), "PE004")));
            // An ID with no person row still gets the assets branch, but no person or unit node.
            JArray unknown = (JArray)JObject.Parse(new TreeSearch().GetAttachData(DbFixture.Request(Node("PE999"), "PE999", site)))["data"];
            Assert.Equal(new[] { "assets" }, unknown.Select(n => (string)n["nodecode"]).ToArray());
        }

        [Fact]
        public void AssetsBranchHoldsEachKindWithItsRows()
        {
            GetSearchData data = new GetSearchData();
            var rp = DbFixture.Request(Node("PE001"), "PE001");
            // Getassets lists five asset kinds in a fixed order, and each kind has its own row
            // method below.
            Assert.Equal(new[] { "tab_person_assets_salary", "tab_person_assets_bank", "tab_person_assets_car", "tab_person_assets_house", "tab_person_assets_others" },
                Codes(data.Getassets(rp)));
            // Fields in info are label-value pairs joined by <br>, with a full-width colon after
            // each label.
            Assert.Equal("年薪：200000<br>发薪时间：2020", Rows(data.Gettab_person_assets_salary(rp)).Rows[0]["info"]);
            Assert.Equal("银行账号：6222000011112222<br>所存银行：工商银行<br>价值：500000", Rows(data.Gettab_person_assets_bank(rp)).Rows[0]["info"]);
            Assert.Equal("浙A12345", Rows(data.Gettab_person_assets_car(rp)).Rows[0]["nodetext"]);
            Assert.Contains("地址：杭州市西湖区文三路100号", (string)Rows(data.Gettab_person_assets_house(rp)).Rows[0]["info"]);
            Assert.Equal("字画", Rows(data.Gettab_person_assets_others(rp)).Rows[0]["nodetext"]);
        }

        [Fact]
        public void FamilyBranchFindsRelativesOnEitherSide()
        {
            // The test expects relatives whether the person sits on either side of the family
            // record. IDs are sorted because row order is not fixed.
            DataTable rows = Rows(new GetSearchData().Gettab_p_familymember(DbFixture.Request(Node("PE001"), "PE001")));
            Assert.Equal(new[] { "PE002", "PE003" }, rows.Rows.Cast<DataRow>().Select(r => (string)r["ID"]).OrderBy(s => s).ToArray());
            Assert.Contains("身份证号：330102198202022345", (string)rows.Select("ID = 'PE002'")[0]["info"]);
        }

        [Fact]
        public void WorkUnitBranchHoldsLegalPersonPurchasesAndBidding()
        {
            GetSearchData data = new GetSearchData();
            // The unit node's id and info become the next request, which expands the unit branch.
            Node unit = data.GetPersonWorkUnitNode(DbFixture.Request(Node("PE001"), "PE001"));
            Assert.Equal("UN001", unit.id);
            // Each child branch is then opened by a request built from that branch node's own id.
            List<Node> branch = data.Gettab_unit(DbFixture.Request(Node(unit.id, unit.info), unit.id));
            Assert.Equal(new[] { "faren_info", "tab_s_govstock", "tab_s_hzprojects" }, Codes(branch));
            Assert.Equal("孙八", Rows(data.Getfaren_info(DbFixture.Request(Node(branch[0].id), branch[0].id))).Rows[0]["nodetext"]);
            Assert.Equal("采购方式：公开招标</br>采购内容：办公设备", Rows(data.Gettab_s_govstock(DbFixture.Request(Node(branch[1].id), branch[1].id))).Rows[0]["info"]);
            Assert.Equal("文三路改造工程", Rows(data.Gettab_s_hzprojects(DbFixture.Request(Node(branch[2].id), branch[2].id))).Rows[0]["nodetext"]);
        }

        [Fact]
        public void JobBranchListsJobs()
        {
            DataRow job = Rows(new GetSearchData().Gettab_person_job(DbFixture.Request(Node("PE001"), "PE001"))).Rows[0];
            // For jobs, info holds the unit name and nodetext holds the title and period; these
            // labels use ASCII colons.
            Assert.Equal("单位名称:杭州建设局", job["info"]);
            Assert.Equal("职务名称:局长<br>工作时间:2010-2020", job["nodetext"]);
        }

        [Fact]
        public void ClueBranchLeadsToInvolvedPersons()
        {
            GetSearchData data = new GetSearchData();
            DataRow clue = Rows(data.Gett_caseclue(DbFixture.Request(Node("PE001"), "PE001"))).Rows[0];
            Assert.Equal("CL1", clue["ID"]);
            // The involved-person node carries the person's ID in tag, not in id.
            Node involved = data.GetXGSJRYNode(DbFixture.Request(Node("CL1"), "CL1"))[0];
            Assert.Equal("PE005", involved.tag);
            // Getotherappellee needs the clue ID as the node id and the person ID as the tag.
            Assert.Equal("钱七", Rows(data.Getotherappellee(DbFixture.Request(Node("CL1", "", involved.tag), "CL1"))).Rows[0]["nodetext"]);
        }

        [Fact]
        public void PetitionAndCaseBranchesListTheirRows()
        {
            GetSearchData data = new GetSearchData();
            var rp = DbFixture.Request(Node("PE001"), "PE001");
            Assert.Equal(2, Rows(data.Gettab_person_xf(rp)).Rows.Count);
            // The petition row is picked by ID because the test does not rely on row order.
            Assert.Contains("反映人：王某", (string)Rows(data.Gettab_person_xf(rp)).Select("ID = 'XF1'")[0]["info"]);
            Assert.Contains("案件名称：张三受贿案", (string)Rows(data.Gett_case(rp)).Rows[0]["info"]);
        }
    }
}
