namespace Talvono.Core.Cs.Reporting;

/// <summary>
/// Represents a rule execution status
/// </summary>
public enum RuleExecutionStatus
{
    /// <summary>
    /// The explicit numbers keep values stable if statuses are stored or compared as integers.
    /// </summary>
    Pass = 0,

    Fail = 1,

    Ignored = 2,
}
