/*
 * Maps account actions (login, signup, password changes, profile, ads, tutorial and PDFs) onto
 * named endpoints of IApiService. LogIn is the step with side effects: it stores the returned
 * customer id in Preferences, and from then on ApiService appends that id to most request paths.
 * Calls whose reply is not needed post with Object as the result type, but they still throw on a
 * failed status.
 */
using System;
using System.Threading.Tasks;
using DataAccess.ApiAccess;
using DataAccess.Models;
using Xamarin.Essentials;

namespace DataAccess.BusinessLogic
{
    public class UserProcessor : IUserProcessor
    {
        private IApiService apiService;

        public UserProcessor(IApiService service)
        {
            this.apiService = service;
        }

        public async Task ChangePassword(ChangePasswordRequest request)
        {
            await apiService.Post<Object, ChangePasswordRequest>(request, "CustomerChangePasswordRequest");
        }

        /// <summary>
        /// fileUrl must be absolute, because ApiService.DownloadFile builds a Uri from it with no
        /// base.
        /// </summary>
        public Task<string> DownloadFile(string fileUrl)
        {
            return apiService.DownloadFile(fileUrl);
        }

        public async Task<RootAdsResponse> GetAds(string pageType)
        {
            return await apiService.Get<RootAdsResponse>($"WebAdRequest?locations={pageType}");
        }

        public async Task<GetPdfResponse> GetPdf(string fileName, bool isBankNotebook)
        {
            // The bool is interpolated as "True" or "False".
            return await apiService.Get<GetPdfResponse>($"/MobilePdfRequest?Filename={fileName}&IsBankNoteBook={isBankNotebook}");
        }

        public Task<CustomerActivePdfsResponse> GetPdfList()
        {
            return apiService.Get<CustomerActivePdfsResponse>("CustomerGetActivePdfsRequest");
        }

        public async Task<TutorialResponse> GetTutorial()
        {
            return await apiService.Get<TutorialResponse>("MobileTutorialRequest");
        }

        public async Task<UserResponse> GetUser(long id)
        {
            return await apiService.Get<UserResponse>($"CustomerRequest?Id={id}");
        }

        public async Task<LoginResponse> LogIn(UserLoginRequest userLoginRequest)
        {
            // A CustId of 0 in the reply counts as a failed login. Nothing is stored, and the
            // caller gets ArgumentException with the user-facing message.
            var loginResponse = await apiService.Post<LoginResponse, UserLoginRequest>(userLoginRequest, "PricingToolLoginRequest");

            if(loginResponse.CustId == 0)
                throw new ArgumentException("Oops! That username or password is not valid.");

            // Runs only after the check above. ApiService reads "custId" with long.MinValue as the
            // absent value, so storing it here turns on the customer parameters for every later
            // call that appends them.
            Preferences.Set("custId", loginResponse.CustId);
            Preferences.Set("IsBetaTester", loginResponse.IsBetaTester);

            return loginResponse;
        }

        public async Task ResetPassword(ResetPasswordRequest request)
        {
            await apiService.Post<Object, ResetPasswordRequest>(request, "WebPasswordResetRequest");
        }

        public async Task SaveUser(UpdateUserRequest req, long id)
        {
            await apiService.Put<Object, UpdateUserRequest>(req, "CustomerEditFromWebRequest");
        }

        public async Task SendConfirmationEmail(SendRegistrationVerificationEmailRequest req)
        {
            await apiService.Post<Object, SendRegistrationVerificationEmailRequest>(req, "SendRegistrationVerificationEmailRequest");
        }

        /// <summary>
        /// Posted as JSON. If a customer id is already stored, it is also appended to the path.
        /// </summary>
        public async Task<RegisterResponse> SignupUser(string firstName, string lastName, string password, string email, string company)
        {
            var registerCustomerRequest = new MobileRegisterCustomerRequest()
            {
                Company = company,
                EmailAddress = email,
                FirstName = firstName,
                LastName = lastName,
                Password = password,
            };

            return await apiService.Post<RegisterResponse, MobileRegisterCustomerRequest>(registerCustomerRequest, "MobileRegisterCustomerRequest");
        }
    }
}
