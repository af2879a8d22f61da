/*
 * Holds one image URL for a carousel together with a loading flag; each setter goes through
 * MvvmCross's SetProperty, so bound views are told when either value changes.
 */
using MvvmCross.Core.ViewModels;

namespace RaldaNix.MyDealer.Core
{
    public class CarouselViewImageSource : MvxNotifyPropertyChanged
    {
        private string _url;
        private bool _isLoading;

        public string Url
        {
            get
            {
                return _url;
            }
            set
            {
                base.SetProperty(ref _url, value);
            }
        }

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                base.SetProperty(ref _isLoading, value);
            }
        }

        public CarouselViewImageSource()
        {
        }

        /// <summary>
        /// Assigns through the Url property rather than the field, so the change notification is
        /// raised during construction as well.
        /// </summary>
        public CarouselViewImageSource(string url)
        {
            Url = url;
        }
    }
}
