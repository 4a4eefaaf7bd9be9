/*
 * Contract for work started by one parameterless Run call, returning nothing.
 */
namespace NetAnalyzer.Unitls.Job
{
    public interface IJob
    {
        void Run();
    }
}
