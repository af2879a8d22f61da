/*
 * Two presentation hints: one carries the view-model type to show modally, the other carries the
 * view-model instance whose modal view is to be closed.
 */
using System;

using MvvmCross.Core.ViewModels;

namespace RaldaNix.MyDealer.Core
{
	public class MvxModalPresentationHint : MvxPresentationHint
	{
		public Type Type { get; private set; }
		public MvxModalPresentationHint(Type type)
		{
			Type = type;
		}
	}

	public class MvxCloseModalPresentationHint : MvxPresentationHint
	{
		public IMvxViewModel ViewModel { get; private set; }
		public MvxCloseModalPresentationHint(IMvxViewModel viewModel)
		{
			ViewModel = viewModel;
		}
	}

}
