/*
 * View model that holds a web view source and a page title for binding, both written through
 * SetProperty.
 */
using MvvmCross.Core.ViewModels;

namespace RaldaNix.MyDealer.Core
{
    public class ExternalWebViewViewModel :MvxBaseViewModel
    {
        private readonly IWebService _webService;

        private string _webViewSource;
        private string _pageTitle;


        public string WebViewSource
        {
            get { return _webViewSource; }
            set { SetProperty(ref _webViewSource, value); }
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

        /// <summary>
        /// The facade only goes to the base class.
        /// </summary>
        public ExternalWebViewViewModel(IModelFacade modelFacade) : base(modelFacade)
        {

        }

        /// <summary>
        /// Both values are stored as given, with no check for null or empty strings.
        /// </summary>
        public void Init(string webViewSource, string pageTitle)
        {
            WebViewSource = webViewSource;
            PageTitle = pageTitle;
        }
    }
}
