/*
 * Keeps the injected user processor; this page model adds no other behavior.
 */
using DataAccess.BusinessLogic;

namespace Lornefen
{
    public class ResendConfirmPageModel : BasePageModel
    {
        IUserProcessor _userProcessor;
        public ResendConfirmPageModel(IUserProcessor userProcessor)
        {
            _userProcessor = userProcessor;
        }
    }
}
