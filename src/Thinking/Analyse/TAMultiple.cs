/*
 * Declares an internal class whose only member is an empty constructor.
 */
namespace Supervision.Search.Thinking.Analyse
{
    /// <summary>
    /// 多人批量分析
    /// </summary>
    internal class TAMultiple
    {
        public TAMultiple()
        {
        }
    }
}
