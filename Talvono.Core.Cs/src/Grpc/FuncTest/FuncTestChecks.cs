using System.Collections;
using System.Text;
using Microsoft.FSharp.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talvono.Core;
using Talvono.Core.Cs.Diff;
using Talvono.Core.Interop.ProjectTypes;
using Talvono.Grpc.Dynamic;
using Talvono.Grpc.Execution;

namespace Talvono.Grpc.FuncTest;

/// <summary>
/// What a functional test checks once its call has ended: its rules, and the actual response against
/// the expected one.
/// </summary>
internal static class FuncTestChecks
{
    /// <summary>
    /// The rules' results, the comparison (when the test compares responses) and the status: Failed
    /// when a rule or the comparison fails, or when nothing was checked and the call failed; Passed
    /// otherwise. responses: the response stream, null for a method without one.
    /// </summary>
    internal static (FuncTestStatus, FuncTestValidationResult[], FSharpOption<Diff>?) check(
        FuncTestDataParams test, CallResponse call, object? response, IList? responses)
    {
        var onResponse = JToken.FromObject(DynamicTypes.create(test.Method, call, response, null));
        var onStream = responses is null ? null : JToken.FromObject(DynamicTypes.create(test.Method, call, null, responses));
        var results = test.Validations.Rules
            .Select(r => validate(r, r.MatchConditionTarget == MatchConditionTarget.ResponseStream ? onStream : onResponse))
            .ToArray();
        var diff = test.Validations.CanCompareResponses
            ? FSharpOption<Diff>.Some(compare(test.ExpectedResponse, responses ?? response))
            : null;

        var ran = results.Where(r => r.Status != FuncTestValidationStatus.Ignored).ToArray();
        var failed = ran.Any(r => r.Status == FuncTestValidationStatus.Failed) || diff?.Value.HasDifferences == true ||
                     ran.Length == 0 && diff is null && call.Error is not null;
        return (failed ? FuncTestStatus.Failed : FuncTestStatus.Passed, results, diff);
    }

    /// <summary>
    /// The rule's JSON path selects values in target: Exists wants one that is not null, IsEqualTo wants
    /// one and every one equal to the argument (text as it is, other values as JSON). An inactive rule
    /// is Ignored; a failed one carries its MessageOnError.
    /// </summary>
    private static FuncTestValidationResult validate(FuncTestValidationRule rule, JToken? target)
    {
        if (!rule.IsActive) return new FuncTestValidationResult(rule, FuncTestValidationStatus.Ignored, null);
        try
        {
            var values = target?.SelectTokens(rule.JsonPath).ToArray() ?? [];
            var passed = rule.MatchCondition switch
            {
                MatchCondition.Exists => values.Any(v => v.Type != JTokenType.Null),
                MatchCondition.IsEqualTo => values.Length > 0 && values.All(v => isEqual(v, rule.MatchConditionArg)),
                _ => false,
            };
            if (passed) return new FuncTestValidationResult(rule, FuncTestValidationStatus.Passed, null);
        }
        catch (JsonException)
        {
            // A path that is no JSON path fails the rule like one that matches nothing.
        }

        return new FuncTestValidationResult(rule, FuncTestValidationStatus.Failed,
            FSharpOption<Exception>.Some(new Exception(rule.MessageOnError)));
    }

    private static bool isEqual(JToken value, string arg)
    {
        if (value.Type == JTokenType.String) return (string)value! == arg;
        if (value is JValue) return value.ToString(Formatting.None) == arg;
        try
        {
            return JToken.DeepEquals(value, JToken.Parse(arg));
        }
        catch (JsonException)
        {
            return false;
        }
    }

    /// <summary>
    /// The line diff of the two values written as the same JSON text.
    /// </summary>
    internal static Diff compare(object? expected, object? actual) => new(text(expected), text(actual));

    private static RawText text(object? value) =>
        new(Encoding.UTF8.GetBytes(ProtoJson.toToken(value).ToString(Formatting.Indented).ReplaceLineEndings("\n") + "\n"));
}
