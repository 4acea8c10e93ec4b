/*
 * Code-behind for an Avalonia user control that only loads its markup-defined layout.
 */
using Avalonia.Controls;
// ReSharper disable UnusedMember.Local

namespace Talvono.Views.Types;

public partial class EnumNodeEditView : UserControl
{
    /// <summary>
    /// InitializeComponent builds the controls declared in the matching XAML.
    /// </summary>
    public EnumNodeEditView() => InitializeComponent();
}
