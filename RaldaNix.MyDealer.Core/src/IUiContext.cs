/*
 * Exposes one settable, untyped object holding the current UI context.
 */
using System;

namespace RaldaNix.MyDealer.Core
{
	public interface IUiContext
	{
		Object CurrentContext { get; set; }
	}
}
