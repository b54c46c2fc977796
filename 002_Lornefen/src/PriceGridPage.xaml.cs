/*
 * Shows prices per grade in a Syncfusion SfDataGrid and passes the page's search and toggle input
 * on to its PriceGridPageModel. After the XAML is loaded, the constructor completes the grid with
 * a Description column and grade columns 1 to 70. In each grade column, a bold header label shows
 * the grade number and an icon-plus-price cell binds to GradeItems[k] of the row. When the binding
 * context changes, the page gives the model its grid and two radio controls. The text and checked
 * handlers then call the model's onChangeData with the grey flag, the cac flag and the search
 * text, changing one of them at a time. The grid is refreshed when the page appears and when the
 * scroll view resizes.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;


using Syncfusion.SfDataGrid.XForms;
using Lottie.Forms;
using Xamarin.Essentials;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceGridPage : ContentPage
    {
        int _count = 0;

        /// <summary>
        /// The order of steps matters: AddGradeColumns searches and extends the columns that
        /// InitializeComponent has just built from the XAML.
        /// </summary>
        public PriceGridPage()
        {
            // Creates _pricing_grid, _search_bar and the radio controls from the XAML, with any
            // columns the XAML declares. Nothing below can run before this.
            InitializeComponent();

            // Hides the navigation bar on this page only. Any NavigationPage that hosts it keeps
            // its bar for other pages.
            NavigationPage.SetHasNavigationBar(this, false);

            // Applies only on iOS, where it keeps the page's content out of the screen areas the
            // system reserves. Other platforms ignore it.
            On<iOS>().SetUseSafeArea(true);

            AddGradeColumns();
        }

        /// <summary>
        /// Completes the grid's columns: Description first, then one column per grade 1 to 70 (header
        /// "k", cells GradeItems[k]), hidden while the page model's IsColumnHidden[k] is set. A column
        /// the XAML declares for a grade (MappingName "GradeItems[k]") keeps its template and gets the
        /// other one from here.
        /// </summary>
        void AddGradeColumns()
        {
            // Description goes in at index 0 before the loop runs, so the grade columns inserted
            // afterwards come after it. Its cells bind to EntryName on each row.
            _pricing_grid.Columns.Insert(0, new GridTemplateColumn { MappingName = "EntryName", HeaderTemplate = CreateDescriptionHeaderTemplate(), CellTemplate = CreateEntryNameCellTemplate() });

            // The array is indexed by grade number: headers[k] serves the column for
            // GradeItems[k]. Entry 0 is never read, and 71 entries are needed to reach k = 70. For
            // example, headers[10] is CreateGradeTenHeaderTemplate, whose label reads "10". A null
            // entry, as at 4 or 68, leaves that column without a header template unless the XAML
            // gave it one. Every entry is built here, even for columns that keep a declared
            // template and ignore it.
            var headers = new DataTemplate[]
            {
                null, CreateGradeOneHeaderTemplate(), CreateGradeTwoHeaderTemplate(), new DataTemplate(typeof(Listview2EmptyView)), null,
                GradeTemplate, GradeDataFormat(), CreateGradeSevenHeaderTemplate(), CreateGradeEightHeaderTemplate(), CreateGradeNineHeaderTemplate(),
                CreateGradeTenHeaderTemplate(), new DataTemplate(() => new GradeElevenHeaderTemplate().LoadDataTemplate()), null, CreateGrade13HeaderTemplate(), null,
                CreateGrade15HeaderTemplate(), CreateGrade16HeaderTemplate(), CreateGradeItem16HeaderTemplate(), CreateGrade18HeaderTemplate(), new DataTemplate(CreateGrade19HeaderTemplate),
                CreateGrade20HeaderTemplate(), new DataTemplate(() => new GradeHeaderTemplate21().LoadDataTemplate()), CreateGrade22HeaderTemplate(), new DataTemplate(CreateGrade23HeaderTemplate), CreateGrade24HeaderTemplate(),
                CreateGrade25HeaderTemplate(), CreateGrade26HeaderTemplate(), CreateGrade27HeaderTemplate(), CreateGrade28HeaderTemplate(), CreateGrade29HeaderTemplate(),
                LoadDataTemplateMiddle(), CreateGrade31HeaderTemplate(), CreateGrade32HeaderTemplate(), CreateGradeHeader3Template(), CreateGrade34HeaderTemplate(),
                new DataTemplate(LoadGrade34HeaderTemplate), CreateGrade36HeaderTemplate(), new DataTemplate(LoadGrade37HeaderTemplate), CreateGrade38HeaderTemplate(), CreateGrade39HeaderTemplate(),
                LoadRodComHeaderTemplate(), CreateGrade41HeaderTemplate(), CreateGrade42HeaderTemplate(), CreateGrade43HeaderTemplate(), CreateGrade44HeaderTemplate(),
                CreateGrade45HeaderTemplate(), new DataTemplate(() => new nf().LoadDataTemplate()), CreateGrade47HeaderTemplate(), CreateGrade48HeaderTemplate(), CreateGradeItem48HeaderTemplate(),
                CreateGrade50HeaderTemplate(), CreateGrade51HeaderTemplate(), CreateGrade52HeaderTemplate(), CreateGrade53HeaderTemplate(), template3,
                new DataTemplate(() => new Grade55HeaderTemplate().LoadDataTemplate()), LoadNumberTemplate(), GradeColumn57HeaderTemplate(), CreateGrade58HeaderTemplate(), CreateGrade59HeaderTemplate(),
                CreateGrade60HeaderTemplate(), CreateGrade61HeaderTemplate(), CreateGrade62HeaderTemplate(), CreateGrade63HeaderTemplate(), new DataTemplate(() => new GradeHeaderTemplate().LoadDataTemplate()),
                new DataTemplate(() => new ot().LoadDataTemplate()), new DataTemplate(LoadGrade66HeaderTemplate), CreateGrade67HeaderTemplate(), null, new DataTemplate(CreateGrade69HeaderContent),
                CreateGrade70HeaderTemplate()
            };
            // The indexing is the same as in headers, and cells[k] binds GradeItems[k]. Because of
            // this, a method named for a grade usually sits one slot lower. For example, cells[9]
            // is CreateGradeTenCellTemplate, which binds GradeItems[9], and cells[19] is
            // CreateGrade20CellTemplate, which binds GradeItems[19]. Type-based entries such as
            // new DataTemplate(typeof(Listview2DataTemplate)) create a new instance of that type
            // for each cell.
            var cells = new DataTemplate[]
            {
                null, CreateGradeOneCellTemplate(), new DataTemplate(typeof(Listview2DataTemplate)), null, MintTemplate,
                DataFormat(), CreateGradeSevenCellTemplate(), CreateGradeEightCellTemplate(), CreateGradeNineCellTemplate(), CreateGradeTenCellTemplate(),
                new DataTemplate(() => new GradeTenCellTemplate().LoadDataTemplate()), null, CreateGrade13CellTemplate(), null, CreateGradeItem14CellTemplate(),
                CreateGrade16CellTemplate(), CreateGradeItem16CellTemplate(), CreateGrade18CellTemplate(), new DataTemplate(CreateGrade19CellTemplate), CreateGrade20CellTemplate(),
                new DataTemplate(() => new GradeCellTemplate20().LoadDataTemplate()), CreateGrade22CellTemplate(), new DataTemplate(CreateGrade23CellTemplate), CreateGrade24CellTemplate(), CreateGrade25CellTemplate(),
                CreateGrade26CellTemplate(), CreateGrade27CellTemplate(), CreateGrade28CellTemplate(), CreateGrade29CellTemplate(), LoadGrade29DataTemplate(),
                CreateGrade31CellTemplate(), CreateGrade32CellTemplate(), CreateGradeCell32Template(), CreateGrade34CellTemplate(), new DataTemplate(LoadGrade34DataTemplate),
                CreateGrade36CellTemplate(), new DataTemplate(LoadGrade36CellTemplate), CreateGradeIconValueCellTemplate(), CreateGrade39CellTemplate(), LoadDataTemplate(),
                CreateGrade41CellTemplate(), CreateGrade42CellTemplate(), CreateGrade43CellTemplate(), CreateGrade44CellTemplate(), CreateGrade45CellTemplate(),
                new DataTemplate(() => new ne().LoadDataTemplate()), CreateGrade47CellTemplate(), CreateGrade48CellTemplate(), CreateGradeItem48CellTemplate(), CreateGrade50CellTemplate(),
                CreateGrade51CellTemplate(), CreateGrade52CellTemplate(), CreateGrade53CellTemplate(), template2, new DataTemplate(() => new Grade55CellTemplate().LoadDataTemplate()),
                PriceImageLabelTemplate(), GradeColumn57CellTemplate(), CreateGrade58CellTemplate(), CreateGrade59CellTemplate(), CreateGrade60CellTemplate(),
                CreateGrade61CellTemplate(), CreateGrade62CellTemplate(), CreateGrade63CellTemplate(), new DataTemplate(() => new GradePriceCellTemplate().LoadDataTemplate()), new DataTemplate(() => new os().LoadDataTemplate()),
                new DataTemplate(LoadGrade66CellTemplate), CreateGrade67CellTemplate(), null, new DataTemplate(CreateGrade68CellContent), CreateGrade69CellTemplate(),
                new DataTemplate(() => new GradeItem70Template().LoadDataTemplate())
            };

            // Hidden until the page model says which grades have prices; each column is complete
            // before it joins the grid, which realises its cells again on every change.
            for (int k = 1; k <= 70; k++)
            {
                // Matches a declared column by its MappingName text only. Only GridTemplateColumn
                // instances are searched, so a declared column of another column type is not
                // matched here.
                var column = _pricing_grid.Columns.OfType<GridTemplateColumn>().FirstOrDefault(c => c.MappingName == $"GradeItems[{k}]");
                var declared = column != null;
                // From this point a declared column and a new one are handled the same way. The
                // difference is that a declared column may already carry its own templates.
                column = column ?? new GridTemplateColumn { MappingName = $"GradeItems[{k}]" };
                // Set before the binding so the column starts hidden. The binding below then
                // decides visibility once it can resolve a value.
                column.IsHidden = true;
                // The ?? keeps a header template the XAML set. It only fills an empty slot from
                // headers[k], which may itself be null.
                column.HeaderTemplate = column.HeaderTemplate ?? headers[k];
                // The cell template follows the same rule: the declared template wins, and
                // otherwise cells[k] is used, null or not.
                column.CellTemplate = column.CellTemplate ?? cells[k];
                // When the binding cannot produce a value, the FallbackValue of true keeps the
                // column hidden. This happens, for example, before a page model is bound or when
                // IsColumnHidden has no entry for k.
                column.SetBinding(GridColumn.IsHiddenProperty, new Binding($"IsColumnHidden[{k}]") { FallbackValue = true });
                // Declared columns are already in the collection, so only new ones are added.
                // Inserting at k rather than appending puts grade k right after Description and
                // grades 1 to k-1 when those are the only columns ahead of it. For example, grade
                // 1 lands at index 1.
                if (!declared)
                    _pricing_grid.Columns.Insert(k, column);
            }
        }

        void PriceGridPage_Appearing(object sender, EventArgs e)
        {
            // The grid is realised again each time the page shows, as when its scroll view is resized.
            _pricing_grid.Refresh();
        }

        void PriceGridPage_Disappearing(object sender, EventArgs e)
        {
            // Leaving the page closes the keyboard the search box may hold open.
            _search_bar.Unfocus();
        }



        /// <summary>
        /// Runs each time BindingContext is set. The base call comes first so the new context
        /// reaches child elements before the model is wired up.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The as-cast yields null for any other context type or a null context. In that case
            // no controls are handed over.
            var p = BindingContext as PriceGridPageModel;
            if (p != null)
            {
                // The model's fields are written directly, so the model can reach the grid and
                // radios only after it becomes this page's binding context.
                p._pricing_grid = _pricing_grid;
                p._cpg_radio = _cpg_radio;
                p._grey_radio = _grey_radio;
            }
        }

        /// <summary>
        /// This is an async void handler, so it returns to the text box at the first await. Its
        /// work then continues while the model reloads.
        /// </summary>
        async void search_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            var p = BindingContext as PriceGridPageModel;
            if (p != null)
            {
                    // Only a cleared search box reaches the model. With null or "", the model is
                    // asked to reload with the current grey and cac flags. Any other text returns
                    // here without a call.
                    if (e.NewTextValue == null || e.NewTextValue == "")
                    {
                        await p.onChangeData(p.IsGrey, p.IsCac, e.NewTextValue);
                    }
            }
        }

        /// <summary>
        /// The new checked state is passed in the first argument, the place other calls fill with
        /// p.IsGrey. The model's current cac flag and search text are passed unchanged.
        /// </summary>
        async void onGreyCpgCheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            var p = BindingContext as PriceGridPageModel;
            if (p != null)
            {
                await p.onChangeData(e.Value, p.IsCac, p.SearchText);
            }
        }

        /// <summary>
        /// The new checked state goes in the second argument, the place of p.IsCac. The grey flag
        /// and search text come from the model.
        /// </summary>
        async void onCacCheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            var p = BindingContext as PriceGridPageModel;
            if (p != null)
            {
                await p.onChangeData(p.IsGrey, e.Value, p.SearchText);
            }
        }

        /// <summary>
        /// Refreshes the grid only once a page model is bound. P is checked for null but not used
        /// otherwise.
        /// </summary>
        void ScrollView_SizeChanged(System.Object sender, System.EventArgs e)
        {
            var P = BindingContext as PriceGridPageModel;
            if (P != null)
            {
                _pricing_grid.Refresh();
            }
        }
    
        /* DataTemplates */
        DataTemplate MintTemplate {
            // This is a property, so each read builds a new DataTemplate. It fills cells[4] and
            // binds the icon and price of GradeItems[4].
            get {
                // The factory runs for each cell the grid realises, so every cell gets its own
                // Image, Label and layouts.
                return new DataTemplate (() => {
                    var icon = new Image {
                        WidthRequest = 14,
                        HeightRequest = 14,
                        Margin = new Thickness (0, 0, 0, 0)
                    };
                    // The path is resolved against the row object bound to the cell, and [4] picks
                    // that row's grade item.
                    icon.SetBinding (Image.SourceProperty, new Binding ("GradeItems[4].Icon"));

                    // OnIdiom picks the size by device type: 13 on a phone and 15 on a tablet.
                    // These are the sizes the other cell templates choose with Device.Idiom.
                    var value = new Label {
                        FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                        HorizontalTextAlignment = TextAlignment.End,
                        VerticalTextAlignment = TextAlignment.Center,
                        FontAttributes = FontAttributes.None,
                        TextColor = Color.FromRgb (41, 28, 100)
                    };
                    value.SetBinding (Label.TextProperty, new Binding ("GradeItems[4].Value"));

                    // EndAndExpand pushes the pair to the right edge of the cell, with the icon
                    // drawn before the value.
                    var stack = new StackLayout {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        Children = {
                            icon,
                            value
                        }
                    };
                    Grid.SetRow (stack, 0);
                    // A headless layout only positions its children and gets no native view of its
                    // own, which is why neither layout here sets a background.
                    CompressedLayout.SetIsHeadless (stack, true);

                    // The padding leaves 2 units at the right edge and 1 unit above and below the
                    // icon and price.
                    var grid = new Grid {
                        RowSpacing = 0,
                        Padding = new Thickness (0, 1, 2, 1),
                        Children = {
                            stack
                        }
                    };
                    CompressedLayout.SetIsHeadless (grid, true);
                    return grid;
                });
            }
        }

        DataTemplate GradeTemplate {
            // This is a property that builds a header each time it is read. It fills headers[5]
            // with a fixed "5" label and binds nothing.
            get {
                return new DataTemplate (() => {
                    return new Label {
                        Text = "5",
                        FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                        Padding = new Thickness (14, 0, 0, 0),
                        BackgroundColor = Color.White,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        FontAttributes = FontAttributes.Bold,
                        TextColor = Color.FromRgb (41, 28, 100)
                    };
                });
            }
        }

        // return a DataTemplate for the given price for grading
        protected DataTemplate DataFormat()
        {
            // Fills cells[5] and binds GradeItems[5]. The layout is the same as MintTemplate, but
            // built step by step. Device.Idiom gives 15 on a tablet and 13 on any other device.
            DataTemplate dataTemplate = new DataTemplate(() =>
                                                            {
                                                                Label addMe = new Label();
                                                                addMe.SetBinding(Label.TextProperty, new Binding("GradeItems[5].Value"));
                                                                addMe.FontSize = Device.Idiom == TargetIdiom.Tablet ? 15 : 13;
                                                                addMe.HorizontalTextAlignment = TextAlignment.End;
                                                                addMe.VerticalTextAlignment = TextAlignment.Center;
                                                                addMe.FontAttributes = FontAttributes.None;
                                                                // #291C64 is RGB 41, 28, 100, the same color the
                                                                // other templates build with FromRgb.
                                                                addMe.TextColor = Color.FromHex("#291C64");
                                                                Image addMeIcon = new Image();
                                                                addMeIcon.SetBinding(Image.SourceProperty, new Binding("GradeItems[5].Icon"));
                                                                addMeIcon.WidthRequest = 14;
                                                                addMeIcon.HeightRequest = 14;
                                                                addMeIcon.Margin = new Thickness(0, 0, 0, 0);

                                                                StackLayout cellView = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.EndAndExpand };
                                                                CompressedLayout.SetIsHeadless(cellView, true);
                                                                cellView.Children.Add(addMeIcon);
                                                                cellView.Children.Add(addMe);

                                                                Grid grid = new Grid { RowSpacing = 0, Padding = new Thickness(0, 1, 2, 1) };
                                                                CompressedLayout.SetIsHeadless(grid, true);
                                                                // Children.Add(view, 0, 0) places the stack in
                                                                // column 0, row 0 of the padded grid.
                                                                grid.Children.Add(cellView, 0, 0);

                                                                return grid;
                                                            });

            return dataTemplate;
        }

        // grade labels shown at the top of the grid, specifically column 6
        protected DataTemplate GradeDataFormat()
        {
            // Fills headers[6] with a fixed "6" label, so it sits above the column bound to
            // GradeItems[6].
            DataTemplate dataTemplate = new DataTemplate(() =>
            {
                Label addMe = new Label();
                addMe.BackgroundColor = Color.White;
                addMe.Text = "6";
                // The 14-unit left padding moves the centre of the text right. In a 60-wide
                // header, the text is centred in the 46 units after the padding.
                addMe.Padding = new Thickness(14,0, 0, 0);
                addMe.FontSize = Device.Idiom == TargetIdiom.Tablet ? 16 : 14;
                addMe.HorizontalTextAlignment = TextAlignment.Center;
                addMe.VerticalTextAlignment = TextAlignment.Center;
                addMe.FontAttributes = FontAttributes.Bold;
                addMe.TextColor = Color.FromHex("#291C64");

                return addMe;
            });

            return dataTemplate;
        }

        /// <summary>
        /// #291C64, or RGB 41, 28, 100, is created once because the field is static readonly. The
        /// instance templates in this class share it.
        /// </summary>
        private static readonly Color _gradeTextColor = Color.FromHex("#291C64");

        /// <summary>
        /// Sits at cells[9] and binds GradeItems[9], so it fills the column headed by headers[9]
        /// and not the column labelled "10".
        /// </summary>
        private DataTemplate CreateGradeTenCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                CompressedLayout.SetIsHeadless(grid, true);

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
                // The string overload of SetBinding builds a Binding on that path, so this matches
                // the new Binding(...) form used in MintTemplate.
                icon.SetBinding(Image.SourceProperty, "GradeItems[9].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = Device.Idiom == TargetIdiom.Tablet ? 15 : 13,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = _gradeTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[9].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        /// <summary>
        /// Fills headers[10] and labels the column bound to GradeItems[10]. That column's cells
        /// come from cells[10].
        /// </summary>
        private DataTemplate CreateGradeTenHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                return new Label
                {
                    Text = "10",
                    Padding = new Thickness(14, 0, 0, 0),
                    FontSize = Device.Idiom == TargetIdiom.Tablet ? 16 : 14,
                    BackgroundColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = _gradeTextColor
                };
            });
        }

        /// <summary>
        /// Static and placed at cells[19], so it binds GradeItems[19] and fills the column headed
        /// by headers[19].
        /// </summary>
        static DataTemplate CreateGrade20CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                CompressedLayout.SetIsHeadless(grid, true);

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
                icon.SetBinding(Image.SourceProperty, "GradeItems[19].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[19].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        /// <summary>
        /// Fills headers[20] with "20". The column under it takes its cells from cells[20].
        /// </summary>
        static DataTemplate CreateGrade20HeaderTemplate()
        {
            return new DataTemplate(() => new Label
            {
                Text = "20",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = GradeTextColor
            });
        }

        /// <summary>
        /// Placed at cells[23] and binds GradeItems[23]. It shares the icon-then-price layout of
        /// the other cell templates.
        /// </summary>
        private static DataTemplate CreateGrade24CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                CompressedLayout.SetIsHeadless(grid, true);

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
                icon.SetBinding(Image.SourceProperty, "GradeItems[23].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[23].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        /// <summary>
        /// Fills headers[24] with "24", above the column bound to GradeItems[24].
        /// </summary>
        private static DataTemplate CreateGrade24HeaderTemplate()
        {
            return new DataTemplate(() => new Label
            {
                Text = "24",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = GradeTextColor
            });
        }

        /// <summary>
        /// Placed at cells[31] and binds GradeItems[31]. The views are built first and assembled
        /// into the layouts afterwards.
        /// </summary>
        private static DataTemplate CreateGrade32CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var icon = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 14,
                    Margin = new Thickness(0, 0, 0, 0),
                };
                icon.SetBinding(Image.SourceProperty, "GradeItems[31].Icon");

                var valueLabel = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromRgb(41, 28, 100),
                };
                valueLabel.SetBinding(Label.TextProperty, "GradeItems[31].Value");

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                };
                Grid.SetRow(stack, 0);
                CompressedLayout.SetIsHeadless(stack, true);
                stack.Children.Add(icon);
                stack.Children.Add(valueLabel);

                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1),
                };
                CompressedLayout.SetIsHeadless(grid, true);
                grid.Children.Add(stack);
                return grid;
            });
        }

        /// <summary>
        /// Fills headers[32] with "32". The color is written as FromRgb(41, 28, 100), the same
        /// value as #291C64.
        /// </summary>
        private static DataTemplate CreateGrade32HeaderTemplate()
        {
            return new DataTemplate(() => new Label
            {
                Text = "32",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromRgb(41, 28, 100),
            });
        }

        /// <summary>
        /// Placed at cells[35] and binds GradeItems[35], so it appears under headers[35] rather
        /// than under "36".
        /// </summary>
        private static DataTemplate CreateGrade36CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                CompressedLayout.SetIsHeadless(grid, true);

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
                icon.SetBinding(Image.SourceProperty, "GradeItems[35].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[35].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        /// <summary>
        /// Fills headers[36], above the column bound to GradeItems[36].
        /// </summary>
        private static DataTemplate CreateGrade36HeaderTemplate()
        {
            return new DataTemplate(() => new Label
            {
                Text = "36",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = GradeTextColor
            });
        }

        /// <summary>
        /// Placed at cells[44] and binds GradeItems[44]. Passing explicit Binding objects has the
        /// same effect as the string paths used elsewhere.
        /// </summary>
        private DataTemplate CreateGrade45CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                CompressedLayout.SetIsHeadless(grid, true);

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
                icon.SetBinding(Image.SourceProperty, new Binding("GradeItems[44].Icon"));
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                value.SetBinding(Label.TextProperty, new Binding("GradeItems[44].Value"));
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        /// <summary>
        /// Fills headers[45] with "45". The column under it binds GradeItems[45] through cells[45].
        /// </summary>
        private DataTemplate CreateGrade45HeaderTemplate()
        {
            return new DataTemplate(() => new Label
            {
                Text = "45",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = GradeTextColor
            });
        }

        // Cell for grade 48: icon and price of the grade item, right aligned.
        private static DataTemplate CreateGrade48CellTemplate()
        {
            // Placed at cells[47], so it fills the column for GradeItems[47], the column headed by
            // headers[47].
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                CompressedLayout.SetIsHeadless(grid, true);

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
                icon.SetBinding(Image.SourceProperty, "GradeItems[47].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = IdiomFontSize(13, 15),
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[47].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        // Column header for grade 48.
        private static DataTemplate CreateGrade48HeaderTemplate()
        {
            // Fills headers[48], above the column whose cells come from
            // CreateGradeItem48CellTemplate.
            return new DataTemplate(() => new Label
            {
                Text = "48",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = IdiomFontSize(14, 16),
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = GradeTextColor
            });
        }

        /// <summary>
        /// Placed at cells[48] and binds GradeItems[48], so it pairs with the "48" header from
        /// CreateGrade48HeaderTemplate.
        /// </summary>
        private static DataTemplate CreateGradeItem48CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                CompressedLayout.SetIsHeadless(grid, true);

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
                icon.SetBinding(Image.SourceProperty, "GradeItems[48].Icon");
                stack.Children.Add(icon);

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = GradeTextColor
                };
                value.SetBinding(Label.TextProperty, "GradeItems[48].Value");
                stack.Children.Add(value);

                grid.Children.Add(stack);
                return grid;
            });
        }

        /// <summary>
        /// Fills headers[49] with "49". Its cells come from CreateGrade50CellTemplate, which sits
        /// at cells[49].
        /// </summary>
        private static DataTemplate CreateGradeItem48HeaderTemplate()
        {
            return new DataTemplate(() => new Label
            {
                Text = "49",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = GradeTextColor
            });
        }

        /// <summary>
        /// Placed at cells[50] and binds GradeItems[50]. Font size and color come from the static
        /// helpers this class uses for these values.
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

        /// <summary>
        /// Fills headers[51] with "51", above the column bound to GradeItems[51].
        /// </summary>
        private static DataTemplate CreateGrade51HeaderTemplate()
        {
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

        /// <summary>
        /// Placed at cells[55] and binds GradeItems[55]. #FF291C64 is the usual 41, 28, 100 color
        /// with an explicit full alpha.
        /// </summary>
        DataTemplate PriceImageLabelTemplate()
        {
            return new DataTemplate(() =>
            {
                var icon = new Xamarin.Forms.Image()
                {
                    WidthRequest = 14,
                    HeightRequest = 14,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                icon.SetBinding(Xamarin.Forms.Image.SourceProperty, "GradeItems[55].Icon");

                var price = new Label()
                {
                    FontSize = Device.Idiom == TargetIdiom.Tablet ? 15d : 13d,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromHex("#FF291C64")
                };
                price.SetBinding(Label.TextProperty, "GradeItems[55].Value");

                var stacklayout = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRow(stacklayout, 0);
                CompressedLayout.SetIsHeadless(stacklayout, true);
                stacklayout.Children.Add(icon);
                stacklayout.Children.Add(price);

                var view = new Grid()
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                CompressedLayout.SetIsHeadless(view, true);
                view.Children.Add(stacklayout);

                return view;
            });
        }
        
        /// <summary>
        /// Fills headers[56] with "56". Its column takes cells from GradeColumn57CellTemplate at
        /// cells[56].
        /// </summary>
        DataTemplate LoadNumberTemplate()
        {
            return new DataTemplate(() =>

            {
                var view = new Label()
                {
                    Text = "56",
                    Padding = new Thickness(14, 0, 0, 0),
                    FontSize = Device.Idiom == TargetIdiom.Tablet ? 16d : 14d,
                    BackgroundColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromHex("#FF291C64")
                };

                return view;
            });
        }

        /// <summary>
        /// Placed at cells[60] and binds GradeItems[60]. It is assembled in the same way as
        /// CreateGrade32CellTemplate.
        /// </summary>
        private static DataTemplate CreateGrade61CellTemplate()
        {
            return new DataTemplate(() =>
            {
                var icon = new Image
                {
                    WidthRequest = 14,
                    HeightRequest = 14,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                icon.SetBinding(Image.SourceProperty, "GradeItems[60].Icon");

                var value = new Label
                {
                    FontSize = new OnIdiom<double> { Phone = 13, Tablet = 15 },
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.None,
                    TextColor = Color.FromRgb(41, 28, 100)
                };
                value.SetBinding(Label.TextProperty, "GradeItems[60].Value");

                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRow(row, 0);
                CompressedLayout.SetIsHeadless(row, true);
                row.Children.Add(icon);
                row.Children.Add(value);

                var cell = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0, 1, 2, 1)
                };
                CompressedLayout.SetIsHeadless(cell, true);
                cell.Children.Add(row);

                return cell;
            });
        }

        /// <summary>
        /// Fills headers[61] with "61", above the column bound to GradeItems[61].
        /// </summary>
        private static DataTemplate CreateGrade61HeaderTemplate()
        {
            return new DataTemplate(() => new Label
            {
                Text = "61",
                Padding = new Thickness(14, 0, 0, 0),
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 16 },
                BackgroundColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromRgb(41, 28, 100)
            });
        }
    }

}
