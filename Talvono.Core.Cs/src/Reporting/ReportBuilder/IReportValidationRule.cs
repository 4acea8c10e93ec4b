namespace Talvono.Core.Cs.Reporting.ReportBuilder;

/// <summary>
/// A report validation rule
/// </summary>
public interface IReportValidationRule
{
    string Description { get; set; }


    string ExpectedValue { get; set; }

    /// <summary>
    /// Read according to ExpressionTarget, with the result checked against ExpectedValue using
    /// ValueComparisonType.
    /// </summary>
    string Expression { get; set; }

    /// <summary>
    /// The kind of expression
    /// </summary>
    int ExpressionTarget { get; set; }

    bool IsActive { get; set; }

    /// <summary>
    /// Whether this rule applies to stream clients / servers
    /// </summary>
    bool IsStreamingTarget { get; set; }

    string Name { get; set; }

    string ValueComparisonType { get; set; }
}
