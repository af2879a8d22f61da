using System.Collections.Generic;
using Xamarin.Forms;
using MvvmCross.Core.ViewModels;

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

    /// <summary>
    /// String keys and values placed in an MvxBundle so the view presenter can tell where and how
    /// to show a view model.
    /// </summary>
    public static class PresentationHints
    {

        #region Custom MvvmCross Presentation Params Infrastructure
        /// <summary>
        /// These constants are compared as exact strings when requests are read back, so changing
        /// one breaks every reader.
        /// </summary>
        public const string KeyPresentationMode = "PresentationMode";
        public const string KeyNavigationMode = "NavigationMode";
        public const string KeyAnimated = "Animated";
        public const string ValuePresentOnDetail = "presentOnDetail";
        public const string ValuePresentOnMaster = "presentOnMaster";
        public const string ValueClearBackstack = "clearStack";

        /// <summary>
        /// A single shared static bundle that holds only the clear-stack flag, with no presentation
        /// mode.
        /// </summary>
        public static MvxBundle BundleClearBackstack = new MvxBundle(new Dictionary<string, string>
            {
                { KeyNavigationMode, ValueClearBackstack }
            });

        /// <summary>
        /// Builds detail-pane hints. With both defaults the bundle holds the detail mode plus
        /// Animated = "True".
        /// </summary>
        public static MvxBundle BundlePresentedOnDetail(bool animated = true, bool clearBackStack = false)
        {
            var values = new Dictionary<string, string> {
                { KeyPresentationMode, ValuePresentOnDetail }
            };

            // Animation is shown only by the key being there. When animated is false the key is
            // left out rather than set to "False".
            if (animated) values.Add(KeyAnimated, true.ToString());
            if (clearBackStack) values.Add(KeyNavigationMode, ValueClearBackstack);

            return new MvxBundle(values);
        }

        /// <summary>
        /// Master-pane counterpart. It has no clear-backstack option.
        /// </summary>
        public static MvxBundle BundlePresentedOnMaster(bool animated = true)
        {
            var values = new Dictionary<string, string> {
                { KeyPresentationMode, ValuePresentOnMaster }
            };

            if (animated) values.Add(KeyAnimated, true.ToString());

            return new MvxBundle(values);
        }

        public static bool ShouldPresentOnDetail(this MvxViewModelRequest viewModelRequest)
        {
            return viewModelRequest.ContainsPresentationValue (KeyPresentationMode, ValuePresentOnDetail);
        }

        public static bool ShouldPresentOnMaster(this MvxViewModelRequest viewModelRequest)
        {
            return viewModelRequest.ContainsPresentationValue (KeyPresentationMode, ValuePresentOnMaster);
        }

        public static bool ShouldClearBackstack(this MvxViewModelRequest viewModelRequest)
        {
            return viewModelRequest.ContainsPresentationValue(KeyNavigationMode, ValueClearBackstack);
        }

        public static bool ShouldAnimate(this MvxViewModelRequest viewModelRequest)
        {
            // Matches the exact text produced by true.ToString(), which is "True". Any other text
            // counts as not animated.
            return viewModelRequest.ContainsPresentationValue(KeyAnimated, true.ToString());
        }

        /// <summary>
        /// True only when the request asks for both the detail pane and a cleared stack.
        /// BundleClearBackstack alone never meets this.
        /// </summary>
        public static bool ShouldClearDetailBackstack(this MvxViewModelRequest viewModelRequest)
        {
            var clearBackStack = viewModelRequest.ContainsPresentationValue(KeyNavigationMode, ValueClearBackstack);
            var presentedOnDetail = viewModelRequest.ContainsPresentationValue (KeyPresentationMode, ValuePresentOnDetail);

            return clearBackStack && presentedOnDetail;
        }

        /// <summary>
        /// A null request or null values gives false, so the Should methods can be called without
        /// checks.
        /// </summary>
        private static bool ContainsPresentationValue(this MvxViewModelRequest req, string key, string value)
        {
            if (req == null) return false;
            if (req.PresentationValues == null) return false;
            return req.PresentationValues.ContainsKey(key) && req.PresentationValues [key] == value;
        }

        #endregion
    }
}
