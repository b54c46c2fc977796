/*
 * Backs an account screen. When the page appears, it loads the stored customer's record through
 * the user processor, copies the first data entry into bindable properties and builds a one-line
 * address. Bindable commands then switch between a personal-details tab and a company tab, save
 * the edited record back through the processor, open an external page, push a password-change
 * page, or log out by clearing the stored customer id. Each property setter skips change
 * notification when the new value equals the old one.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using FreshMvvm;
using DataAccess.BusinessLogic;
using DataAccess.Models;

namespace Lornefen
{
    public class AccountPageModel : BasePageModel
    {
        /// <summary>
        /// Supplied through the constructor; used to load the user when the page appears and to
        /// save edits.
        /// </summary>
        IUserProcessor _userProcessor;
        int _selectedTab;
        bool _personalDetailsVisible;
        bool _companyVisible;
        Datum _userData;
        string _phoneNumber;
        string _displayAddress;
        string _avatarUrl;
        bool _hasAvatar;
        UserResponse _user;
        string _fullName;

        public AccountPageModel(IUserProcessor userProcessor)
        {
            this._userProcessor = userProcessor;
        }

        public int SelectedTab
        {
            get => _selectedTab;
            private set
            {
                if (_selectedTab == value)
                    return;

                _selectedTab = value;

                // Also notifies for OnTabSelected, whose getter builds a new command on each read,
                // so bound views pick up a fresh command instance after a tab change.
                OnPropertyChanged(nameof(OnTabSelected));
                OnPropertyChanged(nameof(SelectedTab));
            }
        }

        public bool PersonalDetailsVisible
        {
            get => _personalDetailsVisible;
            private set
            {
                if (_personalDetailsVisible == value)
                    return;

                _personalDetailsVisible = value;
                OnPropertyChanged(nameof(PersonalDetailsVisible));
            }
        }

        public bool CompanyVisible
        {
            get => _companyVisible;
            private set
            {
                if (_companyVisible == value)
                    return;

                _companyVisible = value;
                OnPropertyChanged(nameof(CompanyVisible));
            }
        }

        public Datum UserData
        {
            get => _userData;
            set
            {
                if (Equals(_userData, value))
                    return;

                _userData = value;
                OnPropertyChanged(nameof(UserData));
            }
        }
        public string PhoneNumber
        {
            get => _phoneNumber;
            set
            {
                if (string.Equals(_phoneNumber, value, StringComparison.Ordinal))
                    return;

                _phoneNumber = value;
                OnPropertyChanged(nameof(PhoneNumber));
            }
        }
        public string DisplayAddress
        {
            get => _displayAddress;
            set
            {
                if (string.Equals(_displayAddress, value, StringComparison.Ordinal))
                    return;

                _displayAddress = value;
                OnPropertyChanged(nameof(DisplayAddress));
            }
        }
        public string AvatarUrl
        {
            get => _avatarUrl;
            set
            {
                if (string.Equals(_avatarUrl, value, StringComparison.Ordinal))
                    return;

                _avatarUrl = value;
                OnPropertyChanged(nameof(AvatarUrl));
            }
        }
        public bool HasAvatar
        {
            get => _hasAvatar;
            set
            {
                if (_hasAvatar == value)
                    return;

                _hasAvatar = value;
                OnPropertyChanged(nameof(HasAvatar));
            }
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // The stored customer id; 0 is used when none is stored, for example after logout has
            // removed it.
            var id = Preferences.Get("custId", 0L);

            try
            {
                IsBusy = true;

                // Runs inside the try, before the network request, so anything it throws is
                // reported by the alert below.
                CheckInternet();

                User = await _userProcessor.GetUser(id);
                // UserData uses FirstOrDefault, but the lines that follow use First, so an empty
                // Data list throws InvalidOperationException there and ends in the alert.
                UserData = User.Data.FirstOrDefault();

                FullName = User.Data.First().FullName;
                // First and FirstOrDefault return the same element here, so EditUser is the same
                // Datum instance as UserData, and the save command sends whatever edits the view
                // made to that object.
                EditUser = User.Data.First();
                PhoneNumber = UserData?.Phones?.FirstOrDefault()?.PhoneNumber;
                // Starts from Address1, or an empty string when there is no address, so the
                // appends below always have a string to build on.
                DisplayAddress = UserData?.Addresses?.FirstOrDefault()?.Address1 ?? "";
                AvatarUrl = User.Data.First().AvatarUrl;
                HasAvatar = User.Data.First().HasAvatar;

                // Each non-blank part is appended after a comma; for example Address1 "12 Oak St",
                // blank Address2, City "Reno", StateAbbr "NV" and ZipCode "89501" give "12 Oak St,
                // Reno, NV, 89501".
                if (!string.IsNullOrWhiteSpace(UserData?.Addresses?.FirstOrDefault()?.Address2))
                    DisplayAddress = DisplayAddress + ", " + UserData?.Addresses?.FirstOrDefault()?.Address2;
                if (!string.IsNullOrWhiteSpace(UserData?.Addresses?.FirstOrDefault()?.City))
                    DisplayAddress = DisplayAddress + ", " + UserData?.Addresses?.FirstOrDefault()?.City;
                if (!string.IsNullOrWhiteSpace(UserData?.Addresses?.FirstOrDefault()?.StateAbbr))
                    DisplayAddress = DisplayAddress + ", " + UserData?.Addresses?.FirstOrDefault()?.StateAbbr;
                // ZipCode is tested only for null rather than blankness, so any non-null value is
                // appended.
                if (UserData?.Addresses?.FirstOrDefault()?.ZipCode != null)
                    DisplayAddress = DisplayAddress + ", " + UserData?.Addresses?.FirstOrDefault()?.ZipCode;

                // Restores panel visibility for the current tab on every appearance; any value
                // other than 0 or 1 leaves both flags as they were.
                switch (SelectedTab)
                {
                    case 0: //personal details
                        PersonalDetailsVisible = true;
                        CompanyVisible = false;
                        break;
                    case 1:
                        PersonalDetailsVisible = false;
                        CompanyVisible = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Cleared before the alert is awaited so the busy state does not stay on while the
                // dialog is open; finally clears it again.
                IsBusy = false;
                await CoreMethods.DisplayAlert("LorneFen", ex.Message, "Dismiss");
            }
            finally
            {
                IsBusy = false;
            }
        }

        public FreshAwaitCommand OnLogoutTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            try
            {
                // With the id removed, the next load falls back to id 0.
                Preferences.Remove("custId");

                // Replacing MainPage with a new container rooted at the login page drops the whole
                // current navigation stack, so back navigation cannot return here.
                var navContainer = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<LoginPageModel>(true));
                Application.Current.MainPage = navContainer;
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("LorneFen", ex.Message, "Dismiss");
            }
        });

        public FreshAwaitCommand OnEditCompanyTapped => new FreshAwaitCommand(async tcs =>
        {
            await Browser.OpenAsync("https://www.lornefen.example/cdni");
            // Completes the task the command awaits; tcs may be null, hence the null-conditional
            // call.
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnChangePasswordTapped => new FreshAwaitCommand(async tcs =>
        {
            await CoreMethods.PushPageModel<ChangePasswordPageModel>(true);
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnSaveTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            try
            {
                // EditUser is set only by a successful load on appearance; if it is still null,
                // user.Id throws and the catch shows the message.
                var user = EditUser;

                var request = new UpdateUserRequest
                {
                    Id = user.Id,
                    Customer = user
                };

                CheckInternet();
                // The user's id is passed both inside the request and as a separate argument.
                await _userProcessor.SaveUser(request, user.Id);
                await CoreMethods.DisplayAlert("Lornefen", "Your profile was saved successfully!", "OK");
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("LorneFen", ex.Message, "Dismiss");
            }
            finally
            {
                // Completed in finally so the command's task finishes on success and failure
                // alike.
                tcs?.SetResult(true);
            }
        });

        public FreshAwaitCommand OnTabSelected => new FreshAwaitCommand((par, tcs) =>
        {
            // The parameter must be a string holding an integer, such as "1" from a binding;
            // anything else leaves the tab unchanged but still completes the task.
            if (par is string s
                && int.TryParse(s, out int state))
            {
                SelectedTab = state;

                // Same tab-to-panel mapping as in ViewIsAppearing; the two switches must stay in
                // step when tabs are added.
                switch (SelectedTab)
                {
                    case 0:
                        PersonalDetailsVisible = true;
                        CompanyVisible = false;
                        break;
                    case 1:

                        PersonalDetailsVisible = false;
                        CompanyVisible = true;
                        break;
                }
            }

            tcs?.SetResult(true);
        });

        /// <summary>
        /// Holds the full response from the last load; assigning the same instance again raises no
        /// notification.
        /// </summary>
        public UserResponse User
        {
            get => _user;
            private set
            {
                if (Equals(_user, value))
                    return;

                _user = value;
                OnPropertyChanged(nameof(User));
            }
        }
        public string FullName
        {
            get => _fullName;
            private set
            {
                if (string.Equals(_fullName, value, StringComparison.Ordinal))
                    return;

                _fullName = value;
                OnPropertyChanged(nameof(FullName));
            }
        }

        private Datum _editUser;

        public Datum EditUser
        {
            set
            {
                if (Equals(_editUser, value))
                    return;

                _editUser = value;
                OnPropertyChanged(nameof(EditUser));
            }
            get
            {
                return _editUser;
            }
        }



    }
}
