using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// Grid cell built once for its size, then set up again for every item bound to it.
    /// </summary>
    public abstract class FastGridCell : ViewCell
    {
        public Size CellSize { get; set; }

        public bool IsInitialized { get; private set; }

        public void PrepareCell(Size cellSize)
        {
            CellSize = cellSize;
            InitializeCell();
            IsInitialized = true;
            SetupCell(false);
        }

        protected abstract void InitializeCell();

        protected abstract void SetupCell(bool isRecycled);

        public virtual void OnSizeChanged(Size size)
        {
            CellSize = size;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (IsInitialized)
                SetupCell(true);
        }
    }
}
