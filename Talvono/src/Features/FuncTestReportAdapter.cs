using System.Collections;
using System.Collections.ObjectModel;
using Google.Protobuf;
using Grpc.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talvono.Core;
using Talvono.Core.Cs.Reporting;
using Talvono.Core.Cs.Reporting.ReportBuilder;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc;
using Talvono.Grpc.Execution;
using Talvono.Reports;

namespace Talvono.Features;

/// <summary>
/// What the reports need of a functional test run: its result, rules, request and expected response,
/// and the test set, in the reports' own types.
/// </summary>
public static class FuncTestReportAdapter
{
    private static readonly JsonFormatter Formatter = new(JsonFormatter.Settings.Default.WithFormatDefaultValues(true));

    /// <summary>
    /// The test case report of one test's run against the server of config.
    /// </summary>
    public static ITestCaseReport TestCaseReport(CallTestSetFeature.FuncTestResult result, ClientConfig config,
        IHtmlReportVisualizer? reporter = null)
    {
        var test = result.TestData;
        var method = test.Method;
        var kind = GrpcMethod.getMethodType(method);
        var details = new Dictionary<string, string>
        {
            [BaseTestCaseReport.NameKey] = result.TestArg.Name is { Length: > 0 } name ? name : test.Details.Name,
            [BaseTestCaseReport.DescriptionKey] = test.Details.Description,
            [BaseTestCaseReport.ScenarioKey] = $"{method.DeclaringType?.DeclaringType?.Name}.{method.Name} ({kind})",
            [BaseTestCaseReport.CompareKey] = test.Validations.CanCompareResponses.ToString(),
            ["Elapsed"] = ReportUtils.PrintTimeSpan(result.Elapsed),
            ["Address"] = config.Url,
            ["File"] = Path.GetFileName(result.TestArg.File),
        };
        return TestCaseReportFactory.Create(kind, RunInfo(result), Parameters(test), new(details), reporter);
    }

    public static ITestCaseRun.RunInfo RunInfo(CallTestSetFeature.FuncTestResult result) => new()
    {
        Status = Status(result.Status),
        TestResult = CallResult(result),
        Error = result.Call.Error!,
        Elapsed = result.Elapsed,
        TestName = result.TestArg.Name,
    };

    /// <summary>
    /// The report's status text (ReportStatus) of a test's status.
    /// </summary>
    public static string Status(FuncTestStatus status) => status switch
    {
        FuncTestStatus.Passed => ReportStatus.Pass,
        FuncTestStatus.Failed => ReportStatus.Failed,
        _ => ReportStatus.Unknown,
    };

    /// <summary>
    /// The actual response (or response stream) as JSON, the comparison with the expected one, the
    /// error, and the rules with their results, split by what they check: the response (with the
    /// headers, trailers and status) or the response stream.
    /// </summary>
    public static FuncTestCallResult CallResult(CallTestSetFeature.FuncTestResult result)
    {
        var streaming = result.ResponseStream is not null;
        var actual = streaming ? result.ResponseStream : result.Response;
        var outcome = Outcome(result.Call, streaming ? "ResponseStream" : "Response", actual);
        var byTarget = result.ValidationResult.ToLookup(r => r.Rule.MatchConditionTarget == MatchConditionTarget.ResponseStream);
        return new FuncTestCallResult
        {
            ActualResponse = result.Call.Error is null ? Json(actual).ToString(Formatting.Indented) : "",
            CompareActualVersusExpected = result.TestData.Validations.CanCompareResponses,
            Error = result.Call.Error!,
            ResponseDiff = streaming ? null! : result.ComparisonResult!,
            ResponseStreamDiff = streaming ? result.ComparisonResult! : null!,
            ValidationRuleResultsForResponse = byTarget[false].Select(r => (Rule(r.Status), Evaluated(outcome, r))).ToList(),
            ValidationRulesForResponse = byTarget[false].Select(r => Rule(r.Rule)).ToList(),
            ValidationRuleResultsForResponseStream = byTarget[true].Select(r => (Rule(r.Status), Evaluated(outcome, r))).ToList(),
            ValidationRulesForResponseStream = byTarget[true].Select(r => Rule(r.Rule)).ToList(),
        };
    }

