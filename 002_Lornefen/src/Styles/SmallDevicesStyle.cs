using Xamarin.Forms;

namespace Lornefen
{
    /// <summary>
    /// The general resources for small displays, with each text style's font two points smaller.
    /// They are copied in rather than merged, since the resource indexer looks only one merge deep.
    /// </summary>
    public class SmallDevicesStyle : ResourceDictionary
    {
        public static SmallDevicesStyle SharedInstance { get; } = new SmallDevicesStyle();

        public SmallDevicesStyle()
        {
            foreach (var resource in new GeneralDevicesStyle())
            {
                var fontSize = 0d;
                if (resource.Value is Style style && style.TargetType == typeof(Label))
                {
                    foreach (var setter in style.Setters)
                    {
                        if (setter.Property == Label.FontSizeProperty)
                            fontSize = System.Convert.ToDouble(setter.Value);
                    }
                }

                if (fontSize > 0)
                {
                    var smaller = new Style(typeof(Label)) { BasedOn = (Style)resource.Value };
                    smaller.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize - 2 });
                    Add(resource.Key, smaller);
                }
                else
                {
                    Add(resource.Key, resource.Value);
                }
            }
        }
    }
}
