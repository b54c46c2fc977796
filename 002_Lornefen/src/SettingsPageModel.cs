/*
 * Declares a settings page model that adds nothing to its base.
 */
namespace Lornefen
{
    public class SettingsPageModel : BasePageModel
    {
        public SettingsPageModel()
        {
        }
    }
}
