namespace Talvono.ViewModels.Explorer;

/// <summary>
/// Stands in for the children of a node that are not loaded yet.
/// </summary>
public class EmptyNode : NodeBase
{
    public EmptyNode()
    {
        Title = "not loaded";
    }
}
