/*
 * Holds enums for navigation item kinds, deep link types and the visible tab.
 */
namespace Lornefen.Models
{
    public enum NavItemType
    {
        Catalog,
        Group,
        Series,
        Grade
    }

    public enum DeepLinkType
    {
        AfterLogin =0
    }

    public enum VisibleTab {
        Default,
        Feedback
    }
}
