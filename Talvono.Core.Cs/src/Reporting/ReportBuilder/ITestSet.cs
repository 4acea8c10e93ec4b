namespace Talvono.Core.Cs.Reporting.ReportBuilder;

/// <summary>
/// A container for a list of client tests
/// </summary>
public interface ITestSet
{
    /// <summary>
    /// Descriptive data about this test set
    /// </summary>
    string Description { get; set; }

    /// <summary>
    /// {Heading}:{SubHeading}:{Body}
    /// </summary>
    string AdditionalInfo { get; set; }

    /// <summary>
    /// The name of the test set
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Whether to execute the tests one at a time or in parallel
    /// </summary>
    bool RunSequentially { get; set; }
}
