/*
 * An Entry subtype that adds no members of its own.
 */
namespace Lornefen.Controls
{
    using Xamarin.Forms;

    public class BorderlessEntry : Entry
    {
        public BorderlessEntry()
        {
        }
    }
}
