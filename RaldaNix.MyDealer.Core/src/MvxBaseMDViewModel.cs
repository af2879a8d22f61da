using System;
using MvvmCross.Forms.Presenter.Core;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// The main screen: the menu as master and the dashboard as the root of the detail.
    /// </summary>
    public class MvxBaseMDViewModel : MvxBaseViewModel, IMvxMasterDetailViewModel
    {
        public MvxBaseMDViewModel(IModelFacade modelFacade) : base(modelFacade)
        {
        }

        public Type RootContentPageViewModelType => typeof(DashboardViewModel);

        public void RootContentPageActivated()
        {
        }
    }
}
