/*
 * Avalonia user control whose constructor only loads its XAML layout via InitializeComponent.
 */
using Avalonia.Controls;

namespace Talvono.Views.MainMenu;

public partial class SelectedMenuView : UserControl
{
    public SelectedMenuView()
    {
        InitializeComponent();
    }
}
