/*
 * Carries a view's height and width. PortraitMode is true only when height strictly exceeds width,
 * so a square counts as landscape.
 */
namespace RaldaNix.MyDealer.Core
{
    public class SizeChangedInfoEventArgs
    {
        public double Height { get; set; }

        public double Width { get; set; }

        public bool PortraitMode
        {
            get
            {
                return Height > Width;
            }
        }

        public SizeChangedInfoEventArgs(double height, double width)
        {
            Height = height;
            Width = width;
        }
    }
}
