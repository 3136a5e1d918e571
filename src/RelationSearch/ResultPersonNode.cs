
/*
 * Carries one search-result node as public fields: its id, its parent's id, the key of its
 * relation to that parent and a linked business id. The one-argument constructor sets only ID and
 * leaves the other three null.
 */
namespace Supervision.Search.RelationSearch
{
    /// <summary>
    ///     检索结果数据
    /// </summary>
    public class ResultPersonNode
    {
        /// <summary>
        /// 节点id
        /// </summary>
        public string ID;

        /// <summary>
        /// 节点父id
        /// </summary>
        public string ParentID;

        /// <summary>
        /// 与父节点关系键值
        /// </summary>
        public string RelationPKey;

        /// <summary>
        /// 关联业务ID
        /// </summary>
        public string AffairID;

        public ResultPersonNode(string id)
        {
            ID = id;
        }

        public ResultPersonNode(string id, string parentid, string relationpkey, string affairid)
        {
            ID = id;
            ParentID = parentid;
            RelationPKey = relationpkey;
            AffairID = affairid;
        }
    }
}
