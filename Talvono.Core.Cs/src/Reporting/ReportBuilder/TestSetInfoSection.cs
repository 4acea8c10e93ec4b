/*
 * Lists a test set's name, description, sequential flag and test count under a sub-header.
 */
namespace Talvono.Core.Cs.Reporting.ReportBuilder;

public class TestSetInfoSection : IReportSection {
    private readonly int count;

    private readonly ITestSet testSet;

    public TestSetInfoSection(ITestSet testSet, int count) {
        this.testSet = testSet;
        // The count is taken from the caller, not from the test set, and for 5 it prints as "Count
        // :  This set contains 5 tests".
        this.count = count;
    }

    public string Header { get; set; } = "Test Set Details";

    public void Build(ITestCaseReportBuilder builder) {
        var sb = builder.GetBuilder();

        builder.AddSubHeader(Header);
        var ul = builder.AddUnorderedList();
        ul.Add(builder.ItemFactory.CreateString("Name : " + testSet.Name, sb));
        ul.Add(builder.ItemFactory.CreateString("Description : " + testSet.Description, sb));
        ul.Add(builder.ItemFactory.CreateString($"RunSequentially : {testSet.RunSequentially}", sb));
        ul.Add(builder.ItemFactory.CreateString($"Count :  This set contains {count} tests", sb));
    }
}
