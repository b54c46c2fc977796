/*
 * Changes the logged-in customer's password: the save command reads the stored customer id, sends
 * the current and new passwords through the injected user processor, confirms success with an
 * alert and then goes back.
 */
using System;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Xamarin.Essentials;

namespace Lornefen
{
    public class ChangePasswordPageModel : BasePageModel
    {
        #region Members

        IUserProcessor _userProcessor;
        private string _currentPassword;
        private string _newPassword;

        #endregion

        #region Constructor

        public ChangePasswordPageModel(IUserProcessor userProcessor)
        {
            _userProcessor = userProcessor;
        }

        #endregion

        #region Properties

        public string CurrentPassword
        {
            get => _currentPassword;
            set
            {
                if (string.Equals(_currentPassword, value, StringComparison.Ordinal))
                    return;
                _currentPassword = value;
                OnPropertyChanged();
            }
        }

        public string NewPassword
        {
            get => _newPassword;
            set
            {
                if (string.Equals(_newPassword, value, StringComparison.Ordinal))
                    return;
                _newPassword = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Commands

        public FreshAwaitCommand OnSaveTapped => new FreshAwaitCommand(async tcs =>
        {
            try
            {
                // A stored id of 0 counts as not logged in, and the thrown exception's message
                // becomes the alert text in the catch.
                var custId = Preferences.Get("custId", 0L);
                if (custId == 0)
                    throw new ArgumentException("You have not logged in!");

                CheckInternet();
                await _userProcessor.ChangePassword(new ChangePasswordRequest
                {
                    CurrentPassword =  CurrentPassword,
                    CustomerId = custId,
                    Password = NewPassword
                });

                await CoreMethods.DisplayAlert("Lornefen", "Your password was changed successfully!", "OK");
                // Navigation back runs only after the user dismisses the awaited success alert.
                OnBackButtonTapped.Execute(null);
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is shown with its own message, and the page
                // stays open.
                await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
            }
            finally
            {
                // The task source is completed on every path, success or failure, so the awaiting
                // command is always released.
                tcs?.SetResult(true);
            }
        });

        #endregion
    }
}
