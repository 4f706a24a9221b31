namespace GoogleMobileAds.Api
{
    // Sets the position for the banner and smart banner based on what is being rendered.
    public enum AdPosition {
        // Display at top of screen (default)
        Top = 0,

        // Display at bottom of screen
        Bottom = 1,

        // Display at top-left of screen
        TopLeft = 2,

        // Display at top-right of screen
        TopRight = 3,

        // Display at bottom-left of screen
        BottomLeft = 4,

        // Display at bottom-right of screen
        BottomRight = 5,
    }
}
