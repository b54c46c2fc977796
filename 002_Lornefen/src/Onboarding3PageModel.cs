/*
 * Last onboarding step, whose next button opens the login page unless the page is busy.
 */
using FreshMvvm;
using Xamarin.Forms;

namespace Lornefen
{
	internal class Onboarding3PageModel : BasePageModel
	{
		public FreshAwaitCommand NextButtonTapped =>
			new FreshAwaitCommand(async (tcs) =>
			{
				await CoreMethods.PushPageModel<LoginPageModel>(true);
				tcs?.SetResult(true);
			},() => !IsBusy);
	}
}
