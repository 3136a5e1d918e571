/*
 * Declares the plugin shown as 行政审批信息; as an AnalysePluginBase, its Run executes DoWork on a new
 * thread.
 */
using System.Linq;
using Supervision.Search.Thinking.Analyse;
using Supervision.Search.Thinking.Common;

namespace Supervision.Search.Thinking.Analyse.AnalysePlugin
{
    [AnalyserPlugin("行政审批信息")]
    public class XZSP :AnalysePluginBase
    {
        protected override void DoWork()
        {
            string sql = "select from tab_s_hzprojects";
        }
    }
}
