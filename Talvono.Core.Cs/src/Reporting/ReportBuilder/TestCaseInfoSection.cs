/*
 * Lists a test case's name, description, scenario and comparison flag under a sub-header.
 */
namespace Talvono.Core.Cs.Reporting.ReportBuilder;

public class TestCaseInfoSection : IReportSection {
    private readonly ITestInfo funcTest;

    public TestCaseInfoSection(ITestInfo funcTest) {
        this.funcTest = funcTest;
    }

    public string Header { get; set; } = "Test Case Details";

    public void Build(ITestCaseReportBuilder builder) {
        var sb = builder.GetBuilder();

        builder.AddSubHeader(Header);
        var ul = builder.AddUnorderedList();
        // Null text fields print as empty after the label, since concatenation treats null as
        // empty. The flag prints as True or False.
        ul.Add(builder.ItemFactory.CreateString("Name : " + funcTest.Name, sb));
        ul.Add(builder.ItemFactory.CreateString("Description : " + funcTest.Description, sb));
        ul.Add(builder.ItemFactory.CreateString("Test Scenario : " + funcTest.AdditionalInfo, sb));
        ul.Add(builder.ItemFactory.CreateString(
            $"Compare actual vs expected : {funcTest.CompareActualVersusExpected}", sb));
    }
}
