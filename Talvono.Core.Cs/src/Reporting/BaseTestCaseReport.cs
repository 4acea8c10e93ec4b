using System.Collections.ObjectModel;
using Talvono.Core.Cs.Reporting.ReportBuilder;

namespace Talvono.Core.Cs.Reporting;

/// <summary>
/// A test case report built from a template the subclass fills. The report is built once: Generate
/// and Show give that same text every time. A config gives the test's details under the keys below;
/// its other entries are summary lines, after the status.
/// </summary>
public abstract class BaseTestCaseReport : ITestCaseReport
{
    public const string NameKey = "Name";
    public const string DescriptionKey = "Description";
    public const string ScenarioKey = "Test Scenario";
    public const string CompareKey = "Compare actual vs expected";

    private static readonly string[] TestKeys = [NameKey, DescriptionKey, ScenarioKey, CompareKey];

    private readonly string _status;
    private readonly IHtmlReportVisualizer? _reporter;
    private string? _html;

    protected IFunctionalTest test;
    protected FuncTestCallResult? testResult;
    protected Exception? error;
    protected IFunctionalTestParameter testParameters;
    protected IEnumerable<KeyValuePair<string, string>> summaryItems;

    /// <summary>
    /// test: filled from the config by Initialize(config).
    /// </summary>
    protected BaseTestCaseReport(string status, FunctionalTest test, FuncTestCallResult testResult, Exception? error,
        IFunctionalTestParameter testParameters, IHtmlReportVisualizer? reporter)
        : this(status, testResult, error, testParameters, reporter)
    {
        this.test = test;
    }

    protected BaseTestCaseReport(string status, FuncTestCallResult testResult, Exception? error,
        IFunctionalTestParameter testParameters, IHtmlReportVisualizer? reporter)
    {
        _status = status;
        _reporter = reporter;
        test = new FunctionalTest();
        this.testResult = testResult;
        this.error = error;
        this.testParameters = testParameters;
        summaryItems = [new("Status", status)];
    }

    public abstract Task Initialize();

    /// <summary>
    /// The test's details and the summary lines from config.
    /// </summary>
    protected Task Initialize(ReadOnlyDictionary<string, string>? config)
    {
        config ??= new(new Dictionary<string, string>());
        var details = TestOf(config);
        test.Name = details.Name;
        test.Description = details.Description;
        test.AdditionalInfo = details.AdditionalInfo;
        test.CompareActualVersusExpected = details.CompareActualVersusExpected;
        summaryItems = [new("Status", _status), .. config.Where(c => !TestKeys.Contains(c.Key))];
        return Task.CompletedTask;
    }

    protected abstract ReportTemplate? GetReportTemplate();

    /// <summary>
    /// The test a config describes.
    /// </summary>
    public static FunctionalTest TestOf(IReadOnlyDictionary<string, string> config) => new()
    {
        Name = config.GetValueOrDefault(NameKey, ""),
        Description = config.GetValueOrDefault(DescriptionKey, ""),
        AdditionalInfo = config.GetValueOrDefault(ScenarioKey, ""),
        CompareActualVersusExpected = config.GetValueOrDefault(CompareKey) == bool.TrueString,
    };

    /// <summary>
    /// The report's HTML; initializes the report first when it is not yet.
    /// </summary>
    public string Generate()
    {
        if (_html is not null) return _html;
        Initialize().GetAwaiter().GetResult();
        var template = GetReportTemplate();
        if (template is null) return _html = "";
        template.Build(_status);
        return _html = template.GetBuilder().ToString();
    }

    /// <summary>
    /// Hands the report to the visualizer given at construction.
    /// </summary>
    public async Task<IHtmlReportVisualizer> Show()
    {
        var reporter = _reporter ?? throw new InvalidOperationException("The report has no visualizer");
        reporter.HtmlContent = Generate();
        reporter.ReportTitle = test.Name is { Length: > 0 } name ? name : "Test Report";
        await reporter.Initialize();
        reporter.Show();
        return reporter;
    }
}
