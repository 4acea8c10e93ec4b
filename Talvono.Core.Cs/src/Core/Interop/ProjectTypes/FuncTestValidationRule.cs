/*
 * One check on a response value at a JSON path, with its condition and error text.
 */
namespace Talvono.Core.Interop.ProjectTypes;

public record FuncTestValidationRule(
    string JsonPath,
    MatchCondition MatchCondition,
    MatchConditionTarget MatchConditionTarget,
    string MatchConditionArg,
    string Label,
    bool IsActive,
    string MessageOnError);
