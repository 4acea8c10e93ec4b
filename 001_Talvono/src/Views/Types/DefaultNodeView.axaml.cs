using Avalonia.Controls;
using Avalonia.Markup.Xaml;

// ReSharper disable once CheckNamespace
namespace Talvono.Views.Types;

public class DefaultNodeView: UserControl {
    public DefaultNodeView() {
        InitializeComponent(true);
    }

    /// <summary>
    /// Passing false skips loading the markup, so the control stays empty.
    /// </summary>
    public void InitializeComponent(bool loadXaml = true) {
        if (loadXaml) {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
