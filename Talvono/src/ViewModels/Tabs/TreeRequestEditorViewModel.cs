/*
 * Shows a method's arguments as an editable tree: Show rebuilds a single MethodInfoNode root from
 * the given parameters inside the collection the grid source watches, and ReadParameters reads the
 * argument values back from that root together with whether any cancellation-token child asks for
 * a token.
 */
using System.Reflection;
using Avalonia.Controls;
using Talvono.ViewModels.Explorer;
using Talvono.ViewModels.Types;

namespace Talvono.ViewModels.Tabs;

/// <summary>
/// The request as a tree: the method, its parameters, their fields.
/// </summary>
public sealed class TreeRequestEditorViewModel : RequestEditorViewModelBase
{
    private readonly ObservableCollection<IExplorerItem> _roots = new();

    public TreeRequestEditorViewModel(MethodInfo method) : base(method)
    {
        // The grid source is built over _roots once, so later Show calls only swap the
        // collection's contents.
        Source = TypeTree.Source(_roots);
        Init();
    }

    public HierarchicalTreeDataGridSource<IExplorerItem> Source { get; }

    public MethodInfoNode Root { get; private set; }

    public override void Show(object?[] parameters)
    {
        // Clearing first keeps the tree at one root: the latest method node.
        _roots.Clear();
        Root = NodeFactory.ForMethod(Method, parameters);
        _roots.Add(Root);
    }

    protected override (object?[] values, bool withToken) ReadParameters() =>
        ((object?[])Root.GetValue()!, Root.Nodes.OfType<CancellationTokenNode>().Any(n => n.HasToken));

    public override void Dispose()
    {
        Source.Dispose();
        base.Dispose();
    }
}
