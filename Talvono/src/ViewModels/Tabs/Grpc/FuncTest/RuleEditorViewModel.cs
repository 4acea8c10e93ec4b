using System.Reflection;
using Avalonia.Media;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talvono.Core;
using Talvono.Core.Cs;
using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.ViewModels.Tabs.Grpc.FuncTest;

/// <summary>
/// Edits a rule: what it reads and how it checks, written back to the rule, and its JSON path tried on
/// the expected response.
/// </summary>
public class RuleEditorViewModel : ViewModelBase
{
    private static readonly IBrush MatchBrush = Brush.Parse(Core.Colors.ok);
    private static readonly IBrush NoMatchBrush = Brush.Parse(Core.Colors.error);

    private readonly ResponseReader _reader;
    private TargetSelection _selectedTarget;
    private ConditionSelection _selectedCondition;
    private string _testJson = "";
    private IBrush _jPathBorderBrush = NoMatchBrush;

    public RuleEditorViewModel(ValidationRuleViewModel rule, MethodInfo method, ResponseReader reader)
    {
        Rule = rule;
        _reader = reader;
        TargetSelections = reader.HasResponseStream || rule.MatchConditionTarget == MatchConditionTarget.ResponseStream
            ? [new(MatchConditionTarget.Response, "response"), new(MatchConditionTarget.ResponseStream, "response stream")]
            : [new(MatchConditionTarget.Response, "response")];
        ConditionSelections =
        [
            new(MatchCondition.IsEqualTo, "is equal to"),
            new(MatchCondition.Exists, "exists"),
        ];
        _selectedTarget = TargetSelections.First(t => t.Target == rule.MatchConditionTarget);
        _selectedCondition = ConditionSelections.First(c => c.Condition == rule.MatchCondition);
        rule.WhenAnyValue(r => r.JsonPath).Subscribe(_ => Test()).Then(MarkForCleanup);
    }

    public ValidationRuleViewModel Rule { get; }

    public TargetSelection[] TargetSelections { get; }

    public ConditionSelection[] ConditionSelections { get; }

    public TargetSelection SelectedTarget
    {
        get => _selectedTarget;
        set
        {
            RaiseAndSetIfChanged(ref _selectedTarget, value);
            Rule.MatchConditionTarget = value.Target;
            Test();
        }
    }

    public ConditionSelection SelectedCondition
    {
        get => _selectedCondition;
        set
        {
            RaiseAndSetIfChanged(ref _selectedCondition, value);
            Rule.MatchCondition = value.Condition;
            this.RaisePropertyChanged(nameof(IsExpectedValueVisible));
        }
    }

    /// <summary>
    /// Exists checks no value.
    /// </summary>
    public bool IsExpectedValueVisible => SelectedCondition.Condition != MatchCondition.Exists;

    /// <summary>
    /// Green while the path selects something in the expected response, red otherwise.
    /// </summary>
    public IBrush JPathBorderBrush
    {
        get => _jPathBorderBrush;
        private set => RaiseAndSetIfChanged(ref _jPathBorderBrush, value);
    }

    /// <summary>
    /// What the path selects in the expected response; when it selects nothing, the JSON it was tried on.
    /// </summary>
    public string TestJson
    {
        get => _testJson;
        set => RaiseAndSetIfChanged(ref _testJson, value);
    }

    /// <summary>
    /// Tries the rule's path on the expected response as it is now.
    /// </summary>
    public void Test()
    {
        JObject document;
        try
        {
            document = _reader.Read(SelectedTarget.Target);
        }
        catch (Exception e)
        {
            JPathBorderBrush = NoMatchBrush;
            TestJson = $"// The expected response does not read: {e.Message}";
            return;
        }

        try
        {
            var found = document.SelectTokens(Rule.JsonPath).ToArray();
            if (found.Length > 0)
            {
                JPathBorderBrush = MatchBrush;
                TestJson = (found.Length == 1 ? found[0] : new JArray(found)).ToString(Formatting.Indented);
                return;
            }

            TestJson = $"// {Rule.JsonPath} selects nothing in\n{document.ToString(Formatting.Indented)}";
        }
        catch (JsonException e)
        {
            TestJson = $"// {e.Message}\n{document.ToString(Formatting.Indented)}";
        }

        JPathBorderBrush = NoMatchBrush;
    }
}
