/*
 * Shows the user's vehicles in a popup list and reports the one tapped. Init starts SetupMenu,
 * which loads the vehicles from the model facade, marks the one whose Pk matches the facade's
 * selected vehicle, refreshes every binding and only then sets initialized. From that point a new
 * SelectedItem goes to PickCar, which broadcasts the vehicle as "LoadVehicleHistory" and closes
 * the modal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quavirel.Plugin.Device;
using MvvmCross.Core.ViewModels;
using Xamarin.Forms;
using MvvmCross.Forms.Presenter.Core;
using System.Windows.Input;

namespace RaldaNix.MyDealer.Core
{
    public class CarSelectPopUpViewModel : MvxBaseViewModel
    {
        public string TextTitle => Translations.CarSelectTitle;
        public string TextCloseButton => Translations.Close;
        public string TextNoVehiclesFound => Translations.NoVehiclesFound;
        public int RowHeight => 70;

        private List<Vehicle> _menuItems;
        public List<Vehicle> MenuItems
        {
            get { return _menuItems; }
            set
            {
                SetProperty(ref _menuItems, value);
                if (value != null && value.Count > 0)
                {
                    // Sizes the list to its rows, e.g. 4 vehicles × 70 = 280; a null or empty list
                    // keeps the previous height, which starts at 300.
                    ListHeight = value.Count * RowHeight;
                }
            }
        }

        private Vehicle _selectedItem;
        public Vehicle SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                SetProperty(ref _selectedItem, value);
                // Before SetupMenu finishes, a selection is only stored and neither sends a
                // message nor closes the popup.
                if (initialized)
                {
                    PickCar(_selectedItem);
                }
            }
        }

        private double _listHeight = 300;
        public double ListHeight
        {
            get => _listHeight;
            set => SetProperty(ref _listHeight, value);
        }

        public bool ListNotEmpty
        {
            get
            {
                // Has no notification of its own; views see it change through
                // RaiseAllPropertiesChanged in SetupMenu.
                return MenuItems?.Count > 0;
            }
        }

        private MvxCommand _closeCommand;
        public ICommand CloseCommand
        {
            get
            {
                _closeCommand = _closeCommand ?? new MvxCommand(ClosePopup);
                return _closeCommand;
            }
        }

        public CarSelectPopUpViewModel(IModelFacade modelFacade)
            : base(modelFacade)
        {
        }

        public void Init()
        {
            SetupMenu();
        }

        private void ClosePopup()
        {
            CloseModal(this);
        }

        private void PickCar(Vehicle vehicle)
        {
            MessagingCenter.Send(this, "LoadVehicleHistory", vehicle);
            CloseModal(this);
        }

        private bool initialized = false;

        private async void SetupMenu()
        {
            try
            {
                var vehicles = await _modelFacade.GetVehicles();

                MenuItems = vehicles?.ToList();

                // Writes the field, not the property, so this preselection doesn't go through
                // PickCar.
                _selectedItem = _modelFacade.SelectedVehicle;
                foreach (var item in MenuItems)
                {
                    item.Selected = item.Pk == _selectedItem?.Pk;
                }

                RaiseAllPropertiesChanged();
                // Any exception while loading lands in the empty catch and leaves this false, so
                // later taps change nothing.
                initialized = true;
            }
            catch (Exception)
            {
            }
        }
    }
}
