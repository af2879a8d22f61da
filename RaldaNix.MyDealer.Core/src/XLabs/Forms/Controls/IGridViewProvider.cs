/*
 * Contract for a grid view that can be told to reload its data.
 */
namespace XLabs.Forms.Controls
{
    public interface IGridViewProvider
    {
        void ReloadData();
    }
}
