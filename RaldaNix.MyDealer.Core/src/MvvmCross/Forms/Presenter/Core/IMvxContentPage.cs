/*
 * MvvmCross page contract: a view and data consumer that also carries its settable view model
 * request.
 */
namespace MvvmCross.Forms.Presenter.Core {
    using MvvmCross.Core.Views;
    using MvvmCross.Core.ViewModels;
    using MvvmCross.Platform.Core;

    public interface IMvxContentPage : IMvxView, IMvxDataConsumer
    {
        MvxViewModelRequest Request { get; set; }
    }
}
