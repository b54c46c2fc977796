/*
 * Registers a new user. The sign-in command sends the NewUser fields to the user processor, stores
 * the returned customer id under "custId" in preferences and shows a message. The resend command
 * asks for a confirmation email for the stored id, and errors from either call appear as alerts.
 */
using System;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using Xamarin.Essentials;
using Lornefen.Models;
using Xamarin.Forms;
using System.Linq;

namespace Lornefen
{
	public class RegisterPageModel : BasePageModel
    {
        RegisterUser new_user_property;
		public RegisterUser NewUser
		{
			get { return new_user_property; }
			set
			{
				if (Equals(new_user_property, value))
					return;

				new_user_property = value;
				// Raised so the view re-reads the command; each read builds a new command whose
				// can-execute checks NewUser.CanSubmit.
				OnPropertyChanged(nameof(OnSignInButtonTapped));
				OnPropertyChanged();
			}
		}

		IUserProcessor _userProcessor;
		public RegisterPageModel(IUserProcessor userProcessor)
		{
			_userProcessor = userProcessor;

			NewUser = new RegisterUser();
		}

		bool show_message_property;
		public bool ShowMessage
		{
			get { return show_message_property; }
			set
			{
				if (show_message_property == value)
					return;

				show_message_property = value;
				OnPropertyChanged();
			}
		}

		public FreshMvvm.FreshAwaitCommand OnResendTapped => new FreshMvvm.FreshAwaitCommand(async (tcs) =>
		{
			try
			{
				// Uses the id stored by sign-up; with none stored it sends 0.
				long cust_id = Preferences.Get("custId", 0L);
				CheckInternet();

				await _userProcessor.SendConfirmationEmail(new SendRegistrationVerificationEmailRequest
				{
					CustomerId = cust_id
				});

				await CoreMethods.DisplayAlert("Lornefen", "We've sent you the confirmation email. Please check your junk mail if you have not received the email.", "Dismiss");

				ShowMessage = true;
			}
			catch (Exception ex)
			{
				await CoreMethods.DisplayAlert("Somthing went wrong!", ex.Message, "Dismiss");
			}
			finally
			{
				// Completes the await command whether the call succeeded or failed, so it can run
				// again.
				tcs?.SetResult(true);
			}
		});

		public FreshMvvm.FreshAwaitCommand OnCloseMessageTapped => new FreshMvvm.FreshAwaitCommand(async (tcs) =>
		{
			ShowMessage = false;

			tcs?.SetResult(true);
		});

		public FreshMvvm.FreshAwaitCommand OnSignInButtonTapped => new FreshMvvm.FreshAwaitCommand(async (tcs) =>
		{
			try
			{ 
				IsBusy = true;
				CheckInternet();

				RegisterResponse register_response = await _userProcessor.SignupUser(NewUser.FirstName, NewUser.LastName, NewUser.Password, NewUser.Email, NewUser.Company);

				// A server error text becomes the alert message through the catch below.
				if(register_response.ErrorText != null)
				{
					throw new ArgumentException(register_response.ErrorText);
				}

				// The first returned record's id; PriceGridPageModel reads this key to set
				// IsLoggedIn.
				long cust_id = register_response.Data.First().Id;
				Preferences.Set("custId", cust_id);

				IsBusy = false;
				ShowMessage = true;
			}
			catch (Exception ex)
			{
				IsBusy = false;
				await CoreMethods.DisplayAlert("Something went wrong!", ex.Message, "Dismiss");
			}
			finally
			{
				tcs?.SetResult(true);
			}
		}, () => !IsBusy && NewUser != null && NewUser.CanSubmit);
    }
}
