/*
 * Avalonia user control with no logic beyond loading its XAML-declared layout on construction.
 */
using Avalonia.Controls;

namespace Talvono.Views.Types.TypeEditors;

public partial class NullableUInt64EditorView : UserControl
{
    #region constructor

    public NullableUInt64EditorView() => InitializeComponent();

    #endregion
}
