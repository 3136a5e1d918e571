namespace Supervision.Search.Thinking.Analyse
{
    /// <summary>
    /// Shared shape for analysers linked to a TASingle host and a TAStartInfo.
    /// </summary>
    interface IThinkingAnalyser
    {
        //承载对象
        TASingle Host { get; set; }
        TAStartInfo StartInfo { get; set; }

    }
}
