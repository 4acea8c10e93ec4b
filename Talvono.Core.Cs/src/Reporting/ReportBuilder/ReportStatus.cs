namespace Talvono.Core.Cs.Reporting.ReportBuilder;

/// <summary>
/// Report validity status
/// </summary>
public static class ReportStatus
{
    /// <summary>
    /// Failed
    /// </summary>
    public const string Failed = "Failed";

    /// <summary>
    /// Pass
    /// </summary>
    public const string Pass = "Pass";

    /// <summary>
    /// Unknown
    /// </summary>
    public const string Unknown = "Unknown";
}
