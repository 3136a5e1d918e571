/*
 * Defines the analyser contract (person ID, start info and host) and the AnalyserPlugin attribute
 * that gives each plugin class its display name.
 */
using System;
using Supervision.Search.Thinking.Common;
using Supervision.DataAccess;

using Supervision.Search.Thinking.Analyse.AnalysePlugin;


namespace Supervision.Search.Thinking.Analyse
{
    /// <summary>
    /// 分析器接口
    /// </summary>
    public interface IThinkingAnalyser
    {
        /// <summary>
        /// 人物ID
        /// </summary>
        string PersonID { get; set; }

        /// <summary>
        /// 基础信息
        /// </summary>
        TAStartInfo StartInfo { get; set; }

        /// <summary>
        /// 主人
        /// </summary>
        TASingle Host { get; set; }
    }
}

namespace Supervision.Search.Thinking.Common
{
    #region 属性相关

    /// <summary>
    /// 插件显示名，提供中文名字
    /// </summary>
    public class AnalyserPluginAttribute : Attribute
    {
        private string _pluginName;

        public string PluginName
        {
            get { return _pluginName; }
            set { _pluginName = value; }
        }

        /// <summary>
        /// The positional argument of [AnalyserPlugin("…")] arrives here and is read back through
        /// PluginName; for example, AssetInfo carries 人物资产信息.
        /// </summary>
        public AnalyserPluginAttribute(string name)
        {
            this.PluginName = name;

        }
    }
    #endregion
}
