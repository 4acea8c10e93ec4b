namespace Talvono.Core.Cs.Reporting;

/// <summary>
/// Represent a test case run
/// </summary>
public interface ITestCaseRun
{
    /// <summary>
    /// Initialize the run
    /// </summary>
    Task Initialize();

    /// <summary>
    /// Start the run
    /// </summary>
    ValueTask<RunInfo> Start();

    /// <summary>
    /// Stop the run
    /// </summary>
    Task<bool> Stop();

    /// <summary>
    /// Shutdown the run
    /// </summary>
    Task Shutdown();

    /// <summary>
    /// Returned by Start. Status is a free-form string, and TestResult is untyped, so readers must
    /// know its concrete type.
    /// </summary>
    public class RunInfo
    {
        /// <summary>
        /// Total elapsed since the start of the run
        /// </summary>
        public TimeSpan Elapsed { get; set; }

        /// <summary>
        /// An error detected during the run
        /// </summary>
        public Exception Error { get; set; }

        /// <summary>
        /// Whether the test is a perf test
        /// </summary>
        public bool IsPerfTest { get; set; }

        /// <summary>
        /// The test run status
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// The test case id
        /// </summary>
        public long TestId { get; set; }

        /// <summary>
        /// The name of the test case
        /// </summary>
        public string TestName { get; set; }

        /// <summary>
        /// The result of the run
        /// </summary>
        public object TestResult { get; set; }
    }
}
