/*
 * Holds the validation rules of one method in two bindable lists, rules on the response and rules
 * on the response stream, together with the compare-responses flag. Init splits incoming rules by
 * target, and rules with any other target are not shown. GetValidations joins the two lists back
 * into one array. NewRuleCommand always adds a default rule to the response list. The response
 * delegates are handed to every rule so its editor can read responses.
 */
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Input;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.ViewModels.Tabs.Grpc.FuncTest;

public class ValidationsViewModel : ViewModelBase
{
    /// <summary>
    /// Forwarded to every rule view model this class creates.
    /// </summary>
    private readonly Func<string> _getResponse;
    private readonly Func<string> _getResponseStream;
    private readonly MethodInfo _method;

    private bool _canCompareResponses;
    private bool _canShowResponseStreamRules;

    public ObservableCollection<ValidationRuleViewModel> ResponseStreamRules { get; } = [];

    public ObservableCollection<ValidationRuleViewModel> ResponseRules { get; } = [];

    public ValidationsViewModel(MethodInfo method, Func<string> getResponse, Func<string> getResponseStream = null)
    {
        _method = method;
        _getResponse = getResponse;
        _getResponseStream = getResponseStream;
        NewRuleCommand = CreateCommand(OnNewRule);
    }

    /// <summary>
    /// Builds an instance bound to the MethodInfo of this Empty method, with a response getter that
    /// returns an empty string.
    /// </summary>
    public static ValidationsViewModel Empty()
    {
        return new ValidationsViewModel(typeof(ValidationsViewModel).GetMethod("Empty", BindingFlags.Static | BindingFlags.Public), () => "");
    }

    public ICommand NewRuleCommand { get; }

    public bool CanShowResponseStreamRules
    {
        get => _canShowResponseStreamRules;
        private set => this.RaiseAndSetIfChanged(ref _canShowResponseStreamRules, value);
    }

    public bool CanCompareResponses
    {
        get => _canCompareResponses;
        set => this.RaiseAndSetIfChanged(ref _canCompareResponses, value);
    }

    private void OnNewRule()
    {
        var rule = new ValidationRuleViewModel(new FuncTestValidationRule("$.Response", MatchCondition.IsEqualTo,
            MatchConditionTarget.Response, "todo", "MyRule", true, "Rule failed"),
            _method,
            v => ResponseRules.Remove(v), _getResponse, _getResponseStream);
        ResponseRules.Add(rule);
    }

    /// <summary>
    /// Response rules come first, then stream rules. Each call converts the current view models, so
    /// edits made since Init are included.
    /// </summary>
    public FuncTestValidationRule[] GetValidations()
    {
        return ResponseRules.Select(r => r.Convert()).Concat(ResponseStreamRules.Select(r => r.Convert())).ToArray();
    }

    /// <summary>
    /// canShowResponseStreamRules is only a display flag; stream rules are still loaded and
    /// returned either way.
    /// </summary>
    public void Init(FuncTestValidations validations, bool canShowResponseStreamRules)
    {
        var rules = validations.Rules;
        CanCompareResponses = validations.CanCompareResponses;
        CanShowResponseStreamRules = canShowResponseStreamRules;
        var respRules = rules.Where(t => t.MatchConditionTarget == MatchConditionTarget.Response);
        var respStreamRules = rules.Where(t => t.MatchConditionTarget == MatchConditionTarget.ResponseStream);

        // Both lists are cleared first so a new Init replaces the rules rather than adding to
        // them.
        ResponseRules.Clear();
        ResponseStreamRules.Clear();
        
        foreach (var rule in respRules)
        {
            // Each rule's delete callback removes it from the same list it was added to.
            ResponseRules.Add(new ValidationRuleViewModel(rule, _method, v => ResponseRules.Remove(v), _getResponse,
                _getResponseStream));
        }

        foreach (var rule in respStreamRules)
        {
            ResponseStreamRules.Add(new ValidationRuleViewModel(rule, _method, v => ResponseStreamRules.Remove(v),
                _getResponse, _getResponseStream));
        }
    }
}
