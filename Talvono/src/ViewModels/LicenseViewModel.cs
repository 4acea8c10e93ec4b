/*
 * Holds the licence given at construction so a view can show it.
 */
using Talvono.Core.Licensing;

namespace Talvono.ViewModels;

public class LicenseViewModel : ViewModelBase
{
    public LicenseViewModel(License license)
    {
        License = license;
    }

    public License License { get; }
}
