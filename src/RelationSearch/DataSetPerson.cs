/*
 * Builds in code a DataSet holding person records, their asset, family and xf records, case clues
 * and cases, each table with fixed column types and a single-column primary key. The constructor
 * runs AddColumns once; it adds each table to Tables and then defines its columns and key, so a
 * new instance is empty but has its schema ready for rows. No DataRelations or foreign keys are
 * declared, so link columns such as personid are matched by value only and never checked against
 * tab_person. Most columns are strings, including dates, amounts and counts, so values are stored
 * as given and not parsed.
 */
using System;
using System.Data;

namespace Supervision.Search.RelationSearch
{
	/// <summary>
	/// Represents a strongly typed in-memory cache of data.
	/// </summary>
	public class DataSetPerson : DataSet
	{
		/// <summary>
		/// The tables are per-instance fields because a DataTable can belong to only one DataSet;
		/// shared tables would make a second instance's Tables.Add throw. The name passed to each
		/// constructor is the key for lookups such as Tables["tab_person"].
		/// </summary>
		private DataTable tab_person = new DataTable("tab_person");
		private DataTable tab_person_assets_bank = new DataTable("tab_person_assets_bank");
		private DataTable tab_person_assets_car = new DataTable("tab_person_assets_car");
		private DataTable tab_person_assets_house = new DataTable("tab_person_assets_house");
		private DataTable tab_person_assets_others = new DataTable("tab_person_assets_others");
		private DataTable tab_person_assets_salary = new DataTable("tab_person_assets_salary");
		private DataTable tab_person_familymember = new DataTable("tab_person_familymember");
		private DataTable tab_person_xf = new DataTable("tab_person_xf");
		private DataTable tab_p_familymember = new DataTable("tab_p_familymember");
		private DataTable t_basicdatatype = new DataTable("t_basicdatatype");
		private DataTable t_caseclue = new DataTable("t_caseclue");
		private DataTable t_case = new DataTable("t_case");
		/// <summary>
		/// Everything is built here, so the schema exists before any caller can load rows; without
		/// AddColumns the DataSet would have no tables.
		/// </summary>
		public DataSetPerson() 
		{
			this.AddColumns();
		}

