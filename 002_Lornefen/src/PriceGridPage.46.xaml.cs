/*
 * Adds one read-only color to the partial page class; the empty service region adds no members.
 */
using Xamarin.Forms;
using DataAccess.Models;
using Newtonsoft.Json;
using FreshMvvm;
using Xamarin.CommunityToolkit.Extensions;
using Syncfusion.Pdf;
using System.Text.Json;
using Syncfusion.Pdf.Grid;
using Xamarin.Forms.PlatformConfiguration;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.SfDataGrid.XForms;

namespace Lornefen
{
	public partial class PriceGridPage : ContentPage, IPANavigationBarUser
	{
		#region Service Methods
        #endregion

		/// <summary>
		/// Static, so every page instance shares one Color built once; the int overload of FromRgb
		/// reads each channel on a 0–255 scale.
		/// </summary>
		private static readonly Color GradeTextColor = Color.FromRgb(41, 28, 100);

	}
}
