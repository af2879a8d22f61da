using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Colors.
    /// </summary>
    public static class Colors
    {
        /// <summary>
        /// The menu highlited.
        /// </summary>
        public static Color MenuHighlited = Color.FromRgb(57, 71, 97);

        /// <summary>
        /// The placeholder text color.
        /// </summary>
        public static Color PlaceholderTextColor = Color.FromRgb(201, 201, 201);

        /// <summary>
        /// The color of the price text.
        /// </summary>
        public static Color PriceTextColor = Color.FromRgb(38, 38, 38);

        /// <summary>
        /// The color of the separator.
        /// </summary>
        public static Color SeparatorColor = Color.FromHex("#1976d2");

        /// <summary>
        /// The sky blue.
        /// </summary>
        public static Color SkyBlue = Color.FromRgb(46, 155, 218);

        /// <summary>
        /// The dark color.
        /// </summary>
        public static Color Dark = Color.FromRgb(34, 42, 58);

        /// <summary>
        /// The red.
        /// </summary>
        public static Color Red = Color.FromRgb(199, 7, 7);

        /// <summary>
        /// The default credential background.
        /// </summary>
        public static Color DefaultCredentialBackground = Color.White.MultiplyAlpha(0.9);

        /// <summary>
        /// The menu background.
        /// </summary>
        public static Color MenuBackground = Color.FromRgb(17, 22, 31);

        /// <summary>
        /// The blue.
        /// </summary>
        public static Color Blue = Color.FromRgb(46, 155, 218);

        /// <summary>
        /// The list item background.
        /// </summary>
        public static Color ListItemBackground = Color.FromRgb(246, 246, 246);

        /// <summary>
        /// The color of the light text.
        /// </summary>
        public static Color LightTextColor = Color.FromRgb(74, 74, 74);

        /// <summary>
        /// The color of the light background.
        /// </summary>
        public static Color LightBackgroundColor = Color.FromRgb(216, 216, 216);

        /// <summary>
        /// The color of the button background.
        /// </summary>
        public static Color ButtonBackground = Color.FromRgb(35, 108, 209);

        /// <summary>
        /// The color of the selected tab background.
        /// </summary>
        public static Color SelectedTabBackgroundColor = Color.FromRgb(255, 255, 255);

        /// <summary>
        /// The inactive tab background color.
        /// </summary>
        public static Color InactiveTabBackgroundColor = Color.FromRgb(230, 230, 230);

        /// <summary>
        /// Color of the check box.
        /// </summary>
        public static Color CheckBoxBackgroundColor = Color.FromRgb(230, 230, 230);

        /// <summary>
        /// The color of the entry.
        /// </summary>
        public static Color EntryBackgroundColor = Color.FromRgb(230, 230, 230);
    }
}
