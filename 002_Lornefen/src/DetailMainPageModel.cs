namespace Lornefen
{
    public class DetailMainPageModel : BasePageModel
    {
    }
}
