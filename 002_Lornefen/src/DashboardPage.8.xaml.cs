using System.Security.Cryptography.X509Certificates;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Expression = System.Linq.Expressions.Expression;


namespace Lornefen
{
	[XamlCompilationAttribute(XamlCompilationOptions.Compile)]
	public partial class DashboardPage : ContentPage
	{
	}
}
