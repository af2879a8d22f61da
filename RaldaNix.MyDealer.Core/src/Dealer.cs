using System;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.IO;
using System.Windows.Input;
using MvvmCross.Core.ViewModels;
using SQLite.Net.Attributes;

namespace RaldaNix.MyDealer.Core
{
    /// <summary>
    /// Dealer read from JSON and stored in SQLite. Selected is neither sent nor stored.
    /// </summary>
    public class Dealer : BaseDbItem
    {
        /// <summary>
        /// Registered with DealerListviewCell as its owner, while Dealer keeps Selected in a plain
        /// field.
        /// </summary>
        public static readonly BindableProperty SelectedProperty = BindableProperty.Create("Selected", typeof(bool), typeof(DealerListviewCell), false, propertyChanged: null);

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [JsonProperty ("id"), Column ("external_id")]
        public int Id { get; protected set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        [JsonProperty ("name"), Column ("name")]
        public string Name { get; protected set; }

        private bool _selected;
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="RaldaNix.MyDealer.Core.Dealer"/> is selected.
        /// </summary>
        /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
        [JsonIgnore, Ignore]
        public bool Selected { 
            get { return _selected; }
            set { SetProperty(ref _selected, value); }
        }

        private MvxCommand _checkboxTappedCommand;
        [JsonIgnore, Ignore] public ICommand CheckboxTappedCommand
        {
            get
            {
                // Created on first use and reused after that. Each run flips Selected and notifies
                // the UI.
                _checkboxTappedCommand = _checkboxTappedCommand ?? new MvxCommand(() =>
                    {
                        Selected = !Selected;
                    });

                return _checkboxTappedCommand;
            }
        }

        public Dealer()
        {
            Pk = Guid.NewGuid().ToString();
        }
    }
}
