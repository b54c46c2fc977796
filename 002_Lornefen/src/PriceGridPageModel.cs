/*
 * Shows a price grid for one series. Init takes the series from a Breadcrumb. Each appearance or
 * app resume reads the stored customer id and reloads prices through the details processor, and
 * updateData turns each entry's pricing items into 71 grade cells for the current wholesale/retail
 * and IsCac mode. PriceCollection holds the full load, while PriceForSeriesCollection is the
 * search-filtered copy, and IsColumnHidden marks which grade columns hold a shown value.
 * onChangeData either switches mode, which rebuilds the cells, or only refilters. IsBusy is shared
 * by every path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using Xamarin.Forms;
using Xamarin.Essentials;
using Syncfusion.SfDataGrid.XForms;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System.Windows.Input;
using Lornefen.Models;

namespace Lornefen
{
	public class PriceGridPageModel : BasePageModel
    {
		IDetailsProcessor _details_processor;
		/// <summary>
		/// Assigned by the page's view. setData, updateData and onChangeData dereference the two
		/// radio buttons directly, so they must be set before the page first appears.
		/// </summary>
		public SfDataGrid _pricing_grid;
		public RadioButton _grey_radio;
		public RadioButton _cpg_radio;

		/// <summary>
		/// Starts in wholesale (grey) mode; setData then sets it from AllowWholesale.
		/// </summary>
		bool is_grey_property = true;
		public bool IsGrey
		{
			get { return is_grey_property; }
			private set
			{
				if (is_grey_property == value)
					return;

				is_grey_property = value;
				// IsNotGrey has no field of its own, so its change must be raised here whenever
				// IsGrey changes.
				OnPropertyChanged(nameof(IsNotGrey));
				OnPropertyChanged(nameof(IsGrey));
			}
		}

		public bool IsNotGrey => !IsGrey;

		bool is_cac_property;
		public bool IsCac
		{
			get { return is_cac_property; }
			private set
			{
				if (is_cac_property == value)
					return;

				is_cac_property = value;
				OnPropertyChanged();
			}
		}

		Breadcrumb breadcrumb_property;
		public Breadcrumb Breadcrumb
		{
			get { return breadcrumb_property; }
			private set
			{
				if (Equals(breadcrumb_property, value))
					return;

				breadcrumb_property = value;
				OnPropertyChanged();
			}
		}

		string search_text_property = string.Empty;
		public string SearchText
		{
			get { return search_text_property; }
			private set
			{
				if (string.Equals(search_text_property, value, StringComparison.Ordinal))
					return;

				search_text_property = value;
				OnPropertyChanged();
			}
		}

		long series_id_property;
		public long SeriesId
		{
			get { return series_id_property; }
			private set
			{
				if (series_id_property == value)
					return;

				series_id_property = value;
				OnPropertyChanged();
			}
		}

		string page_title_property;
		public string PageTitle
		{
			get { return page_title_property; }
			set
			{
				if (string.Equals(page_title_property, value, StringComparison.Ordinal))
					return;

				page_title_property = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Full result of the last load, with GradeItems rebuilt in place by updateData; search
		/// never filters this list.
		/// </summary>
		List<PriceForSeries> price_for_series_collection_property = new List<PriceForSeries>();

		public List<PriceForSeries> PriceCollection
		{
			get { return price_for_series_collection_property; }
			set
			{
				if (Equals(price_for_series_collection_property, value))
					return;

				price_for_series_collection_property = value;
				OnPropertyChanged();
			}
		}

		List<PriceForSeries> price_for_series_collection_property1;

		/// <summary>
		/// Filtered copy: PriceCollection entries whose EntryName contains SearchText (ordinal, so
		/// case-sensitive), or all of them when SearchText is empty.
		/// </summary>
		public List<PriceForSeries> PriceForSeriesCollection
		{
			get { return price_for_series_collection_property1; }
			set
			{
				if (Equals(price_for_series_collection_property1, value))
					return;

				price_for_series_collection_property1 = value;
				OnPropertyChanged();
			}
		}

		bool allow_wholesale_property;
		public bool AllowWholesale
		{
			get { return allow_wholesale_property; }
			set
			{
				if (allow_wholesale_property == value)
					return;

				allow_wholesale_property = value;
				OnPropertyChanged();
			}
		}

		bool allow_retail_property;
		public bool AllowRetail
		{
			get { return allow_retail_property; }
			set
			{
				if (allow_retail_property == value)
					return;

				allow_retail_property = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// 71 flags, one per grade 0..70. A grade's column stays hidden unless some shown entry has
		/// a nonzero value for it.
		/// </summary>
		List<bool> is_column_hidden_property;

		public List<bool> IsColumnHidden
		{
			get { return is_column_hidden_property; }
			set
			{
				if (Equals(is_column_hidden_property, value))
					return;

				is_column_hidden_property = value;
				OnPropertyChanged();
			}
		}

		long cust_id_property;
		public long CustId
		{
			get { return cust_id_property; }
			private set
			{
				if (cust_id_property == value)
					return;

				cust_id_property = value;
				OnPropertyChanged();
			}
		}
		bool is_logged_in_property;
		public bool IsLoggedIn
		{
			get { return is_logged_in_property; }
			private set
			{
				if (is_logged_in_property == value)
					return;

				is_logged_in_property = value;
				OnPropertyChanged();
			}
		}

		double heart_opacity_property;
		public double HeartOpacity
		{
			get { return heart_opacity_property; }
			private set
			{
				if (heart_opacity_property == value)
					return;

				heart_opacity_property = value;
				OnPropertyChanged();
			}
		}
		bool heart_disabled_property;
		public bool HeartDisabled
		{
			get { return heart_disabled_property; }
			private set
			{
				if (heart_disabled_property == value)
					return;

				heart_disabled_property = value;
				OnPropertyChanged();
			}
		}

		public PriceGridPageModel(IDetailsProcessor details_processor)
		{
			_details_processor = details_processor;
		}

		public override void Init(object initData)
		{
			base.Init(initData);

			// Any other init data leaves SeriesId at 0 and PageTitle unset.
			if (initData is Breadcrumb breadcrumb)
			{
				SeriesId = breadcrumb.SeriesId;
				PageTitle = breadcrumb.SeriesName;
				Breadcrumb = breadcrumb;
			}
		}

		protected async override void ViewIsAppearing(object sender, EventArgs e)
		{
			base.ViewIsAppearing(sender, e);
			// App.OnAppResumed is static: only a shown page reloads on resume, and a page model
			// whose page has gone is not kept alive by it.
			App.OnAppResumed += App_OnAppResumed;
			await PrepareView();
		}

		protected override void ViewIsDisappearing(object sender, EventArgs e)
		{
			base.ViewIsDisappearing(sender, e);
			App.OnAppResumed -= App_OnAppResumed;
		}

		async Task PrepareView()
		{
			// A missing key gives 0, which counts as logged out; RegisterPageModel stores this key
			// after sign-up.
			CustId = Preferences.Get("custId", 0L);
			IsLoggedIn = CustId > 0;

			await setData();
		}

		async void App_OnAppResumed(object sender, EventArgs e)
		{
			await PrepareView();
		}

		async Task setData()
		{
			// Cleared before the busy check, so the last search is dropped even when the reload
			// itself is skipped.
			SearchText = string.Empty;

			// Stops a second load from starting while one from appearance or resume is still
			// running.
			if (IsBusy)
				return;

			IsBusy = true;

			try
			{
				CheckInternet();

				Task<PriceForSeriesResponse> price_for_series_response_task = _details_processor.GetPriceForSeriesData(SeriesId);
				Task all_tasks = Task.WhenAll(new List<Task>
				{
					price_for_series_response_task
				}.ToArray());

				// Failures are swallowed here. A faulted task then throws from Result below, as an
				// AggregateException, into the outer catch.
				try
				{
					await all_tasks;
				}
				catch
				{
				}

				// If cancellation was requested on the base model's Cts, the response is dropped
				// without touching any state.
				if (Cts.IsCancellationRequested)
					return;

				PriceForSeriesResponse price_for_series_response = price_for_series_response_task.Result;

				if (price_for_series_response.Data != null)
				{
					PriceCollection = price_for_series_response.Data.ToList();
				}
				else
				{
					PriceCollection = new List<PriceForSeries>();
				}

				AllowWholesale = price_for_series_response.AllowWholesale;
				AllowRetail = price_for_series_response.AllowRetail;
				// Checks wholesale when it is allowed and retail otherwise, keeping IsGrey matched
				// to the checked radio.
				_grey_radio.IsChecked = AllowWholesale;
				_cpg_radio.IsChecked = !AllowWholesale;
				IsGrey = AllowWholesale;
				// Comma-split catalog ids: for example, "3,7" gives {"3","7"}. updateData compares
				// these to CatalogId.ToString() exactly, so a space around an id stops it
				// matching.
				_allowed_catalogs_wholesale = price_for_series_response.AllowedCatalogsWholesale.Split(",");
				_allowed_catalogs_retail = price_for_series_response.AllowedCatalogsRetail.Split(",");
				await updateData();
			}
			catch (Exception err)
			{
				IsBusy = false;
				await CoreMethods.DisplayAlert("Something went wrong!", err.Message, "Dismiss");
			}
			finally
			{
				IsBusy = false;
			}
		}

		string[] allowed_catalogs_wholesale_property;
		string[] _allowed_catalogs_wholesale
		{
			get { return allowed_catalogs_wholesale_property; }
			set
			{
				if (Equals(allowed_catalogs_wholesale_property, value))
					return;

				allowed_catalogs_wholesale_property = value;
				OnPropertyChanged();
			}
		}

		string[] allowed_catalogs_retail_property;
		string[] _allowed_catalogs_retail
		{
			get { return allowed_catalogs_retail_property; }
			set
			{
				if (Equals(allowed_catalogs_retail_property, value))
					return;

				allowed_catalogs_retail_property = value;
				OnPropertyChanged();
			}
		}

		async Task updateData()
		{
			try
			{
				// Builds the 71-entry list once and reuses it afterwards; every call rehides all
				// columns before the scan.
				if (IsColumnHidden == null || !IsColumnHidden.Any())
				{
					IsColumnHidden = new List<bool>();
					for (int i = 0; i <= 70; i++)
					{
						IsColumnHidden.Add(false);
					}
				}
				for (int i = 0; i <= 70; i++)
				{
					IsColumnHidden[i] = true;
				}
				var val = string.Empty;
				var pmVal = string.Empty;

				foreach (PriceForSeries price in PriceCollection)
				{
					// Fresh cells for each entry, so a value left from the previous mode never
					// shows.
					List<GradeItem> gradeItems = new List<GradeItem>();
					for (int j = 0; j <= 70; j++)
					{
						gradeItems.Add(new GradeItem());
					}

					foreach (PricingItem pricingItem in price.PricingData)
					{
						if (pricingItem.IsCac == IsCac)
						{
							// The entry's catalog must be in the allowed list for the current
							// mode; otherwise the item is skipped.
							if (IsGrey && _allowed_catalogs_wholesale.Contains(price.CatalogId.ToString()))
							{

							}
							else if (!IsGrey && _allowed_catalogs_retail.Contains(price.CatalogId.ToString()))
							{

							}else
							{
								continue;
							}

							val = IsGrey ? pricingItem.GreyVal : pricingItem.CpgVal;
							pmVal = IsGrey ? pricingItem.GreyPlusMinusValue : pricingItem.CpgPlusMinusValue;

							// For example, in grey mode, Grade 5 with GreyVal "12.50" and
							// plus-minus "-1.00" unhides column 5 and shows "$12.50" with
							// redDown.png. A plus-minus starting with "0" gives no icon. An empty
							// or "0.00" value leaves the cell blank. Grade must lie within 0..70,
							// or the indexing throws.
							if (!string.IsNullOrEmpty(val) && val != "0.00")
							{
								IsColumnHidden[pricingItem.Grade] = false;
								gradeItems[pricingItem.Grade].Value = "$" + val;
								gradeItems[pricingItem.Grade].Icon = pmVal.StartsWith("0") ? null : pmVal.StartsWith("-") ? "redDown.png" : "UpGreen.png";
							}
						}
					}
					price.GradeItems = gradeItems;
				}

				// Published on the main thread because updateData can run off it through
				// Parallel.Invoke. Both notifications are raised so the grid re-reads the list
				// items that were changed in place.
				Device.BeginInvokeOnMainThread(() =>
				{
					if (!string.IsNullOrEmpty(SearchText))
					{
						PriceForSeriesCollection = PriceCollection.Where(w => w.EntryName.Contains(SearchText)).ToList();
					}
					else
					{
						PriceForSeriesCollection = PriceCollection.ToList();
					}

					OnPropertyChanged(nameof(IsColumnHidden));
					OnPropertyChanged(nameof(PriceForSeriesCollection));
					IsBusy = false;
				});

				// Retail is checked first and returns, so at most one subscription alert shows;
				// the grid data is still published above.
				if (!AllowRetail && _cpg_radio.IsChecked)
				{
					IsBusy = false;
					await CoreMethods.DisplayAlert("Notify!", "An active subscription is required for access to retail price data", "Dismiss");
					return;
				}

				if (!AllowWholesale && _grey_radio.IsChecked)
				{
					IsBusy = false;
					await CoreMethods.DisplayAlert("Notify!", "An active subscription is required for access to wholesale price data", "Dismiss");
				}
			}
			catch (Exception ex)
			{
				// The alert is marshalled to the main thread, since this catch may run off it.
				Device.BeginInvokeOnMainThread(async () =>
				{
					IsBusy = false;
					await CoreMethods.DisplayAlert("Something went wrong!", ex.Message, "Dismiss");
				});
			}
		}

		/// <summary>
		/// Passes the current mode, so onChangeData only refilters by the query.
		/// </summary>
		public ICommand PerformSearch => new Command<string>(async(query) =>
		{
			await onChangeData(IsGrey, IsCac, query);
		});

		public async Task onChangeData(bool is_grey, bool is_cac, string query)
		{
			SearchText = query;

			IsBusy = true;

			try
			{
				// A mode change rebuilds the grade cells. Parallel.Invoke returns once the async
				// lambda reaches its first await, and updateData clears IsBusy itself when it
				// publishes.
				if (is_grey != IsGrey || is_cac != IsCac)
				{
					IsGrey = is_grey;
					IsCac = is_cac;
					Parallel.Invoke(async () =>
					{
						await updateData();
					});
				}
				else
				{
					// Same mode: only refilter the cells already built, then repeat the
					// subscription checks.
					if (!string.IsNullOrEmpty(SearchText))
					{
						PriceForSeriesCollection=  PriceCollection.Where(w => w.EntryName.Contains(SearchText)).ToList();
					}
					else
					{
						PriceForSeriesCollection = PriceCollection.ToList();
					}
					if (!AllowRetail && _cpg_radio.IsChecked)
					{
						IsBusy = false;
						await CoreMethods.DisplayAlert("Notify!", "An active subscription is required for access to retail price data", "Dismiss");
					}
					else if(!AllowWholesale && _grey_radio.IsChecked)
					{
						IsBusy = false;
						await CoreMethods.DisplayAlert("Notify!", "An active subscription is required for access to wholesale price data", "Dismiss");
					}

					IsBusy = false;
				}
			}
			catch (Exception err)
			{
				IsBusy = false;
				await CoreMethods.DisplayAlert("Something went wrong!", err.Message, "Dismiss");
			}
		}
	}
}
