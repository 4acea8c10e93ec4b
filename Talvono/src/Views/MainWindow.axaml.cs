/*
 * Sets up the main window so that its layout follows its view model each time the DataContext
 * changes. The handler initializes the view model, then subscribes to two menu flags that show or
 * collapse the lower grid row and the second app column. Star sizes are kept in captured locals
 * before collapsing so that showing again restores the last proportions. Failures during setup are
 * logged through the view model.
 */
using Avalonia.Controls;
using Talvono.ViewModels;

namespace Talvono.Views;

public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
        this.DataContextChanged += (s, arg) =>
        {
            // This cast sits outside the try block, so a DataContext of another type throws here
            // instead of being logged.
            var vm = (MainWindowViewModel)DataContext!;
            try
            {
                vm.Init();

                #region Bottom Menu

                // These starting weights split the body 2:1, so the tab row gets two-thirds of the
                // height.
                double tabRowHeight = 2;
                double miscViewRowHeight = 1;
                vm.SubscribeTo(
                    v => ((MainWindowViewModel)v).MainMenu.CanShowMiscView,
                    (ViewModelBase v) =>
                    {
                        if (vm.MainMenu.CanShowMiscView)
                        {
                            MainBodyGrid.RowDefinitions.First().Height = new GridLength(tabRowHeight, GridUnitType.Star);
                            MainBodyGrid.RowDefinitions.Last().Height = new GridLength(miscViewRowHeight, GridUnitType.Star);
                        }
                        else
                        {
                            // Saving the current star values before collapsing keeps any resized
                            // proportions for the next time the row is shown.
                            tabRowHeight = MainBodyGrid.RowDefinitions.First().Height.Value;
                            miscViewRowHeight = MainBodyGrid.RowDefinitions.Last().Height.Value;

                            MainBodyGrid.RowDefinitions.Last().Height = new GridLength(0, GridUnitType.Auto);
                        }
                    });

                #endregion

                #region Left Menu

                double selectedMenuColumnWidth = 1;
                vm.SubscribeTo(
                    v => ((MainWindowViewModel)v).MainMenu.HasSelection,
                    (ViewModelBase v) =>
                    {
                        if (vm.MainMenu.HasSelection)
                        {
                            AppGrid.ColumnDefinitions[1].Width = new GridLength(selectedMenuColumnWidth, GridUnitType.Star);
                        }
                        else
                        {
                            // The width is remembered here for the same reason, so a new selection
                            // restores the last column size.
                            selectedMenuColumnWidth = AppGrid.ColumnDefinitions[1].Width.Value;
                            AppGrid.ColumnDefinitions[1].Width = new GridLength(0, GridUnitType.Auto);
                        }
                    });

                #endregion
            }
            catch (Exception ex)
            {
                vm.Io.Log.Error(ex);
            }
        };
    }
}
