namespace Talvono.ViewModels;

/// <summary>
/// The buttons at the end of a node's row: its <c>...ActionView</c>.
/// </summary>
public class NodeActionViewLocator : NodeLocator
{
    public NodeActionViewLocator() : base("ActionView")
    {
    }
}
