namespace Talvono.Core.Cs.Reporting.ReportBuilder;

/// <summary>
/// Strings start empty. ExpressionTarget is a plain int, not an enum.
/// </summary>
public class ReportValidationRule : IReportValidationRule
{
    public string Description { get; set; } = "";

    public string ExpectedValue { get; set; } = "";

    public string Expression { get; set; } = "";

    public int ExpressionTarget { get; set; }

    public bool IsActive { get; set; }

    public bool IsStreamingTarget { get; set; }

    public string Name { get; set; } = "";

    public string ValueComparisonType { get; set; } = "";
}
