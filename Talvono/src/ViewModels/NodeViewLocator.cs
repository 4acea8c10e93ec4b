namespace Talvono.ViewModels;

/// <summary>
/// The cell of a node: its <c>...View</c>.
/// </summary>
public class NodeViewLocator : NodeLocator
{
    public NodeViewLocator() : base("View")
    {
    }
}
