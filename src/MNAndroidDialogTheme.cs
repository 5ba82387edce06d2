/// <summary>
/// Theme to use when showing MNAndroidDialogs.
/// </summary>
public enum MNAndroidDialogTheme
{
    /// <summary>
    /// The device default dark theme.
    /// </summary>
    ThemeDeviceDefaultDark,

    /// <summary>
    /// The device default light theme.
    /// </summary>
    ThemeDeviceDefaultLight,

    /// <summary>
    /// The holo dark theme.
    /// </summary>
    ThemeHoloDark,

    /// <summary>
    /// The holo light theme.
    /// </summary>
    ThemeHoloLight,

    /// <summary>
    /// The traditional theme.
    /// </summary>
    ThemeTraditional
}
