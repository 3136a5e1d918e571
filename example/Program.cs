/*
 * Drives the back end as its pages would and prints each result. It first puts the client
 * configuration system back so that App.config's connection strings and settings are visible, then
 * loads sample.sql. After that it runs five steps in order: full-text indexing and search, person
 * indexing and name search, a relation tree and its assets branch, relationship paths between two
 * people, and a thinking analysis. The analysis step polls the database because its work finishes
 * after Run returns.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Web;
using Supervision.Common.Web;
using Supervision.DataAccess;
using Supervision.Search.FullTextSearch;
using Supervision.Search.Indexer;
using Supervision.Search.RelationSearch;
using Supervision.Search.Thinking.Analyse;

/// <summary>Plays the front end's part: calls the back end as its pages do and prints what comes back.</summary>
static class Program
{
    static void Main()
    {
        // Under Mono, System.Web's HttpRuntime swaps in the web configuration system, which outside a
        // web host finds none of App.config: start it now and put the application's one back.
        RuntimeHelpers.RunClassConstructor(typeof(HttpRuntime).TypeHandle);
        Type client = typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem");
        // Both members are non-public, so they are reached by reflection; CreateInstance with true
        // allows the non-public constructor.
        typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static)
            .Invoke(null, new object[] { Activator.CreateInstance(client, true) });
        string here = AppDomain.CurrentDomain.BaseDirectory;
        // The folder must exist before the later steps write under it; ServerRoot below points
        // inside it.
        Directory.CreateDirectory("/tmp/supervision-example");
        // The whole script is sent as one command text, so the connection has to accept several
        // statements in one batch.
        DBFactory.Local.ExecuteNonQuery(CommandType.Text, File.ReadAllText(Path.Combine(here, "sample.sql")));

        Console.WriteLine("== Full-text index and search for 杭州");
        ConfigOperator config = new ConfigOperator();
        config.BuildData();
        // Values go in DSConfig's column order: Path, FileFormat, IsContain.
        config.Directory.Rows.Add(Path.Combine(here, "docs"), "txt", "false");
        config.Save();
        // A fresh operator reads back what Save wrote, so indexing uses the saved configuration
        // rather than the in-memory one.
        config = new ConfigOperator();
        config.Read();
        IndexCreator creator = new IndexCreator();
        foreach (DSConfig.DataBaseRow row in config.DataBase.Rows)
            creator.IndexDataBase(row);
        creator.IndexPath(config.Directory);
        // Finish comes only after every table and the folder have been added.
        creator.Finish();
        int max;
        // Start 0 and count 10 ask for the first page; an empty filter drops no table, and max
        // receives the total number of hits.
        foreach (DataRow row in new ResultGenerator().GetResult("杭州", 0, 10, "", out max).Tables["Result"].Rows)
            Console.WriteLine("{0} {1} {2}{3}: {4}", row["Title"], row["TableName"], row["PKey"], row["DocPath"], row["Content"]);

        Console.WriteLine("== Person search for 张");
        // The person, unit and address indexes are rebuilt from the data just loaded, before the
        // name search reads them.
        SearchIndexBuilder.BuildAll();
        int count = 0;
        foreach (DataRow row in new SearcherTest().GetUtmostPersonName("张", 0, 10, ref count, "", "", "").Rows)
            Console.WriteLine("{0} {1} {2} {3}", row["ID"], row["NAME"], row["IDCARDNUM"], row["WORKUNIT"]);

        Console.WriteLine("== Relation tree of 张三, and its assets branch");
        RequestParams rp = new RequestParams();
        rp.RequestForm = new NameValueCollection();
        // The node JSON and the plain id both carry the same person id; the AccessLevel cookie
        // matches what the test fixture sends.
        rp.RequestForm["node"] = "{\"id\":\"PE001\"}";
        rp.RequestForm["id"] = "PE001";
        rp.Cookies = new HttpCookieCollection();
        rp.Cookies.Add(new HttpCookie("AccessLevel", "2"));
        rp.ServerRoot = "/tmp/supervision-example/site";
        Console.WriteLine(new Search().GetAttachData(rp));
        foreach (Node node in new GetSearchData().Getassets(rp))
            Console.WriteLine("{0} ({1})", node.nodetext, node.nodecode);

        Console.WriteLine("== Relationship paths of 张三 and 钱七");
        // The two names are joined by a full-width comma.
        RelationProcess process = new RelationProcess("张三，钱七");
        process.Start();
        foreach (DataTable table in process.GetResultDS().Tables)
            foreach (DataRow row in table.Rows)
                Console.WriteLine("{0}: {1} -> {2} by {3} ({4})", table.TableName, row["ParentID"], row["ID"], row["RelationPKey"], WebInfo.GetRelationKind(row["AffairID"].ToString()));

        Console.WriteLine("== Thinking analysis of 张三");
        TAStartInfo start = new TAStartInfo();
        start.ThinkingID = "EXAMPLE";
        start.PersonID = "PE001";
        new TASingle().Run(start);
        // Up to 50 polls of 200 ms, about 10 s, wait for three rows. ExecuteScalar returns a
        // string, so the count is compared with "3". The rows are read afterwards even if three
        // never appear.
        for (int i = 0; i < 50 && DBFactory.Local.ExecuteScalar("select count(*) from t_thinking_person where THINKINGID='EXAMPLE'") != "3"; i++)
            Thread.Sleep(200);
        DataSet ds = new DataSet();
        DBFactory.Local.LoadDataSet("select PERSONID, PERSONNAME, NLEVEL, NINDEX from t_thinking_person where THINKINGID='EXAMPLE' order by NLEVEL, PERSONID", ds, "p");
        foreach (DataRow row in ds.Tables["p"].Rows)
            Console.WriteLine("level {0} index {1}: {2} {3}", row["NLEVEL"], row["NINDEX"], row["PERSONID"], row["PERSONNAME"]);
    }
}
