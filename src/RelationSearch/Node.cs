/*
 * Holds the display data for one node of the relation tree: text, backend code, id, sourceorgan,
 * tooltip HTML, tag and table name. Each is a plain get/set property over a private field. Search
 * fills these in and serializes lists of nodes with JArray.FromObject, which uses the property
 * names as the JSON keys, so renaming a property changes the JSON the client receives.
 */
namespace Supervision.Search.RelationSearch
{
    /// <summary>
    /// 节点
    /// </summary>
    public class Node
    {
        private string _nodetext;

        /// <summary>
        /// 节点显示文字
        /// </summary>
        public string nodetext
        {
            get { return _nodetext; }
            set { _nodetext = value; }
        }
        private string _nodecode;

        /// <summary>
        /// 节点相应后台CODE
        /// </summary>
        public string nodecode
        {
            get { return _nodecode; }
            set { _nodecode = value; }
        }
        private string _id;

        /// <summary>
        /// 节点ID
        /// </summary>
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _sourceorgan;

        /// <summary>
        /// 案件来源单位ID
        /// </summary>
        public string sourceorgan
        {
            get { return _sourceorgan; }
            set { _sourceorgan = value; }
        }

        private string _info;

        /// <summary>
        /// 节点提示文字
        /// </summary>
        public string info
        {
            get { return _info; }
            set { _info = value; }
        }

        private string _tag;
      public string tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

      private string _tablename;

      public string tablename
      {
          get { return _tablename; }
          set { _tablename = value; }
      }

    }
}
