/*
 * Runs the analysis for one person. Run stores the start info, then calls SearchPerson, which
 * passes that same start info to a new PersonAnalyser and runs it, and then calls SearchEvent. The
 * class also exposes the person-clue table name as a public constant.
 */
namespace Supervision.Search.Thinking.Analyse
{
    public class TASingle
    {
        /// <summary>
        /// 人物关联线索表
        /// </summary>
        public const string _TABLE_PERSONCLUE = "t_thinking_personclue";

        public void Run(TAStartInfo startInfo)
        {
            StartInfo = startInfo;
            SearchPerson();//人员部分
            SearchEvent();//事件部分
        }

        private TAStartInfo _startInfo;
        public TAStartInfo StartInfo
        {
            get { return _startInfo; }
            set { _startInfo = value; }
        }

        private void SearchPerson() 
        {
            PersonAnalyser pa = new PersonAnalyser();
            pa.StartInfo = this.StartInfo;
            pa.Run();
        }
        private void SearchEvent() { }
    }
}
