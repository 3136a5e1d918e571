/*
 * Carries a view's position as plain get/set properties: the chain id, the start person, the level
 * and the index within that level, with no checks on any value.
 */
using System;

namespace Supervision.Search.Thinking.View
{
    public class ViewInfo
    {
        private string thinkingID;
        /// <summary>
        /// 线索串标识
        /// </summary>
        public string ThinkingID
        {
            get { return thinkingID; }
            set { thinkingID = value; }
        }

        private string personID;
        /// <summary>
        /// 视图的起点人员ID
        /// </summary>
        public string PersonID
        {
            get { return personID; }
            set { personID = value; }
        }

        private int level;
        /// <summary>
        /// 视图层代
        /// </summary>
        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        /// <summary>
        /// Level and Index stay 0 until set; no range is enforced.
        /// </summary>
        private int index;
        /// <summary>
        /// 在同层代中的索引
        /// </summary>
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
    }
}
