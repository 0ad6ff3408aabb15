namespace ChartboostSDK
{
    /// <summary>
    /// CBLevelType tells you what kind of levelling the app yours uses.
    /// </summary>
    public enum CBLevelType
    {
        /// <summary>
        /// Values are explicit and start at 1, so reordering the members keeps their numbers.
        /// </summary>
        HIGHEST_LEVEL_REACHED = 1,
        CURRENT_AREA = 2,
        CHARACTER_LEVEL = 3,
        OTHER_SEQUENTIAL = 4,
        OTHER_NONSEQUENTIAL = 5
    }

    /// <summary>
    /// Chooses how the status bar follows the ad's show and hide.
    /// </summary>
    public enum CBStatusBarBehavior
    {
        Ignore,         // Don't touch the state of the status bar at all
        RespectButtons, // Hide status bar if chartboost sdk hides buttons, show it if it hides them
        Respect         // Hide status bar if chartboost sdk shows, show it if it hides
    }
}
