/*
 * Shows the service history of one vehicle and lets the user switch vehicles through
 * CarSelectPopUpViewModel. Init subscribes to that popup's "LoadVehicleHistory" message and runs
 * SetUpView. SetUpView takes the facade's selected vehicle, or else the details of the first
 * vehicle, and then loads its history. SelectedVehicle writes every change back to the model
 * facade, so the popup and later visits start from it. ShowListEmptyText is recomputed from both
 * History and ShowActivityIndicator, so the empty message appears only once loading ends.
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
    public class HistoryViewModel : MvxBaseViewModel
    {
        public string TextContactButton => Translations.Contact;
        public string TextMileage => Translations.Mileage;
        public string TextConcession => Translations.Concession;
        public string TextNoHistoryFound => Translations.NoHistoryFound;
        public string TextNoVehicleSelected => Translations.NoVehiclesFound;

        public bool IsPhone => Device.Idiom == TargetIdiom.Phone;
        public bool IsTablet => !IsPhone;

        private Vehicle _selectedVehicle;
        public Vehicle SelectedVehicle
        {
            get => _selectedVehicle;
            set
            {
                var vehicleChanged = SetProperty(ref _selectedVehicle, value);
                if (vehicleChanged)
                {
                    // The popup reads this facade value to mark the current vehicle.
                    _modelFacade.SelectedVehicle = value;
                    CarSelected = value != null;
                    ImageSet = value != null && !string.IsNullOrEmpty(value.Image);
                }
            }
        }

        private List<VehicleHistoryItem> _history;
        public List<VehicleHistoryItem> History
        {
            get => _history;
            set
            {
                var changed = SetProperty(ref _history, value);
                if (changed)
                {
                    if (_history == null)
                    {
                        ListNotEmpty = false;
                        // While loading, the empty text stays hidden. E.g. History set to an empty
                        // list with the indicator on gives false, and SetBusy(false) later turns
                        // it true through the indicator setter.
                        ShowListEmptyText = !ShowActivityIndicator;
                    }
                    else
                    {
                        ListNotEmpty = _history.Count > 0;
                        ShowListEmptyText = _history.Count <= 0 && !ShowActivityIndicator;
                    }
                }
            }
        }

        private bool _imageSet;
        public bool ImageSet
        {
            get => _imageSet;
            set
            {
                SetProperty(ref _imageSet, value);
            }
        }

        private bool _showActivityIndicator;
        public bool ShowActivityIndicator
        {
            get => _showActivityIndicator;
            set
            {
                var changed = SetProperty(ref _showActivityIndicator, value);
                if (changed)
                {
                    // With no list yet, the empty text is hidden while loading and shown after,
                    // as in the non-null branch.
                    if (History == null)
                    {
                        ShowListEmptyText = !value;
                    }
                    else
                    {
                        ShowListEmptyText = History.Count <= 0 && !value;
                    }
                }
            }
        }

        private bool _listNotEmpty;
        public bool ListNotEmpty
        {
            get => _listNotEmpty;
            set
            {
                SetProperty(ref _listNotEmpty, value);
            }
        }

        private bool _showListEmptyText = true;
        public bool ShowListEmptyText
        {
            get => _showListEmptyText;
            set
            {
                SetProperty(ref _showListEmptyText, value);
            }
        }

        private bool _carSelected;
        public bool CarSelected
        {
            get => _carSelected;
            set
            {
                SetProperty(ref _carSelected, value);
            }
        }

        private MvxCommand _pickVehicleCommand;
        public ICommand PickVehicleCommand
        {
            get
            {
                _pickVehicleCommand = _pickVehicleCommand ?? new MvxCommand(OnVehiclesClicked);
                return _pickVehicleCommand;
            }
        }

        public HistoryViewModel(IModelFacade modelFacade)
            :base(modelFacade)
        {
        }

        public void Init(int titleId)
        {
            SetTitle(titleId);
            // PickCar in the popup sends this message with the tapped vehicle.
            MessagingCenter.Subscribe<CarSelectPopUpViewModel, Vehicle>(this, "LoadVehicleHistory",
                (sender, arg) =>
                {
                    RefreshView(arg);
                });
            SetUpView();
        }

        protected override void SetBusy(bool busy)
        {
            // Routes the busy state to the indicator, whose setter also updates ShowListEmptyText.
            ShowActivityIndicator = busy;
        }

        private void OnVehiclesClicked()
        {
            // Opens the vehicle picker as a modal; its choice comes back through the message
            // subscribed in Init.
            ShowModalView<CarSelectPopUpViewModel>();
        }

        async void SetUpView()
        {
            SetBusy(true);
            try
            {
                if (_modelFacade.SelectedVehicle == null)
                {
                    var vehicles = await _modelFacade.GetVehicles();

                    // With no stored selection the first vehicle's VIN is used; no vehicles or an
                    // empty VIN leaves SelectedVehicle null.
                    string vin = vehicles.FirstOrDefault()?.Vin;
                    SelectedVehicle = string.IsNullOrEmpty(vin)
                        ? null
                        : await _modelFacade.GetVehicleDetail(vin);
                }
                else
                {
                    SelectedVehicle = _modelFacade.SelectedVehicle;
                }

                // Each early return and any exception still reach finally, so the indicator is
                // switched off in every case.
                if (SelectedVehicle == null) return;

                var history = await _modelFacade.GetVehicleHistory(SelectedVehicle.Vin).ConfigureAwait(false);
                if (history == null) return;

                History = history.ToList();

                if (History == null) return;
                RaisePropertyChanged("SetUpView");
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                SetBusy(false);
            }
        }

        async void RefreshView(Vehicle newVehicle)
        {
            SetBusy(true);
            try
            {
                if (newVehicle != null && !string.IsNullOrEmpty(newVehicle.Vin))
                {
                    // Details are fetched only for a different VIN; if that fetch returns null,
                    // the current vehicle is kept.
                    if (SelectedVehicle == null || SelectedVehicle.Vin != newVehicle.Vin)
                    {
                        var detailedVehicleInformation = await _modelFacade.GetVehicleDetail(newVehicle.Vin);
                        SelectedVehicle = detailedVehicleInformation ?? SelectedVehicle;
                    }
                }

                // The old history is cleared first, so the list is empty while the new one loads
                // and stays null if no vehicle is selected.
                History = null;
                if (SelectedVehicle != null)
                {
                    var history = await _modelFacade.GetVehicleHistory(SelectedVehicle.Vin);
                    History = history?.ToList();
                }
                RaiseAllPropertiesChanged();
            }
            catch (Exception)
            {
            }
            finally
            {
                SetBusy(false);
            }
        }
    }
}
