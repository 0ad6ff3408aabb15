using System;
using System.ComponentModel;

/// <summary>
/// Type of view to be shown
/// </summary>
public enum TapjoyViewType
{
    OFFERWALL,
    FULL_SCREEN_AD,
    VIDEO_AD,
}

/// <summary>
/// Type of ad size for display ad
/// </summary>
public enum TapjoyDisplayAdSize
{
    /// <summary>
    /// Description holds the size as text, width by height.
    /// </summary>
    [Description("320x50")]
    SIZE_320X50,
    [Description("640x100")]
    SIZE_640X100,
    [Description("768x90")]
    SIZE_768X90
}
