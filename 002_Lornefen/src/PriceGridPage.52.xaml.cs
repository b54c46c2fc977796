using System;
using DataAccess.Models;
using FreshMvvm;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace Lornefen
{
    public partial class PriceGridPage : ContentPage
    {
        public PriceGridPage()
        {
            InitializeComponent();

            // Redraws the grid whenever PriceGridPageModel sends "refreshdatagrid"; the
            // subscription is keyed to this page instance.
            MessagingCenter.Subscribe<PriceGridPageModel>(this, "refreshdatagrid", (sender) =>
            {
                
                // Items[0] assumes the row generator already holds at least one row; if the grid
                // has not generated rows yet, this index throws.
                DataGridRow r = grid.GetRowGenerator().Items[0];

                double rowHeight = r.Height;

// The record is fetched for row index 1 and then discarded, so only the lookup itself has any
// effect here.
_          = grid.GetRowGenerator().GetRecordFromRowIndex(1);

            });

        }

        private static readonly Color GridTextColor = Color.FromRgb(41, 28, 100);

        /// <summary>
        /// Returns the phone size or the tablet size for the current device, and the Label default
        /// on any other idiom such as desktop or TV.
        /// </summary>
        private static double IdiomFontSize(double phone, double tablet)
        {
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    return phone;
                case TargetIdiom.Tablet:
                    return tablet;
                default:
                    return (double)Label.FontSizeProperty.DefaultValue;
            }
        }

        /// <summary>
        /// The column labelled 51 binds to GradeItems[50], so the zero-based index sits one below
        /// the grade number; each row's GradeItems needs at least 51 entries.
        /// </summary>
        private static DataTemplate CreateGrade51CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var cellGrid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                // Headless layouts add no native view of their own, which keeps each of the many
                // grid cells lighter to render.
                CompressedLayout.SetIsHeadless(cellGrid, true);

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRow(stack, 0);
                CompressedLayout.SetIsHeadless(stack, true);

                var icon = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 14,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                icon.SetBinding(Image.SourceProperty, "GradeItems[50].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = IdiomFontSize(13, 15),
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GridTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[50].Value");
                stack.Children.Add(value);

                cellGrid.Children.Add(stack);
                return cellGrid;
            });
        }

        private static DataTemplate CreateGrade51HeaderTemplate()
        {
            // The header text must stay in step with the GradeItems[50] index used by the cell
            // template.
            return new DataTemplate(() => new Label
            {
                Text = "51",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = IdiomFontSize(14, 16),
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = GridTextColor
            });
        }

    }
}
