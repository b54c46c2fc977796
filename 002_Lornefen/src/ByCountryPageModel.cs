/*
 * Backs a country list screen. When the view appears, it reads the beta-tester preference and
 * loads countries from the injected values processor into CountryList, showing an alert if
 * anything throws. Tapping a country builds a PDF descriptor from the item's file name and pushes
 * the PDF viewer page, and the camera command pushes the camera page. The constructor builds an
 * A–Z Alphabet list once, and a toggle command flips SearchBarVisible.
 */
using System;
using System.Collections.Generic;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Xamarin.Essentials;

namespace Lornefen
{
    public class ByCountryPageModel : BasePageModel
    {
        #region Members

        IValuesProcessor _valuesProcessor;
        private List<CountryItem> _countryList;
        private List<string> _alphabet;
        private bool _searchBarVisible;

        #endregion

        #region Constructor

        public ByCountryPageModel(IValuesProcessor valueProcessor)
        {
            _valuesProcessor = valueProcessor;
            Alphabet = new List<string>();
            // Character codes 65 through 90 cast to char give the uppercase letters A to Z, so
            // Alphabet ends with 26 single-letter strings.
            for (int i = 65; i <= 90; i++)
            {
                Alphabet.Add($"{(char)i}");
            }
        }

        #endregion

        #region Properties

        public List<CountryItem> CountryList
        {
            get => _countryList;
            private set
            {
                // Equals on two lists compares references, so assigning a new list with the same
                // countries still raises a change, while assigning the same instance does not.
                if (Equals(_countryList, value))
                    return;
                _countryList = value;
                OnPropertyChanged();
            }
        }

        public List<string> Alphabet
        {
            get => _alphabet;
            set
            {
                if (Equals(_alphabet, value))
                    return;
                _alphabet = value;
                OnPropertyChanged();
            }
        }

        public bool SearchBarVisible
        {
            get => _searchBarVisible;
            private set
            {
                if (_searchBarVisible == value)
                    return;
                _searchBarVisible = value;
                OnPropertyChanged(nameof(OnSearchIconTapped));
                OnPropertyChanged();
            }
        }

        #endregion

        #region Commands

        public FreshAwaitCommand OnSearchIconTapped => new FreshAwaitCommand((par, tcs) =>
        {
            SearchBarVisible = !SearchBarVisible;
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnCountryTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            // The parameter must be the list view's tap event args, and its ItemData must be a
            // CountryItem; any other type makes these casts throw.
            var tappedItem = (CountryItem)((Syncfusion.ListView.XForms.ItemTappedEventArgs)par).ItemData;
            var fileUrl = $"https://downloads.publisher.example/bnbpdf/{tappedItem.Filename}";

            var dto = new CustomerMobileProductPdfDto
            {
                MobileLink = fileUrl,
                IssueName = $"The Banknote Book",
                FileName = tappedItem.Filename,
                IsBankNotebook = true
            };

            await CoreMethods.PushPageModel<PdfViewPageModel>(dto);
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnCameraTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            await CoreMethods.PushPageModel<CameraPageModel>(null, true, true);
            tcs?.SetResult(true);
        });
        #endregion

        #region Overrides

        /// <summary>
        /// Exceptions from the preference read, CheckInternet or GetCountryList are caught in this
        /// async void override and turned into an alert, leaving CountryList as it was.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            try
            {
                IsBetaTester = Preferences.Get("IsBetaTester", false);
                CheckInternet();
                CountryList = (await _valuesProcessor.GetCountryList()).Data;
            }
            catch (Exception)
            {
                await CoreMethods.DisplayAlert("Lornefen", "Something went wrong!", "Dismiss");
            }
        }

        #endregion
    }
}
