/*
 * One row in a test results list, holding a label, a status, error text and a status colour. Rows
 * built from a rule's validation result keep CanShow false. Rows built from explicit values with a
 * command set CanShow true; TestResultsViewModel uses these for the response comparison row.
 */
using System.Windows.Input;
using Talvono.Core;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.ViewModels.Tabs.Grpc.FuncTest;

public class ValidationResultViewModel : ViewModelBase
{
    private string _error;
    private string _label;
    private FuncTestValidationStatus _status;

    public ValidationResultViewModel(FuncTestValidationResult result)
    {
        _label = result.Rule.Label;
        _status = result.Status;
        // Error becomes null when readOption yields null; otherwise it takes the message of the
        // wrapped error.
        _error = result.Error.readOption()?.Message;
        // These rows keep CanShow false, and their command throws an exception if it is invoked.
        ShowCommand = CreateCommand(() => throw new Exception("empty command"));
    }

    public ValidationResultViewModel(string label, string error, FuncTestValidationStatus status,
        ICommand showCommand)
    {
        _label = label;
        _status = status;
        _error = error;
        CanShow = true;
        ShowCommand = showCommand;
    }

    public bool CanShow { get; }

    public ICommand ShowCommand { get; }

    /// <summary>
    /// Passed maps to the ok colour, Failed to the error colour, and any other status to the
    /// disabled colour.
    /// </summary>
    public string StatusColor => Status == FuncTestValidationStatus.Passed
        ? Colors.ok
        : Status == FuncTestValidationStatus.Failed
            ? Colors.error
            : Colors.disabled;

    public string Label
    {
        get => _label;
        private set => this.RaiseAndSetIfChanged(ref _label, value);
    }

    public FuncTestValidationStatus Status
    {
        get => _status;
        private set
        {
            this.RaiseAndSetIfChanged(ref _status, value);
            // StatusColor is derived, so its change has to be announced together with Status.
            this.RaisePropertyChanged(nameof(StatusColor));
        }
    }

    public string Error
    {
        get => _error;
        private set => this.RaiseAndSetIfChanged(ref _error, value);
    }
}
