/*
 * Avalonia user control whose constructor only loads its markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.ProjectEnv;

public partial class ProjectMenuView : UserControl
{
    public ProjectMenuView()
    {
        // Builds the controls declared in the paired XAML.
        InitializeComponent();
    }
}
