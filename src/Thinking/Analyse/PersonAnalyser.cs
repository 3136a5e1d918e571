/*
 * Runs the per-person plugins for one analysis step. Run() creates PersonBasicInfo and FamilyInfo,
 * copies Level and Index from StartInfo to each, and starts them through the internal Run, which
 * attaches this analyser and the start info first.
 */
using System;
using Supervision.Search.Thinking.Analyse.AnalysePlugin;
using Supervision.Search.Thinking.Common;

namespace Supervision.Search.Thinking.Analyse
{
    public class PersonAnalyser : IThinkingAnalyser
    {
        #region 属性
        private string _personID;

        public string PersonID
        {
            get { return _personID; }
            set { _personID = value; }
        }

        private TAStartInfo _startInfo;

        public TAStartInfo StartInfo
        {
            get { return _startInfo; }
            set { _startInfo = value; }
        }

        private TASingle _host;

        public TASingle Host
        {
            get { return _host; }
            set { _host = value; }
        }
        #endregion


        /// <summary>
        /// Analyser and StartInfo are set before plugin.Run because DoWork reads StartInfo on the
        /// new thread.
        /// </summary>
        internal void Run(AnalysePlugin.AnalysePluginBase plugin, TAStartInfo startInfo)
        {
            plugin.Analyser = this;
            plugin.StartInfo = startInfo;
            plugin.Run();
        }

        /// <summary>
        /// StartInfo must be set beforehand. Both plugins run on their own threads, so this returns
        /// before either finishes, and they may finish in any order.
        /// </summary>
        public void Run()
        {
            //分析人物自身的基本信息
            PersonBasicInfo pbi = new PersonBasicInfo();
            pbi.Level = this.StartInfo.Level;
            pbi.Index = this.StartInfo.Index;
            Run(pbi, StartInfo);
            //分析人物家庭信息
            FamilyInfo pfi = new FamilyInfo();
            pfi.Level = this.StartInfo.Level;
            pfi.Index = this.StartInfo.Index;
            Run(pfi, StartInfo);
        }
    }
}
