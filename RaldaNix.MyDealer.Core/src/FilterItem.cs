/*
 * Selectable filter entry; only Selected raises change notifications through SetProperty, while
 * Id, Title and PK are plain properties.
 */
namespace RaldaNix.MyDealer.Core
{
    public class FilterItem : MDPropertyChanged
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string PK { get; set; }

        private bool _selected;
        public bool Selected
        {
            get { return _selected; }
            set { SetProperty(ref _selected, value); }
        }
    }
}
