/*
 * Avalonia user control whose code only builds its XAML-declared layout when constructed.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Talvono.Views.Controls;

namespace Talvono.Views.Tabs.Grpc.FuncTest;

public partial class UnaryFuncTestView : UserControl
{
    /// <summary>
    /// Until InitializeComponent runs, none of the XAML-declared child controls exist.
    /// </summary>
    public UnaryFuncTestView() => this.InitializeComponent();
}
