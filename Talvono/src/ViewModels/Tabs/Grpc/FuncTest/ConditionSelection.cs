using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.ViewModels.Tabs.Grpc.FuncTest;

/// <summary>
/// A choice of how a rule checks the values its path selects.
/// </summary>
public record ConditionSelection(MatchCondition Condition, string Desc);
