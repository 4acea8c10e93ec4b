/*
 * Editable, bindable form of one functional test validation rule. The constructor copies a
 * FuncTestValidationRule into properties and builds a RuleEditorViewModel that reads the actual
 * responses through a ResponseReader. Convert turns the current property values back into a
 * FuncTestValidationRule. Setting the JSON path, match condition, target or argument also raises a
 * change for Description, so the readable summary stays current.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.ViewModels.Tabs.Grpc.FuncTest;

public class ValidationRuleViewModel : ViewModelBase
{
    private readonly MethodInfo _methodInfo;

    private readonly Func<ValidationRuleViewModel, bool> _onDelete;
    private bool _isActive;
    private string _jsonPath = "";
    private string _label = "";
    private MatchCondition _matchCondition = MatchCondition.IsEqualTo;
    private string _matchConditionArg = "";
    private MatchConditionTarget _matchConditionTarget = MatchConditionTarget.Response;
    private string _messageOnError = "";

    /// <summary>
    /// getResponseStream is optional and is passed to the ResponseReader as null when omitted.
    /// onDelete receives this rule when DeleteCommand runs.
    /// </summary>
    public ValidationRuleViewModel(FuncTestValidationRule rule, MethodInfo methodInfo,
        Func<ValidationRuleViewModel, bool> onDelete,
        Func<string> getResponse,
        Func<string> getResponseStream = null)
    {
        _methodInfo = methodInfo;
        _onDelete = onDelete;

        JsonPath = rule.JsonPath;
        Label = rule.Label;
        IsActive = rule.IsActive;
        MessageOnError = rule.MessageOnError;
        MatchCondition = rule.MatchCondition;
        MatchConditionTarget = rule.MatchConditionTarget;
        MatchConditionArg = rule.MatchConditionArg;

        // The editor gets both response delegates so rules can be tried against the response and,
        // where given, the response stream.
        Editor = new RuleEditorViewModel(this, methodInfo, new ResponseReader(getResponse, getResponseStream));

        // The bool that onDelete returns is ignored; the owning collection decides whether the
        // rule is removed.
        DeleteCommand = CreateCommand(() => { onDelete.Invoke(this); });
    }

    public string MessageOnError
    {
        get => _messageOnError;
        set => this.RaiseAndSetIfChanged(ref _messageOnError, value);
    }

    public string JsonPath
    {
        get => _jsonPath;
        set
        {
            this.RaiseAndSetIfChanged(ref _jsonPath, value);
            this.RaisePropertyChanged(nameof(Description));
        }
    }

    public MatchCondition MatchCondition
    {
        get => _matchCondition;
        set
        {
            this.RaiseAndSetIfChanged(ref _matchCondition, value);
            this.RaisePropertyChanged(nameof(Description));
        }
    }

    public MatchConditionTarget MatchConditionTarget
    {
        get => _matchConditionTarget;
        set
        {
            this.RaiseAndSetIfChanged(ref _matchConditionTarget, value);
            this.RaisePropertyChanged(nameof(Description));
        }
    }

    public string MatchConditionArg
    {
        get => _matchConditionArg;
        set
        {
            this.RaiseAndSetIfChanged(ref _matchConditionArg, value);
            this.RaisePropertyChanged(nameof(Description));
        }
    }

    /// <summary>
    /// Marks Label as required for data-annotation validation.
    /// </summary>
    [Required]
    public string Label
    {
        get => _label;
        set => this.RaiseAndSetIfChanged(ref _label, value);
    }

    public bool IsActive
    {
        get => _isActive;
        set => this.RaiseAndSetIfChanged(ref _isActive, value);
    }

    /// <summary>
    /// Built from the editor's selected target and condition descriptions rather than from the enum
    /// values themselves.
    /// </summary>
    public string Description
    {
        get
        {
            // The Exists case leaves out the target and argument and does not quote the path.
            if (MatchCondition == MatchCondition.Exists)
                return "Validate that the value of the expression " + JsonPath + " exists";

            return $"Validate that the value of the expression {Quote(JsonPath)}" +
                   $" against the {Quote(Editor.SelectedTarget.Desc)}" +
                   $" value {Quote(Editor.SelectedCondition.Desc)} {Quote(MatchConditionArg)}";
        }
    }

    public RuleEditorViewModel Editor { get; }

    public ICommand DeleteCommand { get; }

    /// <summary>
    /// Arguments follow the same order as the FuncTestValidationRule constructor call in
    /// ValidationsViewModel.OnNewRule.
    /// </summary>
    public FuncTestValidationRule Convert()
    {
        return new FuncTestValidationRule(JsonPath, MatchCondition, MatchConditionTarget, MatchConditionArg, Label,
            IsActive, MessageOnError);
    }

    /// <summary>
    /// Wraps the value in double quotes without escaping quotes inside it.
    /// </summary>
    private static string Quote(string val)
    {
        return "\"" + val + "\"";
    }
}
