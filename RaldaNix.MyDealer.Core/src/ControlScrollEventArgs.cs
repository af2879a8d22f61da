/*
 * Event data pairing a scroll delta with the current Y position, both stored exactly as passed.
 */
using System;
using MvvmCross.Platform;

using Xamarin.Forms;

namespace RaldaNix.MyDealer.Core
{
	public class ControlScrollEventArgs : EventArgs
	{
		public float Delta { get; set; }

		public float CurrentY { get; set;}

		public ControlScrollEventArgs (float delta, float currentY)
		{
			Delta = delta;
			CurrentY = currentY;
		}
	}

}
