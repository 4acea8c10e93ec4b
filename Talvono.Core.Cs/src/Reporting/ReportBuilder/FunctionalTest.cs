namespace Talvono.Core.Cs.Reporting.ReportBuilder;

/// <summary>
/// All strings start empty rather than null.
/// </summary>
public class FunctionalTest : IFunctionalTest
{
    public bool CompareActualVersusExpected { get; set; }

    public string Description { get; set; } = "";

    public string Name { get; set; } = "";

    public string AdditionalInfo { get; set; } = "";
}
