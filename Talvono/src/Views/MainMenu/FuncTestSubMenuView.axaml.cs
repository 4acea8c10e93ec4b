/*
 * Code-behind that only loads the control's markup in its constructor.
 */
using Avalonia.Controls;

namespace Talvono.Views.MainMenu;

public partial class FuncTestSubMenuView : UserControl
{
    public FuncTestSubMenuView()
    {
        InitializeComponent();
    }
}
