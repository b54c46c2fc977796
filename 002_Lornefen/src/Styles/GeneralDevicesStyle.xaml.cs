using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    /// <summary>
    /// App-wide colours, converters and styles; App merges this one or SmallDevicesStyle.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralDevicesStyle : ResourceDictionary
    {
        public static GeneralDevicesStyle SharedInstance { get; } = new GeneralDevicesStyle();

        public GeneralDevicesStyle()
        {
            InitializeComponent();
        }
    }
}
