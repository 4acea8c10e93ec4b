namespace Talvono.Core.Interop.ProjectTypes;

public record FuncTestSettings(string Environment);
