/*
 * XAML-compiled page whose constructor builds the UI from markup; Init then stores the
 * PricesGridV2 object it is given.
 */
using DataAccess.Models;
using Microsoft.AppCenter.Analytics;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceGridPage : ContentPage
    {
        public PriceGridPage()
        {
            InitializeComponent();
        }

		PricesGridV2 caller;
        /// <summary>
        /// Until Init runs, caller stays null, so call it after construction and before anything
        /// reads caller.
        /// </summary>
        internal void Init(PricesGridV2 caller)
        {
			this.caller = caller;
		}

        static readonly Color GradeTextColor = Color.FromRgb(41, 28, 100);


	}
}
