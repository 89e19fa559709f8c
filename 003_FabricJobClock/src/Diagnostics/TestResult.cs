/*
 * Outcome of a diagnostic test: it either passed or failed.
 */
namespace Fabric.JobClock.Diagnostics
{
    public enum TestResult
    {
        Pass,
        Fail
    }
}
