namespace Talvono.ViewModels.Types;

/// <summary>
/// The root of a response tree: the response, and for a finished call its headers, trailers, status
/// and error, as children.
/// </summary>
public sealed class ResponseNode : TypeBase
{
    private readonly TypeBase? _response;

    /// <summary>
    /// summary: the status and elapsed time of a finished call, or the response type.
    /// </summary>
    public ResponseNode(string title, Type responseType, string summary, TypeBase? response, IEnumerable<TypeBase> others)
        : base(title, responseType, true)
    {
        SubTitle = summary;
        _response = response;
        if (response is not null)
        {
            response.IsExpanded = true;
            AddItem(response);
        }

        foreach (var node in others) AddItem(node);
        IsExpanded = true;
    }

    /// <summary>
    /// The response, null when there is none.
    /// </summary>
    public override object? GetValue() => _response?.GetValue();
}
