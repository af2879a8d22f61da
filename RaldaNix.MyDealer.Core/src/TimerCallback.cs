/*
 * Internal delegate type for a callback taking one untyped state object.
 */
using System;

namespace RaldaNix.MyDealer.Core
{
	delegate void TimerCallback(Object state);
}
