/*
 * Declares a page model with no members beyond those it inherits from BasePageModel.
 */
namespace Lornefen
{
	public class PasswordPageModel : BasePageModel
	{
	}
}
