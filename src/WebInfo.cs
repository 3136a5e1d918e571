/*
 * Static helpers for the web layer. They look up names, relation types and server addresses in the
 * local database through DBFactory.Local, and derive area codes from the "localcode" application
 * setting. Each query embeds its argument as a quoted literal after SqlQuote doubles any single
 * quotes.
 */
using Supervision.DataAccess;
using System.Web.Configuration;

public static class WebInfo
{
    public static string GetNameByID(string idstr)
    {
        // idstr must have at least two characters, or Substring throws; only the "PE" prefix is
        // looked up, so any other prefix returns an empty string.
        string Prefix = idstr.Substring(0, 2);
        string Name = "";
        switch (Prefix)
        {
            case "PE":
                Name = DBFactory.Local.ExecuteScalar("select NAME from TAB_PERSON where ID = '" + SqlQuote(idstr) + "'");
                break;
        }
        return Name;
    }

    public static string GetRelationKind(string affairid)
    {
        return DBFactory.Local.ExecuteScalar("select AFFAIRTYPE from TAB_AFFAIR where ID = '" + SqlQuote(affairid) + "'");
    }

    public static string GetSourceTable(string affairid)
    {
        // Affair types are matched exactly. An unlisted type, or an affair for which the lookup
        // yields no value, leaves the result empty.
        string relationkind = GetRelationKind(affairid);
        string SourceTableName = "";
        switch (relationkind)
        {
            case "行受贿":
                SourceTableName = "TAB_P_BRIBERY";
                break;
            case "家属":
                SourceTableName = "TAB_P_FAMILYMEMBER";
                break;
            case "行政执法":
                SourceTableName = "TAB_S_LAWEXECUTION";
                break;                      
            case "行政许可":
                SourceTableName = "TAB_S_ADMINAPPROVAL";
                break;
            case "行政处罚":
                SourceTableName = "TAB_S_ADMINPENALTY";
                break;
            case "工程招投标":
                SourceTableName = "TAB_S_PROJECTS";
                break;
            case "政府采购":
                SourceTableName = "TAB_S_GOVSTOCK";
                break;
            case "土地招牌挂":
                SourceTableName = "TAB_S_LANDTRADE";
                break;
            case "产权交易":
                SourceTableName = "TAB_S_PROPERTYRIGHTDEALING";
                break;
            case "审计信息":
                SourceTableName = "TAB_S_AUDITINFO";
                break;
            case "重点建设":
                SourceTableName = "TAB_S_DRCPROJECT";
                break;
            case "专项资金":
                SourceTableName = "TAB_S_FINANCIALINFO";
                break;
            case "社会热点":
                SourceTableName = "TAB_S_HOTINFO";
                break;
        }
        return SourceTableName;
    }

    /// <summary>
    /// 获取ip地址
    /// </summary>
    /// <param name="areacode"></param>
    /// <returns></returns>
    public static string GetServerIP(string areacode)
    {
        // Only six-character codes are looked up; any other length returns an empty string without
        // a query, and a null areacode throws here.
        if (areacode.Length == 6)
        {
             return DBFactory.Local.ExecuteScalar("select WEBADDRESS from TAB_ORGAN where CODE = '" + SqlQuote(areacode) + "'");
        }
        else 
        {
            return "";
        }
    }

    /// <summary>
    /// 取得本地编码
    /// </summary>
    public static string LocalAreaCode
    {
        get
        {
            // A missing localcode setting makes this throw rather than return an empty code.
            return WebConfigurationManager.AppSettings["localcode"].ToString();
        }
    }

    /// <summary>
    /// 取得上级编码，规则如下
    /// 1.以行政区划为基础。
    /// 2.市级反馈单位，省直接反馈省本级。
    /// 3.如果是省级指因所有省级反馈至指总局编码330000.
    /// </summary>
    public static string SuperiorCode
    {
        get
        {
            // localcode must have at least six characters, read as three pairs. Example: "330102"
            // has a nonzero last pair and yields "330100". "330100" ends in "00" and yields the
            // fixed "330000", whatever its first two digits. "330000" has "00" in the middle pair
            // and yields an empty string.
            string localcode = WebConfigurationManager.AppSettings["localcode"].ToString();
            string p = localcode.Substring(0, 2);
            string city = localcode.Substring(2, 2);
           
            string com = localcode.Substring(4, 2);
            if (city == "00")
                return "";  //属于省级机关，没有上级机关。
            else if (com == "00")
                return "330000"; //市级机关，全部上报省总局。
            else
                return p + city + "00";
        }
    }

    /// <summary>
    /// Uses the same quoting as the other queries: single quotes are doubled, and null is returned
    /// unchanged.
    /// </summary>
    private static string SqlQuote(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }
}
