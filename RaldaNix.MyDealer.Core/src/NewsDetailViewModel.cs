/*
 * Page for one news article, opened from a dashboard tile with titleId and articleId. Init sets
 * the title and starts FetchDetail. FetchDetail loads the article from the model facade, builds a
 * NewsDetailItemViewModel through the IoC container and exposes it as Detail. The back command
 * empties and drops that child, raises DisposeChildren and closes the modal.
 */
using System;
using Quavirel.Plugin.Device;
using Xamarin.Forms;
using MvvmCross.Core.ViewModels;
using MvvmCross.Forms.Presenter.Core;
using MvvmCross.Platform;
using System.Windows.Input;

namespace RaldaNix.MyDealer.Core
{
    public class NewsDetailViewModel : MvxBaseViewModel
    {
        public string TextBackButton => Translations.Back;

        private NewsDetailItemViewModel _detail;
        public NewsDetailItemViewModel Detail
        {
            get { return _detail; }
            set
            {
                SetProperty(ref _detail, value);
            }
        }

        private bool _showActivityIndicator = false;
        public bool ShowActivityIndicator
        {
            get { return _showActivityIndicator; }
            set { SetProperty(ref _showActivityIndicator, value); }
        }

        private bool _disposeChildren = false;
        public bool DisposeChildren
        {
            get => _disposeChildren;
            set => SetProperty(ref _disposeChildren, value);
        }

        private MvxCommand _backCommand;
        public ICommand BackCommand
        {
            get
            {
                _backCommand = _backCommand ?? new MvxCommand(() =>
                {
                    // ClearData must run before Detail is nulled, since the null-conditional call
                    // would otherwise do nothing.
                    Detail?.ClearData();
                    Detail = null;
                    DisposeChildren = true;
                    CloseModal(this);
                });
                return _backCommand;
            }
        }

        public NewsDetailViewModel(IModelFacade modelFacade)
            : base(modelFacade)
        {
        }

        public void Init(int titleId, int articleId)
        {
            SetTitle(titleId);
            FetchDetail(articleId);
        }

        protected override void SetBusy(bool busy)
        {
            ShowActivityIndicator = busy;
        }

        private async void FetchDetail(int id)
        {
            try
            {
                SetBusy(true);
                var newsDetail = await _modelFacade.FetchNewsDetail(id).ConfigureAwait(false);

                // Built by the container, which supplies the model facade its constructor needs; a
                // null article still yields an empty Detail, because SetContext ignores null.
                var detailViewModel = Mvx.IocConstruct<NewsDetailItemViewModel>();
                detailViewModel.SetContext(newsDetail);
                Detail = detailViewModel;

                newsDetail = null;
                detailViewModel = null;
                SetBusy(false);
            }
            catch (Exception)
            {
                // On any failure the indicator is switched off and Detail stays as it was.
                SetBusy(false);
            }
        }
    }
}
