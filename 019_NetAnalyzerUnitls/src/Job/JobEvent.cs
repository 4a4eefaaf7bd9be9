/*
 * Declares four delegates sharing one sender-plus-JobEventArgs signature, and an enum with BEGIN,
 * EXCETION and END job event kinds.
 */
namespace NetAnalyzer.Unitls.Job
{
    public delegate void delOnJobComplete(object sender, JobEventArgs e);

    public delegate void delOnJobError(object sender, JobEventArgs e);

    public delegate void delOnJobStart(object sender, JobEventArgs e);

    public delegate void delOutputHandler(object sender, JobEventArgs e);

    /// <summary>
    /// 作业事件类型
    /// </summary>
    public enum JobEventKind { BEGIN, EXCETION, END }
}
