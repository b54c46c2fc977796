/*
 * Dashboard setup: when the page appears, it fetches the latest messages, builds its collections
 * and options, and shows an announcement dialog if any messages came back. The busy flag is raised
 * before the fetch and cleared once configuration ends, even if it throws.
 */
using System;
using Lornefen.Controls;
using Plugin.StoreReview;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DashboardPage : ContentPage
	{
		#region Constructors

		public DashboardPage()
		{
			InitializeComponent();
            this.AppBarCollection.Clear();
		}

		protected override async  void OnAppearing()
        {
            this.EnableMenuButton();
            base.OnAppearing();

            await this.RunAppearingTasks(async () =>
            {

                this.ViewModel.IsBusy = true;
                var responses = await this.ViewModel.GetLatestMessages();

                // Configuration runs before the null check, so the page is set up even when no
                // messages return, and it clears the busy flag raised above before any dialog
                // opens.
                this.ConfigurePage();
                if (responses == null)
                    return;
                if (responses.Count > 0)
                {
                    var anouncementModal = new AnouncementModal(responses, null);
                    await anouncementModal.ShowDialogAsync();
                }
            });
        }

        private void ConfigurePage()
        {
            try
            {
                this.ViewModel.IsBusy = true;
                this.ConfigureCollections();
                this.ConfigureOptions();
            }
            finally
            {
                this.ViewModel.IsBusy = false;
            }
        }

        #endregion


    }
}
