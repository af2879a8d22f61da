/*
 * Builds MvvmCross presentation bundles of string key/value pairs and reads the same pairs back
 * from view model requests. The Bundle methods store a presentation mode (detail or master), an
 * animated flag written as the text of true, and optionally a clear-backstack navigation mode. The
 * Should extension methods test a request's PresentationValues for those pairs, so the keys and
 * values here are the only contract between the code that navigates and the presenter that reads
 * them.
 */
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;

namespace RaldaNix.MyDealer.Core
{
    public static class PresentationHints
    {

        #region Custom MvvmCross Presentation Params Infrastructure
        public const string KeyPresentationMode = "PresentationMode";
        public const string KeyNavigationMode = "NavigationMode";
        public const string KeyAnimated = "Animated";
        public const string ValuePresentOnDetail = "presentOnDetail";
        public const string ValuePresentOnMaster = "presentOnMaster";
        public const string ValueClearBackstack = "clearStack";

        /// <summary>
        /// Holds only the clear-backstack navigation mode and no presentation mode, so
        /// ShouldClearDetailBackstack is false for a request carrying just this bundle.
        /// </summary>
        public static MvxBundle BundleClearBackstack = new MvxBundle(new Dictionary<string, string>
            {
                { KeyNavigationMode, ValueClearBackstack }
            });

        public static MvxBundle BundlePresentedOnDetail(bool animated = true, bool clearBackStack = false)
        {
            var values = new Dictionary<string, string> {
                { KeyPresentationMode, ValuePresentOnDetail }
            };

            // Animation is marked by the key being present; when animated is false the key is left
            // out and ShouldAnimate then reads false.
            if (animated) values.Add(KeyAnimated, true.ToString());
            if (clearBackStack) values.Add(KeyNavigationMode, ValueClearBackstack);

            return new MvxBundle(values);
        }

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
            // Compares with true.ToString(), the same text the Bundle methods store, so any other
            // stored value counts as not animated.
            return viewModelRequest.ContainsPresentationValue(KeyAnimated, true.ToString());
        }

        public static bool ShouldClearDetailBackstack(this MvxViewModelRequest viewModelRequest)
        {
            var clearBackStack = viewModelRequest.ContainsPresentationValue(KeyNavigationMode, ValueClearBackstack);
            var presentedOnDetail = viewModelRequest.ContainsPresentationValue (KeyPresentationMode, ValuePresentOnDetail);

            return clearBackStack && presentedOnDetail;
        }

        private static bool ContainsPresentationValue(this MvxViewModelRequest req, string key, string value)
        {
            if (req == null) return false;
            if (req.PresentationValues == null) return false;
            // A null request or null values gives false, and so does a present key holding a
            // different value.
            return req.PresentationValues.ContainsKey(key) && req.PresentationValues [key] == value;
        }

        #endregion
    }
}
