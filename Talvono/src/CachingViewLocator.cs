using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.VisualTree;

namespace Talvono;

/// <summary>
/// Finds the view of a view model by name: <c>Talvono.ViewModels.X.FooViewModel</c> is shown by
/// <c>Talvono.Views.X.FooView</c>, and a name without the ViewModel suffix gets View appended
/// (<c>Talvono.ViewModels.Types.StringNode</c> -> <c>Talvono.Views.Types.StringNodeView</c>).
/// The view made for a view model is kept and handed out again while that view model lives, so
/// switching tabs back and forth does not rebuild it.
/// </summary>
public class CachingViewLocator : IDataTemplate
{
    private const string ViewModelsNamespace = "Talvono.ViewModels.";
    private const string ViewsNamespace = "Talvono.Views.";

    // Shared by every locator instance: the app-wide one and those declared inside views.
    private static readonly ConcurrentDictionary<Type, Type?> _viewTypes = new();
    private static readonly ConditionalWeakTable<object, Control> _views = new();

    public bool Match(object? data)
        => data is not null and not Control && FindViewType(data.GetType()) is not null;

    public Control? Build(object? data)
    {
        if (data is null)
        {
            return null;
        }

        // A kept view still shown elsewhere cannot have a second parent, so a new one is made.
        if (_views.TryGetValue(data, out var kept) && kept.Parent is null && kept.GetVisualParent() is null)
        {
            return kept;
        }

        var viewType = FindViewType(data.GetType());
        if (viewType is null)
        {
            return new TextBlock { Text = "No view for " + data.GetType().FullName };
        }

        var view = (Control)Activator.CreateInstance(viewType)!;
        _views.AddOrUpdate(data, view);
        return view;
    }

    private static Type? FindViewType(Type viewModelType)
        => _viewTypes.GetOrAdd(viewModelType, ResolveViewType);

    private static Type? ResolveViewType(Type viewModelType)
    {
        var name = viewModelType.FullName;
        if (name is null || !name.StartsWith(ViewModelsNamespace, StringComparison.Ordinal))
        {
            return null;
        }

        var viewName = ViewsNamespace + name[ViewModelsNamespace.Length..];
        viewName = viewName.EndsWith("ViewModel", StringComparison.Ordinal)
            ? viewName[..^"Model".Length]
            : viewName + "View";

        var viewType = typeof(CachingViewLocator).Assembly.GetType(viewName);
        return viewType is not null && typeof(Control).IsAssignableFrom(viewType) ? viewType : null;
    }
}
