namespace Talvono.ViewModels;

/// <summary>
/// The context menu of a node: its <c>...Context</c>.
/// </summary>
public class NodeContextLocator : NodeLocator
{
    public NodeContextLocator() : base("Context")
    {
    }
}
