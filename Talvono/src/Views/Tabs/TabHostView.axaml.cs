/*
 * Code-behind for a tab view whose two click handlers use FindParent to get a Button with a flyout
 * from the clicked element and hide that flyout; the close handler then also runs the tab's close
 * command.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Talvono.Utils;
using Talvono.ViewModels.Tabs;

namespace Talvono.Views.Tabs
{
    public partial class TabHostView : UserControl
    {
        public TabHostView() => InitializeComponent();

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            if (sender is StyledElement element)
            {
                var btn = element.FindParent<Button>(btn => btn.Flyout != null);

                if (btn != null)
                {
                    btn.Flyout.Hide();
                }
            }
        }

        private void CloseButtonClick(object sender, RoutedEventArgs e)
        {
            if (sender is StyledElement element)
            {
                var btn = element.FindParent<Button>(btn => btn.Flyout != null);

                if (btn != null)
                {
                    btn.Flyout.Hide();

                    // The button's DataContext must be an ITabViewModel, or this hard cast throws;
                    // the flyout has already been hidden by then.
                    var tab = (ITabViewModel)btn.DataContext!;
                    tab.CloseCommand.Execute(System.Reactive.Unit.Default);
                }
            }
        }
    }
}
