/*
 * Declares an internal class whose only member is an empty public constructor.
 */
namespace Lornefen
{
    internal class ImageMeter
    {
        public ImageMeter()
        {
        }
    }
}
