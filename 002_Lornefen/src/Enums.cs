/*
 * Lists the kinds of local authentication and a contract that reports which kind is available and
 * authenticates a user through callbacks.
 */
namespace Lornefen
{
    public enum LocalAuthType
    {
        None,
        Passcode,
        TouchId,
        FaceId,
        GetPermission,
        NewAndroidBiometric
    }

    public interface ILocalAuthHelper
    {
        LocalAuthType GetLocalAuthType();
        void Authenticate(string userId, System.Action onSuccess, System.Action onFailure = null);
    }
}
