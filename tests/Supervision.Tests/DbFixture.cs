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
using Xunit;

namespace Supervision.Tests
{
    /// <summary>Loads data.sql into the database stand-in that stubs/start-db.sh has laid empty.</summary>
    public class DbFixture
    {
        public DbFixture()
        {
            // Under Mono, System.Web's HttpRuntime swaps in the web configuration system, which outside
            // a web host finds none of App.config: start it now and put the application's one back.
            RuntimeHelpers.RunClassConstructor(typeof(HttpRuntime).TypeHandle);
            Type client = typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem");
            typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { Activator.CreateInstance(client, true) });
            Directory.CreateDirectory("/tmp/supervision-tests");
            DBFactory.Local.ExecuteNonQuery(CommandType.Text, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.sql")));
        }

        public static string Base(string path)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
        }

        /// <summary>The request a page hands on: the node's JSON and id, the access cookie, the site folder.</summary>
        public static RequestParams Request(string node, string id, string serverRoot = "")
        {
            RequestParams rp = new RequestParams();
            rp.RequestForm = new NameValueCollection();
            rp.RequestForm["node"] = node;
            rp.RequestForm["id"] = id;
            rp.Cookies = new HttpCookieCollection();
            rp.Cookies.Add(new HttpCookie("AccessLevel", "2"));
            rp.ServerRoot = serverRoot;
            return rp;
        }

        /// <summary>Waits for the plugins' background threads to write what the check looks for.</summary>
        public static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 150 && !done(); i++)
                Thread.Sleep(200);
            Assert.True(done());
        }

        public static string Scalar(string sql)
        {
            return DBFactory.Local.ExecuteScalar(sql);
        }
    }

    [CollectionDefinition("db")]
    public class DbCollection : ICollectionFixture<DbFixture>
    {
    }
}
