namespace Talvono.Core.Cs.Reporting.ReportBuilder;

/// <summary>
/// All strings start empty rather than null.
/// </summary>
public class ReportTestSet : ITestSet
{
    public string Description { get; set; } = "";

    public string AdditionalInfo { get; set; } = "";

    public string Name { get; set; } = "";

    public bool RunSequentially { get; set; }
}
