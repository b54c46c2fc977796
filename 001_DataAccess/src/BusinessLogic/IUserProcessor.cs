/*
 * Declares account and customer-content operations: signup, login, profile read and save by id,
 * password change and reset, confirmation email, and retrieval of PDFs, tutorials, ads and files.
 */
using DataAccess.Models;
using System.Threading.Tasks;

namespace DataAccess.BusinessLogic
{
    public interface IUserProcessor
    {
        Task<RegisterResponse> SignupUser(string firstName,string lastName,string password,string email,string company);
        Task<LoginResponse> LogIn(UserLoginRequest userLoginRequest);
        Task<GetPdfResponse> GetPdf(string fileName, bool isBankNotebook);
        Task<UserResponse> GetUser(long id);
        Task<CustomerActivePdfsResponse> GetPdfList();
        /// <summary>
        /// SaveUser, ChangePassword and ResetPassword return a plain Task, so callers learn only of
        /// completion or failure, never a result.
        /// </summary>
        Task SaveUser(UpdateUserRequest req, long id);
        Task ChangePassword(ChangePasswordRequest request);
        Task ResetPassword(ResetPasswordRequest request);
        Task<TutorialResponse> GetTutorial();
        Task<RootAdsResponse> GetAds(string pageType);

        Task SendConfirmationEmail(SendRegistrationVerificationEmailRequest req);
       Task<string> DownloadFile(string fileUrl);


    }
}