    public static RuleExecutionStatus Rule(FuncTestValidationStatus status) => status switch
    {
        FuncTestValidationStatus.Passed => RuleExecutionStatus.Pass,
        FuncTestValidationStatus.Failed => RuleExecutionStatus.Fail,
        _ => RuleExecutionStatus.Ignored,
    };

    public static IReportValidationRule Rule(FuncTestValidationRule rule) => new ReportValidationRule
    {
        Name = rule.Label is { Length: > 0 } label ? label : rule.JsonPath,
        Description = rule.MatchCondition == MatchCondition.Exists
            ? $"{rule.JsonPath} exists"
            : $"{rule.JsonPath} is equal to {rule.MatchConditionArg}",
        Expression = rule.JsonPath,
        ExpressionTarget = (int)rule.MatchConditionTarget,
        ValueComparisonType = rule.MatchCondition.ToString(),
        ExpectedValue = rule.MatchConditionArg,
        IsActive = rule.IsActive,
        IsStreamingTarget = rule.MatchConditionTarget == MatchConditionTarget.ResponseStream,
    };

    /// <summary>
    /// The test's input (as its file holds it: method parameters and request stream) and its expected
    /// response.
    /// </summary>
    public static IFunctionalTestParameter Parameters(FuncTestDataParams test)
    {
        var file = JObject.Parse(FuncTestJson.write(test));
        var expected = file["ExpectedResponse"] is { Type: not JTokenType.Null } e ? e.ToString(Formatting.Indented) : "";
        var streaming = test.ExpectedResponse is IList;
        return new FunctionalTestParameter
        {
            Request = file["TestInput"]?.ToString(Formatting.Indented) ?? "",
            ClientStreamRequest = file.SelectToken("TestInput.RequestStream")?.ToString(Formatting.Indented) ?? "",
            Response = streaming ? "" : expected,
            ServerStreamResponse = streaming ? expected : "",
        };
    }

    public static ITestSet TestSet(TestSetDetails details) => new ReportTestSet
    {
        Name = details.Name,
        Description = details.Description,
        RunSequentially = details.RunSequentially,
    };

    /// <summary>
    /// A message as protobuf JSON, a list of them as an array.
    /// </summary>
    private static JToken Json(object? value) => value switch
    {
        null => JValue.CreateNull(),
        IMessage message => JToken.Parse(Formatter.Format(message)),
        IEnumerable items => new JArray(items.Cast<object?>().Select(Json)),
        _ => JToken.FromObject(value),
    };

    /// <summary>
    /// The call as its rules read it: the response (or response stream), headers, trailers and status.
    /// </summary>
    private static JObject Outcome(CallResponse call, string name, object? actual) => new()
    {
        [name] = actual is null ? JValue.CreateNull() : JToken.FromObject(actual),
        ["Headers"] = Entries(call.Headers),
        ["Trailers"] = Entries(call.Trailers),
        ["Status"] = call.Status?.StatusCode.ToString() ?? "",
    };

    private static JObject Entries(Metadata? metadata) =>
        new((metadata ?? []).GroupBy(e => e.Key).Select(g => new JProperty(g.Key,
            string.Join(",", g.Select(e => e.IsBinary ? Convert.ToBase64String(e.ValueBytes) : e.Value)))));

    /// <summary>
    /// What the rule's path found in the call; for a failed rule, its message too.
    /// </summary>
    private static string Evaluated(JObject outcome, FuncTestValidationResult result)
    {
        if (result.Status == FuncTestValidationStatus.Ignored) return "";
        string found;
        try
        {
            var values = outcome.SelectTokens(result.Rule.JsonPath).Select(v => v.ToString(Formatting.None)).ToArray();
            found = values.Length == 0 ? $"nothing at {result.Rule.JsonPath}" : string.Join(", ", values);
        }
        catch (JsonException)
        {
            found = $"{result.Rule.JsonPath} is no JSON path";
        }

        return result.Status == FuncTestValidationStatus.Failed ? $"{found}\n{result.Rule.MessageOnError}" : found;
    }
}
