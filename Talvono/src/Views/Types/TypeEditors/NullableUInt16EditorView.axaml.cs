/*
 * Avalonia user control; its constructor only loads the layout from its XAML markup.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types.TypeEditors;

public partial class NullableUInt16EditorView : UserControl
{
    #region constructor

    public NullableUInt16EditorView() => InitializeComponent();

    #endregion
}
