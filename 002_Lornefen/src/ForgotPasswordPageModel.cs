/*
 * Sends a password reset request for the entered email address through the user processor. On
 * success it confirms the request and navigates back. Validation, connectivity and request
 * failures all reach one catch, which shows the exception message.
 */
using System;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;

namespace Lornefen
{
    public class ForgotPasswordPageModel : BasePageModel
    {
        IUserProcessor _userProcessor;

        string emailAddress;
        public string EmailAddress
        {
            get { return emailAddress; }
            set
            {
                if (string.Equals(emailAddress, value, StringComparison.Ordinal))
                    return;

                emailAddress = value;
                OnPropertyChanged();
            }
        }

        public ForgotPasswordPageModel(IUserProcessor userProcessor)
        {
            _userProcessor = userProcessor;
        }

        public FreshAwaitCommand OnSendTapped
        {
            get
            {
                return new FreshAwaitCommand(async (tcs) =>
                {
                    try
                    {
                        // A blank address is raised as an exception so that the same catch shows
                        // its message, and no request is made.
                        if (string.IsNullOrWhiteSpace(EmailAddress))
                            throw new ArgumentException("Please provide an email address!");

                        CheckInternet();

                        await _userProcessor.ResetPassword(new ResetPasswordRequest { EmailAddress = EmailAddress });

                        await CoreMethods.DisplayAlert("Lornefen", "We've sent you an email with instructions to reset your password.", "OK");
                        // The user is navigated back only after the request and the confirmation
                        // alert have both completed.
                        OnBackButtonTapped.Execute(null);
                    }
                    catch (Exception e)
                    {
                        await CoreMethods.DisplayAlert("Lornefen", e.Message, "Dismiss");
                    }
                    finally
                    {
                        // Completing the task source here covers the success, validation and
                        // failure paths alike.
                        tcs?.SetResult(true);
                    }
                });
            }
        }


    }
}
