namespace Brarovo.Solrivik.Comun.Enums
{
    /// <summary>
    /// Option to Convert HTML To Xamarin.Forms.FormattedString (Android Only)
    /// </summary>
    public enum HtmlOptionsForAndroidType
    {
        /// <summary>
        /// Values run 0 to 8 and are not bit flags; hold several options as separate values.
        /// </summary>
        ModeCompact,
        ModeLegacy,
        OptionUseCssColors,
        SeparatorLineBreakBlockquote,
        SeparatorLineBreakDiv,
        SeparatorLineBreakHeading,
        SeparatorLineBreakList,
        SeparatorLineBreakListItem,
        SeparatorLineBreakParagraph
    }
}
