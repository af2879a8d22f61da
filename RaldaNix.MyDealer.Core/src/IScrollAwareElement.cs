/*
 * Contract for a scrolling control: start, stop and scroll events, each paired with a method that
 * raises it from outside.
 */
namespace RaldaNix.MyDealer.Core
{
  using System;

  public interface IScrollAwareElement
  {
    event EventHandler OnStartScroll;

    event EventHandler OnStopScroll;

    event EventHandler<ControlScrollEventArgs> OnScroll;

    void RaiseOnScroll(float delta, float currentY);

    void RaiseOnStartScroll();

    void RaiseOnStopScroll();
  }
}
