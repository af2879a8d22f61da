/*
 * Holder for one untyped current-context object, freely set and read.
 */
namespace RaldaNix.MyDealer.Core
{
    public class UiContext
    {
        public object CurrentContext { get; set; }


    }
}
