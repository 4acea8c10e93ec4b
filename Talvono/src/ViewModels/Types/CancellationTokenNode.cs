using Talvono.ViewModels.Types.TypeEditors;

namespace Talvono.ViewModels.Types;

/// <summary>
/// The call's cancellation token: with a token the call can be stopped; the editor that makes the
/// call's arguments makes the token.
/// </summary>
public sealed class CancellationTokenNode : ValueNode
{
    public CancellationTokenNode(string title, CancellationToken? value)
        : base(title, typeof(CancellationToken), false, new CancellationTokenEditor())
    {
        Editor.SetValue(value is { CanBeCanceled: false } ? null : true);
    }

    /// <summary>
    /// Whether the call gets a token.
    /// </summary>
    public bool HasToken => Editor.GetValue() is not null;

    public override object? GetValue() => CancellationToken.None;

    protected override string Format(object? value) => HasToken ? "Token" : "None";
}
