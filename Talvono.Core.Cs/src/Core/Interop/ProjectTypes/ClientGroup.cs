using Microsoft.FSharp.Core;

namespace Talvono.Core.Interop.ProjectTypes;

/// <summary>
/// A client of a project: its folder, methods, tests, config and generated sources.
/// </summary>
public record ClientGroup(
    string Name,
    string Path,
    ClientMethod[] Methods,
    FuncTestGroup[] FuncTests,
    PerfTestGroup[] PerfTests,
    FSharpOption<ClientConfig> Config,
    string[] CodeFiles);
