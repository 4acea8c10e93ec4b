/*
 * Turns a finished functional test result into an ordered list of validation rows, with pass, fail
 * and ignored counts and an overall status colour for display. The four public Init overloads
 * (unary, client streaming, server streaming, duplex) unpack the same four values and forward them
 * to the private Init, which rebuilds ValidationResults from scratch. Rows are added as passed
 * rule results first, then a synthetic response comparison row when comparison is enabled, then
 * failed and then ignored results. The counts are taken from the rebuilt list, so the comparison
 * row is counted too.
 */
using System.Collections.ObjectModel;
using Talvono.Core;
using Talvono.Core.Cs.Diff;
using Talvono.Core.Infra.Actors;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc.FuncTest;
using Microsoft.FSharp.Core;
using Talvono.Messages;

namespace Talvono.ViewModels.Tabs.Grpc.FuncTest;

public class TestResultsViewModel : ViewModelBase
{
    private string _name = "";
    private Diff _diff;

    private int _failedCount;
    private int _ignoredCount;
    private int _passCount;
    private FuncTestStatus _overallStatus = FuncTestStatus.Draft;

    public ObservableCollection<ValidationResultViewModel> ValidationResults { get; } = [];

    public string Name
    {
        get => _name;
        set => this.RaiseAndSetIfChanged(ref _name, value);
    }


    public int IgnoredCount
    {
        get => _ignoredCount;
        private set => this.RaiseAndSetIfChanged(ref _ignoredCount, value);
    }

    public int FailedCount
    {
        get => _failedCount;
        private set => this.RaiseAndSetIfChanged(ref _failedCount, value);
    }

    public int PassCount
    {
        get => _passCount;
        private set => this.RaiseAndSetIfChanged(ref _passCount, value);
    }

    public FuncTestStatus OverallStatus
    {
        get => _overallStatus;
        private set
        {
            this.RaiseAndSetIfChanged(ref _overallStatus, value);
            // OverallStatusColor is computed and has no setter, so its change notification has to
            // be raised here whenever the status changes.
            this.RaisePropertyChanged(nameof(OverallStatusColor));
        }
    }

    /// <summary>
    /// Passed maps to the ok colour, Failed to the error colour, and every other status, including
    /// the initial Draft, to the disabled colour.
    /// </summary>
    public string OverallStatusColor => OverallStatus == FuncTestStatus.Passed
        ? Colors.ok
        : OverallStatus == FuncTestStatus.Failed
            ? Colors.error
            : Colors.disabled;

    public Diff Diff
    {
        get => _diff;
        set => this.RaiseAndSetIfChanged(ref _diff, value);
    }

    public void Init(FuncTestResultClientStreaming testResult)
    { 
        Init(testResult.TestData, testResult.Status, testResult.ValidationResult, testResult.ComparisonResult);
    }

    public void Init(FuncTestResultServerStreaming testResult)
    {
        Init(testResult.TestData, testResult.Status, testResult.ValidationResult, testResult.ComparisonResult);
    }

    public void Init(FuncTestResultDuplexStreaming testResult)
    {
        Init(testResult.TestData, testResult.Status, testResult.ValidationResult, testResult.ComparisonResult);
    }
    
    /// <summary>
    /// Shared by all Init overloads; calling it again replaces every row and count from the earlier
    /// call.
    /// </summary>
    private void Init(FuncTestDataParams testData,
        FuncTestStatus status,
        FuncTestValidationResult[] validationResults,
        FSharpOption<Diff> comparisonResult)
    {
        OverallStatus = status;
        Name = testData.Details.Name;

        // Clearing first keeps repeated Init calls from piling rows from several runs into one
        // list.
        ValidationResults.Clear();
        foreach (var result in validationResults.Where(t => t.Status == FuncTestValidationStatus.Passed))
        {
            ValidationResults.Add(new ValidationResultViewModel(result));
        }

        // Expects comparisonResult to hold a value whenever the test's validations enable response
        // comparison.
        if (testData.Validations.CanCompareResponses)
        {
            var diff = comparisonResult.Value;
            Diff = diff;
            // Only sections whose status is not Same count as diffs. For example, 5 sections with
            // 2 changed give "Diffs found : 2" and a Failed row, while 0 changed gives a Passed
            // row.
            var diffCount = diff.Sections.Count(s => s.Status != DiffStatus.Same);
            // The command captures this run's diff and opens it in a child window titled with the
            // test name, labelled Expected and Actual.
            var showDiffCmd = CreateCommand(() =>
            {
                GlobalHub.publish(new OpenChildWindowMessage(new DiffTabViewModel($"{Name} diff", diff, "Expected", "Actual")));
            });

            var diffStatus = diffCount == 0 ? FuncTestValidationStatus.Passed : FuncTestValidationStatus.Failed;
            var diffValidation = new ValidationResultViewModel("Compare Actual vs Expected response", $"Diffs found : {diffCount}",
                diffStatus,
                showDiffCmd);
            ValidationResults.Add(diffValidation);
        }

        foreach (var result in validationResults.Where(t => t.Status == FuncTestValidationStatus.Failed))
        {
            ValidationResults.Add(new ValidationResultViewModel(result));
        }

        foreach (var result in validationResults.Where(t => t.Status == FuncTestValidationStatus.Ignored))
        {
            ValidationResults.Add(new ValidationResultViewModel(result));
        }

        // Counting the view-model list rather than the raw array includes the comparison row. For
        // example, 3 passed rules plus a diff with no changes gives PassCount 4.
        PassCount = ValidationResults.Count(t => t.Status == FuncTestValidationStatus.Passed);
        FailedCount = ValidationResults.Count(t => t.Status == FuncTestValidationStatus.Failed);
        IgnoredCount = ValidationResults.Count(t => t.Status == FuncTestValidationStatus.Ignored);
    }

    public void Init(FuncTestResultUnary testResult)
    {
        Init(testResult.TestData, testResult.Status, testResult.ValidationResult, testResult.ComparisonResult);
    }
}
