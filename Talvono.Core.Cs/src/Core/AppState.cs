using Talvono.Core.Interop.AppTypes;

namespace Talvono.Core;

/// <summary>
/// Content of the app state file.
/// </summary>
internal record AppState(AppProject Selected, AppProject[] Recent);
