/*
 * Internal master-detail view model contract: gives the root page's view model type and an
 * activation hook.
 */
namespace MvvmCross.Forms.Presenter.Core {
    using MvvmCross.Core.ViewModels;
    using System;

    internal interface IMvxMasterDetailViewModel : IMvxViewModel
    {
        void RootContentPageActivated();
        Type RootContentPageViewModelType { get; }
    }
}
