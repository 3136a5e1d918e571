/*
 * Builds the detail data for one person in the relation view. GetAttachData collects child nodes
 * from GetBasicDataNode and from several GetSearchData methods, drops any that come back null, and
 * returns them as a JSON string. GetBasicDataNode looks the person up in tab_person. When the row
 * has no image file, it tries to export the photo from the photo database to a local JPEG, writes
 * the resulting web path back to tab_person and embeds it in the node's tooltip HTML. Values
 * placed in SQL go through EscapeSql, and values placed in HTML go through HtmlEncode.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Supervision.Common.Web;
using Supervision.DataAccess;

using System.Drawing;
using Newtonsoft.Json.Linq;

namespace Supervision.Search.RelationSearch
{
    public class Search
    {


        public Search()
        {


        }

        /// <summary>
        /// 获取图片文件
        /// </summary>
        /// <param name="sfzh">身份证号</param>
        /// <param name="bclj">本地存储路径</param>
        /// <param name="bsxdlj">Web前端路径</param>
        /// <returns></returns>
        private string ImgFilePath(string sfzh, string bclj, string bsxdlj)
        {
            string filePath = "";
            IDataReader dr = null;

            try
            {
                string sql = string.Empty;

                sql = "SELECT zp  FROM zx_smk_zpxx WHERE centercode IN (select centercode from smk_ga  WHERE sfzh ='" + EscapeSql(sfzh) + "')";

                dr = DBFactory.LocalZP.ExecuteReader(sql);

                // Only the first matching row is used. If there is no row, filePath stays empty.
                if (dr.Read())
                {
                    // Photos are filed by parts of sfzh: for "123456789012345678" the folder is
                    // bclj\123456\7890\12. An sfzh shorter than 12 characters makes Substring
                    // throw, and the empty catch turns that into an empty result.
                    bclj = bclj + "\\" + sfzh.Substring(0, 6) + "\\" + sfzh.Substring(6, 4) + "\\" + sfzh.Substring(10, 2);

                    bclj = bclj.Replace(@"\\", @"\");

                    if (!Directory.Exists(bclj))
                    {
                        Directory.CreateDirectory(bclj);
                    }

                    bclj = bclj + @"\" + sfzh + ".jpg";

                    // The stored bytes are decoded as an image and re-encoded as JPEG when saved.
                    byte[] mbr_pic = (byte[])dr.GetValue(dr.GetOrdinal("ZP"));
                    MemoryStream ms = new MemoryStream(mbr_pic);

                    // 经托管文件流写入，使路径按当前系统映射
                    using (FileStream fs = File.Create(bclj))
                        Image.FromStream(ms).Save(fs, System.Drawing.Imaging.ImageFormat.Jpeg);

                    // The web path mirrors the same folder layout with forward slashes under
                    // bsxdlj. It is set only after the file is saved, so any failure returns an
                    // empty string.
                    filePath = bsxdlj + "/" + sfzh.Substring(0, 6) + "/" + sfzh.Substring(6, 4) + "/" + sfzh.Substring(10, 2) + "/" + sfzh + ".jpg";


                }
            }

            catch
            {
            }
            finally
            {
                // 保存照片出错时也关闭读取器及其连接
                if (dr != null) dr.Close();
            }

            return filePath;
        }

        public Node GetBasicDataNode(RequestParams RP)
        {

            string root = RP.ServerRoot + @"\UploadFiles\person\Photos".Replace(@"\\", @"\");//图片存储路径

            string oldroot = "/UploadFiles/Person/Photos";

            DataSet ds = new DataSet();
            // The node id comes from the JSON in the "node" form field, while GetAttachData and
            // GetBasicData read the separate "id" field. Callers of GetAttachData must therefore
            // send both.
            JObject jo = JObject.Parse(RP.RequestForm["node"]);
            Node node = new Node();


            //取得特征子数据，相应成员属性 
            string id = jo["id"].Value<string>();
            string sqltext;

            sqltext = "select id,NAME,IDCARDNUM,sex,imagefile,workunit,WORKUNITID from tab_person where ID='" + EscapeSql(id) + "'";

            DBFactory.Local.LoadDataSet(sqltext, ds, "tab_person");

            if (ds.Tables["tab_person"].Rows.Count == 0)
            {
                // A missing person yields null, which GetAttachData skips.
                node = null;
            }
            else
            {
                if (ds.Tables["tab_person"].Rows[0]["imagefile"].ToString() == "")
                {
                    try
                    {
                        // When ImgFilePath returns an empty string, that empty path is written
                        // back and the tooltip shows no image.
                        ds.Tables["tab_person"].Rows[0]["imagefile"] = ImgFilePath(ds.Tables["tab_person"].Rows[0]["IDCARDNUM"].ToString(), root, oldroot);

                        sqltext = "update TAB_PERSON set IMAGEFILE = '" + EscapeSql(ds.Tables["tab_person"].Rows[0]["imagefile"].ToString()) + "' where ID='" + EscapeSql(id) + "'";

                        DBFactory.Local.ExecuteNonQuery(System.Data.CommandType.Text, sqltext);

                    }
                    catch (Exception)
                    {
                    }
                }

                node.nodetext = "基本信息";
                node.nodecode = "tab_person";
                node.id = id;
                node.sourceorgan = "";
                node.tablename = "tab_person";
                // Every database value is HTML-encoded. The photo cell spans the four text rows
                // and holds an img tag only when imagefile is non-empty.
                node.info = @"<table class=""rel_info_win""><tr><td>姓名：" + HtmlEncode(ds.Tables["tab_person"].Rows[0]["name"].ToString()) +
                                 @"</td><td rowspan=4>" + (ds.Tables["tab_person"].Rows[0]["imagefile"].ToString() == ""
                                         ? "" : @"<img src=""" + HtmlEncode(ds.Tables["tab_person"].Rows[0]["imagefile"].ToString()) + @"""></img>") +
                                 @"</td></tr><tr><td>身份证：" + HtmlEncode(ds.Tables["tab_person"].Rows[0]["IDCARDNUM"].ToString()) +
                                 @"</td></tr><tr><td>工作单位：" + HtmlEncode(ds.Tables["tab_person"].Rows[0]["workunit"].ToString()) +
                                 @"</td></tr><tr><td>性别：" + HtmlEncode(ds.Tables["tab_person"].Rows[0]["sex"].ToString()) + @"</td></tr></table>";
            }

            return node;
        }
        public DataSet GetBasicData(RequestParams RP)
        {
            DataSet ds = new DataSet();

            string id = RP.RequestForm["id"];

            // This is the same lookup as GetBasicDataNode, but it is keyed by the "id" form field,
            // omits the sex column and does no photo export.
            string sqltext = "select id,NAME,IDCARDNUM,imagefile,workunit,WORKUNITID from tab_person where ID='" + EscapeSql(id) + "'";

            DBFactory.Local.LoadDataSet(sqltext, ds, "tab_person");

            return ds;
        }
        public string GetAttachData(RequestParams RP)
        {
            JObject rss = new JObject();


            Node childnode;
            List<Node> list = new List<Node>();
            Node node = new Node();
            node.nodetext = "";
            node.sourceorgan = "";
            node.id = RP.RequestForm["id"].ToString();

            childnode = this.GetBasicDataNode(RP);
            if (childnode != null) list.Add(childnode);

            // Each section comes from a new GetSearchData instance. The order of these calls is
            // the order of the nodes in the resulting array.
            childnode = (new GetSearchData()).GetPersonWorkUnitNode(RP);
            if (childnode != null) list.Add(childnode);

            childnode = (new GetSearchData()).GetAssetsNode(RP);
            if (childnode != null) list.Add(childnode);

            childnode = (new GetSearchData()).GetPersonJobNode(RP);
            if (childnode != null) list.Add(childnode);

            childnode = (new GetSearchData()).GetPersonFamilymemberNode(RP);
            if (childnode != null) list.Add(childnode);

            childnode = (new GetSearchData()).GetPersonCaseClueNode(RP);
            if (childnode != null) list.Add(childnode);

            childnode = (new GetSearchData()).GetPersonXFNode(RP);
            if (childnode != null) list.Add(childnode);

            childnode = (new GetSearchData()).GetCaseNode(RP);
            if (childnode != null) list.Add(childnode);


            // The result has the shape {"data": [...]}, with one object per node keyed by Node's
            // property names.
            rss.Add("data", JArray.FromObject(list));

            return rss.ToString();
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal; for
            // example, it's becomes it''s. Null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 对HTML文本及属性值进行编码
        /// </summary>
        private static string HtmlEncode(string value)
        {
            if (value == null) return "";
            // The & is replaced first so the entities produced by the later replacements are not
            // encoded again; for example, a<b becomes a&lt;b. Null becomes the empty string.
            return value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")
                        .Replace("\"", "&quot;").Replace("'", "&#39;");
        }

    }
}
