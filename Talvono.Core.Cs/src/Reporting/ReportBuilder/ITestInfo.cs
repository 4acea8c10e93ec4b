namespace Talvono.Core.Cs.Reporting.ReportBuilder;

/// <summary>
/// All the tests within a test set
/// </summary>
public interface ITestInfo
{
    /// <summary>
    /// Whether the expected value should be compared to the actual value
    /// </summary>
    bool CompareActualVersusExpected { get; set; }

    /// <summary>
    /// Descriptive data about this test
    /// </summary>
    string Description { get; set; }

    /// <summary>
    /// A name that identifies this test
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// {Heading}:{SubHeading}:{Body}
    /// </summary>
    string AdditionalInfo { get; set; }
}
