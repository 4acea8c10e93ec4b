using System.Diagnostics;
using Talvono.Core;
using Talvono.Core.Cs;
using Talvono.Core.Licensing;
using Talvono.Features;
using Talvono.Utils;

namespace Talvono.ViewModels.MainMenu;

/// <summary>
/// About the app: the licence's status, and loading another licence file.
/// </summary>
public class InfoMenuItemViewModel : MenuItemViewModel
{
    public InfoMenuItemViewModel() : base("Info")
    {
        LoadLicenseCommand = CreateCommand(OnLoadLicense);
        OpenWebsiteCommand = CreateCommand(() => { using var _ = Process.Start(new ProcessStartInfo(WebsiteUrl) { UseShellExecute = true }); });
        LicenseInfoChanges.Subscribe(_ => this.RaisePropertyChanged(nameof(License))).Then(MarkForCleanup);
    }

    public string Title => "Talvono";

    public License License => LicenseInfo.License;

    public ICommand LoadLicenseCommand { get; }

    /// <summary>
    /// The maker's site, as its licence service names it.
    /// </summary>
    public string WebsiteUrl => "http://www.bravino.example";

    /// <summary>
    /// Opens the site with the desktop's browser.
    /// </summary>
    public ICommand OpenWebsiteCommand { get; }

    /// <summary>
    /// The same steps as the invalid-licence overlay's Load license.
    /// </summary>
    private async Task OnLoadLicense()
    {
        var (selected, files) = await DialogUtils.OpenFile("Open license file", "Talvono (*.lic)", ["*" + Ext.licExt], false);
        if (!selected || files.Length != 1)
        {
            return;
        }

        var (success, license) = AppLicense.tryUpdate(files[0]);
        if (!success && !string.IsNullOrEmpty(license.Error))
        {
            Io.Log.Error(license.Error);
        }

        if (success)
        {
            IsBusy = true;
            try
            {
                await new StartupFeature().TryRegister(license);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
