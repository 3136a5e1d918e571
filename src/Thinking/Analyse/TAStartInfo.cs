/*
 * Carries the parameters one analysis step starts from: which thinking run, which person, and the
 * step's level and index. Clone makes an independent copy for a child step by copying every public
 * property through reflection.
 */
using System;

namespace Supervision.Search.Thinking.Analyse
{
    /// <summary>
    /// 析数据体。
    /// </summary>
    public class TAStartInfo
    {
        private string thinkingID;
        private string name;
        private string personID;
        private string personName;

        private string source;

        private int level;
        private int index;

        /// <summary>
        /// 线索ID。
        /// </summary>
        public string ThinkingID
        {
            get { return thinkingID;}
            set { thinkingID = value;}
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string PersonID
        {
            get { return personID; }
            set { personID = value; }
        }

        public string PersonName
        {
            get { return personName; }
            set { personName = value; }
        }

        public string Source
        {
            get { return source; }
            set { source = value; }
        }

        /// <summary>
        /// 线索变量等级
        /// </summary>
        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// Because the copy is made by reflection, a property added later is copied without changes
        /// here, provided it has a public getter and setter; a public property without a setter
        /// makes SetValue throw. Strings are immutable, so changing a property on the copy does not
        /// affect the original.
        /// </summary>
        public TAStartInfo Clone()
        {
            TAStartInfo tai = new TAStartInfo();
            System.Reflection.PropertyInfo[] properties = GetType().GetProperties();

            foreach (System.Reflection.PropertyInfo property in properties)
            {
                property.SetValue(tai, property.GetValue(this, null), null);
            }

            return tai;
        }
    }
}
