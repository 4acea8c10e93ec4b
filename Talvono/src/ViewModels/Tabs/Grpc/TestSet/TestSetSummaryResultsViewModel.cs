/*
 * Summarises a test set run from its entries' results into pass, fail and ignored counts, an
 * overall status and one ordered list of results. Reset clears everything before a run; Init then
 * fills the summary and gives every entry without a result an empty placeholder named after it.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.ViewModels.Tabs.Grpc.FuncTest;

namespace Talvono.ViewModels.Tabs.Grpc.TestSet;

public class TestSetSummaryResultsViewModel : ViewModelBase
{
    private int _failedCount;
    private int _ignoredCount;
    private TestSetStatus _overallStatus;
    private int _passCount;
    private string _name = "";
    private TestResultsViewModel? _selectedTestResult;

    public TestResultsViewModel? SelectedTestResult
    {
        get => _selectedTestResult;
        set => RaiseAndSetIfChanged(ref _selectedTestResult, value);
    }

    public TestSetStatus OverallStatus
    {
        get => _overallStatus;
        set => RaiseAndSetIfChanged(ref _overallStatus, value);
    }

    public int IgnoredCount
    {
        get => _ignoredCount;
        set => RaiseAndSetIfChanged(ref _ignoredCount, value);
    }

    public int FailedCount
    {
        get => _failedCount;
        set => RaiseAndSetIfChanged(ref _failedCount, value);
    }

    public int PassCount
    {
        get => _passCount;
        set => RaiseAndSetIfChanged(ref _passCount, value);
    }

    public string Name
    {
        get => _name;
        set => RaiseAndSetIfChanged(ref _name, value);
    }

    public void Reset()
    {
        OverallStatus = TestSetStatus.Unknown;
        AllResults.Clear();
        PassCount = 0;
        FailedCount = 0;
        IgnoredCount = 0;
        SelectedTestResult = null;
}

    public void Init(string name, FuncTestSelection[] testSelections)
    {
        Name = name;
        // Entries that were run are listed by status, then by name.
        var testSelectionsWithResult = testSelections
            .Where(t => t.Results != null)
            .OrderBy(t => t.Results.OverallStatus)
            .ThenBy(t => t.Name)
            .ToArray();

        PassCount = testSelectionsWithResult.Count(r => r.Results.OverallStatus == FuncTestStatus.Passed);
        FailedCount = testSelectionsWithResult.Count(r => r.Results.OverallStatus == FuncTestStatus.Failed);
        // Ignored counts every entry that neither passed nor failed, including entries not run:
        // with 5 entries, 2 passed and 1 failed, 2 are ignored.
        IgnoredCount = testSelections.Length - PassCount - FailedCount;

        // Any failure makes the set fail; if every entry is ignored, which includes an empty set,
        // the status stays unknown.
        if (_failedCount > 0)
            OverallStatus = TestSetStatus.Failed;
        else if (_ignoredCount == testSelections.Length)
            OverallStatus = TestSetStatus.Unknown;
        else
            OverallStatus = TestSetStatus.Passed;

        AllResults.Clear();

        foreach (var selection in testSelectionsWithResult)
            AllResults.Add(selection.Results);

        // Placeholders are written back into the entries, so every entry has Results after this
        // call and the placeholders come after the run entries in the list.
        foreach (var selection in testSelections.Where(t => t.Results == null))
        {
            selection.Results = new TestResultsViewModel { Name = selection.Name} ;
            AllResults.Add(selection.Results);
        }
    }

    public ObservableCollection<TestResultsViewModel> AllResults { get; } = new();
}
