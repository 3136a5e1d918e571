/*
 * Base class for plugins that gather one person's data into a DataSetThinking. Each instance gets
 * DBFactory.Local and its own empty DataSource. The caller sets Analyser, StartInfo, Level and
 * Index, then Run starts DoWork on a new thread and returns at once. Subclasses build queries with
 * SqlText-escaped values, fill DataSource tables and save them through DB.
 */
using System;
using System.Collections.Generic;
using Supervision.Search.Thinking.Common;
using Supervision.DataAccess;
using System.Threading;

namespace Supervision.Search.Thinking.Analyse.AnalysePlugin
{
    public abstract class AnalysePluginBase
    {

        public List<AnalysePluginBase> SubPlugins = null;

        #region 属性
        private PersonAnalyser _analyser;
        
        public PersonAnalyser Analyser
        {
            get { return _analyser; }
            set { _analyser = value; }
        }

        private TAStartInfo _startInfo;

        public TAStartInfo StartInfo
        {
            get { return _startInfo; }
            set { _startInfo = value; }
        }

        private DBFactory _db;

        public DBFactory DB
        {
            get { return _db; }
            set { _db = value; }
        }

        private DataSetThinking _dataSource;

        public DataSetThinking DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        /// <summary>
        /// Names the DataSource table that GetPropValue and SetPropValue use; it must hold a
        /// DataSetThinking table name before they are called.
        /// </summary>
        private string _defaultTable;
        protected string DefaultTable
        {
            get { return _defaultTable; }
            set { _defaultTable = value; }
        }
        #endregion
        /// <summary>
        /// Level and Index are copied from StartInfo by PersonAnalyser and written to nlevel and
        /// nindex by PersonBasicInfo.
        /// </summary>
        private int _level;

        public int Level
        {
            get { return _level; }
            set { _level = value; }
        }

        private int _index;

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        private AnalysePluginBase _parentPlugin;

        public AnalysePluginBase ParentPlugin
        {
            get { return _parentPlugin; }
            set { _parentPlugin = value; }
        }

        public AnalysePluginBase()
        {
            SubPlugins = new List<AnalysePluginBase>();
            DB = DBFactory.Local;
            DataSource = new DataSetThinking();
        }

        /// <summary>
        /// No handle to the thread is kept, so a caller cannot wait for DoWork to finish.
        /// </summary>
        public virtual void Run()
        {
            Thread thread=new Thread(DoWork);
            thread.Start();
        }

        /// <summary>
        /// getvaluetool
        /// </summary>
        protected T GetPropValue<T>(string propName)
        {
            // Only the first row is read, and an empty table gives default(T), e.g. 0 for int. The
            // cell is cast straight to T, so a DBNull cell or a value of another type throws
            // InvalidCastException.
            T result = default(T);
            if (DataSource.Tables[DefaultTable].Rows.Count > 0)
            {
                result = (T)DataSource.Tables[DefaultTable].Rows[0][propName];
            }
            return result;
        }

        protected void SetPropValue<T>(string propName, T value)
        {
            // Writes the first row only and does nothing when the table is empty.
            if (DataSource.Tables[DefaultTable].Rows.Count > 0)
            {
                DataSource.Tables[DefaultTable].Rows[0][propName] = value;
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        protected static string SqlText(string value)
        {
            // Doubles each single quote so the value can sit inside '…' in SQL, e.g. it's becomes
            // it''s; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        protected abstract void DoWork();
    }
}
