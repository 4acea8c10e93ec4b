using Talvono.Core.Interop.ProjectTypes;

namespace Talvono.ViewModels.Tabs.Grpc.FuncTest;

/// <summary>
/// A choice of what a rule reads: the response or the response stream.
/// </summary>
public record TargetSelection(MatchConditionTarget Target, string Desc);
