namespace Talvono.Core;

/// <summary>
/// File extensions, with the leading dot.
/// </summary>
public static class Ext
{
    public const string requestFileExt = ".req";
    public const string funcTestExt = ".ft";
    public const string perfTestExt = ".pt";
    public const string testSetExt = ".tset";
    public const string reportExt = ".html";
    public const string licExt = ".lic";
}
