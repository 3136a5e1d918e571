using System.Collections.Specialized;
using System.Web;

namespace Supervision.Common.Web
{
    /// <summary>
    /// 页面请求的参数，由调用的页面填写
    /// </summary>
    public class RequestParams
    {
        /// <summary>
        /// 提交的表单值
        /// </summary>
        public NameValueCollection RequestForm;

        public HttpCookieCollection Cookies;

        /// <summary>
        /// 网站根目录
        /// </summary>
        public string ServerRoot;
    }
}

namespace Supervision.Common
{
    /// <summary>
    /// Cookie 名称
    /// </summary>
    public enum EnumCookiesName
    {
        AccessLevel
    }
}
