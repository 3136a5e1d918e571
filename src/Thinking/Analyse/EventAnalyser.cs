/*
 * Declares an internal class whose only member is an empty constructor.
 */
namespace Supervision.Search.Thinking.Analyse
{
    /// <summary>
    /// 对事件的分析
    /// </summary>
    internal class EventAnalyser
    {
        public EventAnalyser()
        {

        }
    }
}
