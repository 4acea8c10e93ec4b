namespace Talvono.Core.Cs.Diff;

/// <summary>
/// A run of lines: TextA holds the expected lines, TextB the actual ones.
/// </summary>
public class DiffSection
{
    public DiffStatus Status { get; init; }

    public string TextA { get; init; } = "";

    public string TextB { get; init; } = "";
}