		/// <summary>
		/// Each block adds its table to Tables first and defines columns afterwards. The primary
		/// key constraint has to come after its key column, because Columns[...] returns null for a
		/// name it does not yet hold.
		/// </summary>
		private void AddColumns()
		{
			Tables.Add(tab_person);
			// Column names are lower case; DataColumnCollection falls back to a case-insensitive
			// match, so a reader asking for "ID" still finds id.
			tab_person.Columns.Add("id",typeof(System.String));    
			tab_person.Columns.Add("name",typeof(System.String));    
			tab_person.Columns.Add("usedname",typeof(System.String));    
			tab_person.Columns.Add("sex",typeof(System.String));    
			// birthday and the other time columns of tab_person are strings, so no date format is
			// enforced and sorting on them is textual: "2001-9-1" sorts after "2001-10-1", because
			// '9' is greater than '1'.
			tab_person.Columns.Add("birthday",typeof(System.String));    
			tab_person.Columns.Add("nativeplace",typeof(System.String));    
			tab_person.Columns.Add("nationality",typeof(System.String));    
			tab_person.Columns.Add("idcardnum",typeof(System.String));    
			tab_person.Columns.Add("filenum",typeof(System.String));    
			tab_person.Columns.Add("eduqualifi",typeof(System.String));    
			tab_person.Columns.Add("degree",typeof(System.String));    
			tab_person.Columns.Add("major",typeof(System.String));    
			tab_person.Columns.Add("married",typeof(System.String));    
			tab_person.Columns.Add("familyaddress",typeof(System.String));    
			tab_person.Columns.Add("familyphone",typeof(System.String));    
			tab_person.Columns.Add("mobilephone",typeof(System.String));    
			tab_person.Columns.Add("email",typeof(System.String));    
			tab_person.Columns.Add("industry",typeof(System.String));    
			tab_person.Columns.Add("startworktime",typeof(System.String));    
			tab_person.Columns.Add("workunit",typeof(System.String));    
			tab_person.Columns.Add("unitproperty",typeof(System.String));    
			tab_person.Columns.Add("unitaddress",typeof(System.String));    
			tab_person.Columns.Add("enterunittime",typeof(System.String));    
			tab_person.Columns.Add("unitphone",typeof(System.String));    
			tab_person.Columns.Add("postlevel",typeof(System.String));    
			tab_person.Columns.Add("postname",typeof(System.String));    
			tab_person.Columns.Add("jobtitle",typeof(System.String));    
			tab_person.Columns.Add("politicalaspect",typeof(System.String));    
			tab_person.Columns.Add("party",typeof(System.String));    
			tab_person.Columns.Add("partypost",typeof(System.String));    
			tab_person.Columns.Add("persontype",typeof(System.String));    
			// image is the only byte-array column in the dataset, so it holds the raw bytes as
			// loaded; imagefile further down is a separate string column.
			tab_person.Columns.Add("image",typeof(System.Byte[]));    
			tab_person.Columns.Add("mnemonic",typeof(System.String));    
			tab_person.Columns.Add("graduateschool",typeof(System.String));    
			tab_person.Columns.Add("remarks",typeof(System.String));    
			tab_person.Columns.Add("joinpartytime",typeof(System.String));    
			tab_person.Columns.Add("posttime",typeof(System.String));    
			tab_person.Columns.Add("jobtitletime",typeof(System.String));    
			tab_person.Columns.Add("bronplace",typeof(System.String));    
			tab_person.Columns.Add("managerange",typeof(System.String));    
			tab_person.Columns.Add("outpartypost",typeof(System.String));    
			tab_person.Columns.Add("graduatetime",typeof(System.String));    
			tab_person.Columns.Add("inputorgan",typeof(System.String));    
			tab_person.Columns.Add("inputperson",typeof(System.String));    
			tab_person.Columns.Add("inputtime",typeof(System.String));    
			tab_person.Columns.Add("modifyperson",typeof(System.String));    
			tab_person.Columns.Add("modifytime",typeof(System.String));    
			tab_person.Columns.Add("workunitid",typeof(System.String));    
			tab_person.Columns.Add("partyjobtime",typeof(System.String));    
			tab_person.Columns.Add("importcode",typeof(System.String));    
			tab_person.Columns.Add("imagefile",typeof(System.String));    
			// Passing true makes this unique constraint the table's primary key: id becomes
			// non-null and unique, a second row with the same id throws ConstraintException, and
			// Rows.Find can look rows up by id.
			tab_person.Constraints.Add("PK_tab_person", new DataColumn[]
			{
				tab_person.Columns["id"]
			}
				, true);
			// The bank, car, house, others and salary asset tables share id, personid, assetvalue,
			// assetsource, gettime, remarks and importcode, then add their own columns; assetvalue
			// is a string, so amounts must be converted before they are summed or compared as
			// numbers.
			Tables.Add(tab_person_assets_bank);
			tab_person_assets_bank.Columns.Add("id",typeof(System.String));    
			// personid links each asset row to tab_person.id by value only; an asset row whose
			// personid has no matching person is still accepted.
			tab_person_assets_bank.Columns.Add("personid",typeof(System.String));    
			tab_person_assets_bank.Columns.Add("assetvalue",typeof(System.String));    
			tab_person_assets_bank.Columns.Add("assetsource",typeof(System.String));    
			tab_person_assets_bank.Columns.Add("gettime",typeof(System.String));    
			tab_person_assets_bank.Columns.Add("remarks",typeof(System.String));    
			tab_person_assets_bank.Columns.Add("importcode",typeof(System.String));    
			tab_person_assets_bank.Columns.Add("bankaccount",typeof(System.String));    
			tab_person_assets_bank.Columns.Add("bank",typeof(System.String));    
			// The bank, car, house and salary rows carry idcardnum as well as personid, so a row
			// can be matched to a person by either value; nothing here keeps the two consistent.
			tab_person_assets_bank.Columns.Add("idcardnum",typeof(System.String));    
			tab_person_assets_bank.Constraints.Add("PK_tab_person_assets_bank", new DataColumn[]
			{
				tab_person_assets_bank.Columns["id"]
			}
				, true);
			Tables.Add(tab_person_assets_car);
			tab_person_assets_car.Columns.Add("id",typeof(System.String));    
			tab_person_assets_car.Columns.Add("personid",typeof(System.String));    
			tab_person_assets_car.Columns.Add("assetvalue",typeof(System.String));    
			tab_person_assets_car.Columns.Add("assetsource",typeof(System.String));    
			tab_person_assets_car.Columns.Add("gettime",typeof(System.String));    
			tab_person_assets_car.Columns.Add("remarks",typeof(System.String));    
			tab_person_assets_car.Columns.Add("importcode",typeof(System.String));    
			tab_person_assets_car.Columns.Add("carnum",typeof(System.String));    
			tab_person_assets_car.Columns.Add("carmodel",typeof(System.String));    
			tab_person_assets_car.Columns.Add("idcardnum",typeof(System.String));    
			// Unlike bank, the car, house, others and salary tables carry assettype.
			tab_person_assets_car.Columns.Add("assettype",typeof(System.String));    
			tab_person_assets_car.Constraints.Add("PK_tab_person_assets_car", new DataColumn[]
			{
				tab_person_assets_car.Columns["id"]
			}
				, true);
			Tables.Add(tab_person_assets_house);
			tab_person_assets_house.Columns.Add("id",typeof(System.String));    
			tab_person_assets_house.Columns.Add("personid",typeof(System.String));    
			tab_person_assets_house.Columns.Add("assetvalue",typeof(System.String));    
			tab_person_assets_house.Columns.Add("assetsource",typeof(System.String));    
			tab_person_assets_house.Columns.Add("gettime",typeof(System.String));    
			tab_person_assets_house.Columns.Add("remarks",typeof(System.String));    
			tab_person_assets_house.Columns.Add("importcode",typeof(System.String));    
			tab_person_assets_house.Columns.Add("houseadd",typeof(System.String));    
			tab_person_assets_house.Columns.Add("housearea",typeof(System.String));    
			tab_person_assets_house.Columns.Add("buildunit",typeof(System.String));    
			tab_person_assets_house.Columns.Add("buildunitid",typeof(System.String));    
			tab_person_assets_house.Columns.Add("housepropertynum",typeof(System.String));    
			tab_person_assets_house.Columns.Add("propersource",typeof(System.String));    
			tab_person_assets_house.Columns.Add("properman",typeof(System.String));    
			tab_person_assets_house.Columns.Add("users",typeof(System.String));    
			tab_person_assets_house.Columns.Add("moneysource",typeof(System.String));    
			tab_person_assets_house.Columns.Add("housebuyer",typeof(System.String));    
			tab_person_assets_house.Columns.Add("idcardnum",typeof(System.String));    
			tab_person_assets_house.Columns.Add("partowner",typeof(System.String));    
			// housevalues is a second value column beside the shared assetvalue; both are strings
			// and neither is derived from the other in this code.
			tab_person_assets_house.Columns.Add("housevalues",typeof(System.String));    
			tab_person_assets_house.Columns.Add("seller",typeof(System.String));    
			tab_person_assets_house.Columns.Add("dateofissue",typeof(System.String));    
			tab_person_assets_house.Columns.Add("assettype",typeof(System.String));    
			tab_person_assets_house.Columns.Add("partowneridcardnum",typeof(System.String));    
			tab_person_assets_house.Columns.Add("housebuyerunit",typeof(System.String));    
			tab_person_assets_house.Columns.Add("selleridcardnum",typeof(System.String));    
			tab_person_assets_house.Constraints.Add("PK_tab_person_assets_house", new DataColumn[]
			{
				tab_person_assets_house.Columns["id"]
			}
				, true);
			Tables.Add(tab_person_assets_others);
			tab_person_assets_others.Columns.Add("id",typeof(System.String));    
			tab_person_assets_others.Columns.Add("personid",typeof(System.String));    
			// otherasset comes before the shared columns here, which shifts ordinal positions:
			// code that reads by index instead of by name gets otherasset at position 2, where the
			// other asset tables have assetvalue.
			tab_person_assets_others.Columns.Add("otherasset",typeof(System.String));    
			tab_person_assets_others.Columns.Add("assetvalue",typeof(System.String));    
			tab_person_assets_others.Columns.Add("assetsource",typeof(System.String));    
			tab_person_assets_others.Columns.Add("gettime",typeof(System.String));    
			tab_person_assets_others.Columns.Add("remarks",typeof(System.String));    
			tab_person_assets_others.Columns.Add("importcode",typeof(System.String));    
			tab_person_assets_others.Columns.Add("assettype",typeof(System.String));    
			tab_person_assets_others.Constraints.Add("PK_tab_person_assets_others", new DataColumn[]
			{
				tab_person_assets_others.Columns["id"]
			}
				, true);
			Tables.Add(tab_person_assets_salary);
			tab_person_assets_salary.Columns.Add("id",typeof(System.String));    
			tab_person_assets_salary.Columns.Add("personid",typeof(System.String));    
			tab_person_assets_salary.Columns.Add("assetvalue",typeof(System.String));    
			tab_person_assets_salary.Columns.Add("assetsource",typeof(System.String));    
			tab_person_assets_salary.Columns.Add("gettime",typeof(System.String));    
			tab_person_assets_salary.Columns.Add("remarks",typeof(System.String));    
			tab_person_assets_salary.Columns.Add("importcode",typeof(System.String));    
			tab_person_assets_salary.Columns.Add("salary",typeof(System.String));    
			tab_person_assets_salary.Columns.Add("unit",typeof(System.String));    
			tab_person_assets_salary.Columns.Add("idcardnum",typeof(System.String));    
			tab_person_assets_salary.Columns.Add("assettype",typeof(System.String));    
			tab_person_assets_salary.Constraints.Add("PK_tab_person_assets_salary", new DataColumn[]
			{
				tab_person_assets_salary.Columns["id"]
			}
				, true);
			// This family table is one-sided, pointing from personid to relatedpersonid with the
			// relative's name copied in, while tab_p_familymember below stores a pair as person1
			// and person2 with both names.
			Tables.Add(tab_person_familymember);
			tab_person_familymember.Columns.Add("id",typeof(System.String));    
			tab_person_familymember.Columns.Add("personid",typeof(System.String));    
			tab_person_familymember.Columns.Add("relatedpersonid",typeof(System.String));    
			tab_person_familymember.Columns.Add("relationtype",typeof(System.String));    
			tab_person_familymember.Columns.Add("remarks",typeof(System.String));    
			tab_person_familymember.Columns.Add("relatedpersonname",typeof(System.String));    
			tab_person_familymember.Constraints.Add("PK_tab_person_familymember", new DataColumn[]
			{
				tab_person_familymember.Columns["id"]
			}
				, true);
			// tab_person_xf is keyed by xfno rather than id, with personid near the end. uwdate
			// and xfdate are its only DateTime columns, so a value that cannot convert to DateTime
			// is rejected when it is stored.
			Tables.Add(tab_person_xf);
			tab_person_xf.Columns.Add("xfno",typeof(System.String));    
			tab_person_xf.Columns.Add("regioncode",typeof(System.String));    
			tab_person_xf.Columns.Add("xftypecode",typeof(System.String));    
			tab_person_xf.Columns.Add("xfsourcecode",typeof(System.String));    
			tab_person_xf.Columns.Add("xfclasscode",typeof(System.String));    
			tab_person_xf.Columns.Add("pretreatmentcode",typeof(System.String));    
			tab_person_xf.Columns.Add("pretreatment",typeof(System.String));    
			tab_person_xf.Columns.Add("hjno",typeof(System.String));    
			tab_person_xf.Columns.Add("inputter",typeof(System.String));    
			tab_person_xf.Columns.Add("accusername",typeof(System.String));    
			tab_person_xf.Columns.Add("accuserworkplace",typeof(System.String));    
			tab_person_xf.Columns.Add("accusertel",typeof(System.String));    
			tab_person_xf.Columns.Add("accuserpositon",typeof(System.String));    
			tab_person_xf.Columns.Add("accusedname",typeof(System.String));    
			tab_person_xf.Columns.Add("accusedworkplace",typeof(System.String));    
			tab_person_xf.Columns.Add("accusedpositon",typeof(System.String));    
			tab_person_xf.Columns.Add("accusedclasscode",typeof(System.String));    
			tab_person_xf.Columns.Add("issuetypecode",typeof(System.String));    
			tab_person_xf.Columns.Add("origindealregion",typeof(System.String));    
			tab_person_xf.Columns.Add("originsolution",typeof(System.String));    
			tab_person_xf.Columns.Add("djcfcode",typeof(System.String));    
			tab_person_xf.Columns.Add("zjcfcode",typeof(System.String));    
			tab_person_xf.Columns.Add("issuecontent",typeof(System.String));    
			tab_person_xf.Columns.Add("operator",typeof(System.String));    
			tab_person_xf.Columns.Add("uwdate",typeof(System.DateTime));    
			tab_person_xf.Columns.Add("leadername",typeof(System.String));    
			tab_person_xf.Columns.Add("uwcontent",typeof(System.String));    
			tab_person_xf.Columns.Add("personid",typeof(System.String));    
			tab_person_xf.Columns.Add("xfdate",typeof(System.DateTime));    
			tab_person_xf.Constraints.Add("PK_tab_person_xf", new DataColumn[]
			{
				tab_person_xf.Columns["xfno"]
			}
				, true);
			// Keyed by id like the other person tables, so nothing stops the same pair from
			// appearing under two ids, or once as person1/person2 and again reversed.
			Tables.Add(tab_p_familymember);
			tab_p_familymember.Columns.Add("id",typeof(System.String));    
			tab_p_familymember.Columns.Add("person1",typeof(System.String));    
			tab_p_familymember.Columns.Add("person2",typeof(System.String));    
			tab_p_familymember.Columns.Add("relationtype",typeof(System.String));    
			tab_p_familymember.Columns.Add("remarks",typeof(System.String));    
			tab_p_familymember.Columns.Add("person1name",typeof(System.String));    
			tab_p_familymember.Columns.Add("person2name",typeof(System.String));    
			tab_p_familymember.Constraints.Add("PK_tab_p_familymember", new DataColumn[]
			{
				tab_p_familymember.Columns["id"]
			}
				, true);

			// Case clues are keyed by cluecode. Their date columns are DateTime and partymember
			// and audittimes are Int32, so an empty string from a source cannot be stored there
			// and DBNull has to be used instead.
			Tables.Add(t_caseclue);
			t_caseclue.Columns.Add("cluecode",typeof(System.String));
			t_caseclue.Columns.Add("receivedate",typeof(System.DateTime));	
			t_caseclue.Columns.Add("provideunit",typeof(System.String));
			t_caseclue.Columns.Add("senddate",typeof(System.DateTime));	
			t_caseclue.Columns.Add("receiver",typeof(System.String));	
			t_caseclue.Columns.Add("cluesource",typeof(System.String));	
			t_caseclue.Columns.Add("filenumber",typeof(System.String));	
			t_caseclue.Columns.Add("fileorder",typeof(System.String));	
			t_caseclue.Columns.Add("reporter",typeof(System.String));	
			t_caseclue.Columns.Add("reporterduty",typeof(System.String));	
			t_caseclue.Columns.Add("reporterunion",typeof(System.String));	
			t_caseclue.Columns.Add("reporterrank",typeof(System.String));	
			t_caseclue.Columns.Add("appellee",typeof(System.String));	
			t_caseclue.Columns.Add("idcardnum",typeof(System.String));	
			t_caseclue.Columns.Add("appelleeid",typeof(System.String));	
			t_caseclue.Columns.Add("appelleeunit",typeof(System.String));	
			t_caseclue.Columns.Add("appelleeduty",typeof(System.String));	
			t_caseclue.Columns.Add("appelleerank",typeof(System.String));	
			t_caseclue.Columns.Add("mainproblem",typeof(System.String));	
			t_caseclue.Columns.Add("problemtype",typeof(System.String));	
			t_caseclue.Columns.Add("summary",typeof(System.String));	
			t_caseclue.Columns.Add("memo",typeof(System.String));	
			t_caseclue.Columns.Add("recorddate",typeof(System.DateTime));	
			t_caseclue.Columns.Add("recorder",typeof(System.String));	
			t_caseclue.Columns.Add("lasteditdate",typeof(System.DateTime));	
			t_caseclue.Columns.Add("lasteditor",typeof(System.String));	
			t_caseclue.Columns.Add("secrecylevel",typeof(System.String));	
			t_caseclue.Columns.Add("accesslevel",typeof(System.String));	
			t_caseclue.Columns.Add("accessusers",typeof(System.String));	
			t_caseclue.Columns.Add("organcode",typeof(System.String));	
			t_caseclue.Columns.Add("undertakeorgan",typeof(System.String));	
			t_caseclue.Columns.Add("undertakeorgancode",typeof(System.String));	
			t_caseclue.Columns.Add("undertakeunit",typeof(System.String));	
			t_caseclue.Columns.Add("undertakeunitcode",typeof(System.String));	
			t_caseclue.Columns.Add("datasourcetype",typeof(System.String));	
			t_caseclue.Columns.Add("cluestate",typeof(System.String));	
			t_caseclue.Columns.Add("otherappellee",typeof(System.String));	
			t_caseclue.Columns.Add("unit",typeof(System.String));	
			t_caseclue.Columns.Add("leaderadvice",typeof(System.String));	
			t_caseclue.Columns.Add("leader",typeof(System.String));	
			t_caseclue.Columns.Add("recordorgan",typeof(System.String));	
			t_caseclue.Columns.Add("recordorgancode",typeof(System.String));	
			t_caseclue.Columns.Add("recorddepart",typeof(System.String));	
			t_caseclue.Columns.Add("recorddepartcode",typeof(System.String));	
			t_caseclue.Columns.Add("otherappelleeid",typeof(System.String));	
			t_caseclue.Columns.Add("unitid",typeof(System.String));	
			t_caseclue.Columns.Add("leaderid",typeof(System.String));	
			t_caseclue.Columns.Add("partymember",typeof(System.Int32));
			t_caseclue.Columns.Add("audittimes",typeof(System.Int32));
			t_caseclue.Columns.Add("accessusersname",typeof(System.String));
			// cluecode becomes the primary key, so it must be unique and non-null among the loaded
			// clues.
			t_caseclue.Constraints.Add("PK_t_caseclue", new DataColumn[]
			{
				t_caseclue.Columns["cluecode"]}, true);


			// Cases are keyed by casecode and keep the appellee's own details; idcardnum, also
			// present in tab_person, t_caseclue and four of the asset tables, is the column for
			// matching by value.
			Tables.Add(t_case);
			t_case.Columns.Add("casecode",typeof(System.String));
			t_case.Columns.Add("casename",typeof(System.String));	
			t_case.Columns.Add("priority",typeof(System.String));
			t_case.Columns.Add("organcode",typeof(System.String));	
			t_case.Columns.Add("organname",typeof(System.String));	
			// departid and age are Int32 while depart and birthday are strings, so age is stored
			// as given and is not computed from birthday here.
			t_case.Columns.Add("departid",typeof(System.Int32));
			t_case.Columns.Add("depart",typeof(System.String));	
			t_case.Columns.Add("stage",typeof(System.String));	
			t_case.Columns.Add("casetype",typeof(System.String));	
			t_case.Columns.Add("casenature",typeof(System.String));	
			t_case.Columns.Add("startdate",typeof(System.DateTime));	
			t_case.Columns.Add("enddate",typeof(System.DateTime));	
			t_case.Columns.Add("appellee",typeof(System.String));	
			t_case.Columns.Add("appelleeid",typeof(System.String));	
			t_case.Columns.Add("sex",typeof(System.String));	
			t_case.Columns.Add("race",typeof(System.String));	
			t_case.Columns.Add("workunit",typeof(System.String));	
			t_case.Columns.Add("duty",typeof(System.String));	
			t_case.Columns.Add("birthday",typeof(System.String));	
			t_case.Columns.Add("age",typeof(System.Int32));
			t_case.Columns.Add("idcardnum",typeof(System.String));	
			// After this block the schema is complete; rows added later to any table are checked
			// against these keys and column types.
			t_case.Constraints.Add("PK_t_case", new DataColumn[]
			{
				t_case.Columns["casecode"]
			}
				, true);
		}
	}
}
