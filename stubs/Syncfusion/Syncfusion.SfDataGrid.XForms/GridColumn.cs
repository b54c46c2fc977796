// Stand-in for the Syncfusion.SfDataGrid.XForms columns: a column makes its header view and, per record, its cell view.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    /// <summary>
    /// Unlike the real GridColumn, which has its own Width, this stub has none, so every column's
    /// width comes from the grid's ColumnSizer as Auto or Star.
    /// </summary>
    public class GridColumn : BindableObject
    {
        public static readonly BindableProperty MappingNameProperty =
            BindableProperty.Create(nameof(MappingName), typeof(string), typeof(GridColumn), null, propertyChanged: Changed);
        public static readonly BindableProperty HeaderTextProperty =
            BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(GridColumn), null, propertyChanged: Changed);
        public static readonly BindableProperty IsHiddenProperty =
            BindableProperty.Create(nameof(IsHidden), typeof(bool), typeof(GridColumn), false, propertyChanged: Changed);
        public static readonly BindableProperty TextAlignmentProperty =
            BindableProperty.Create(nameof(TextAlignment), typeof(TextAlignment), typeof(GridColumn), TextAlignment.Start, propertyChanged: Changed);
        public static readonly BindableProperty HeaderTemplateProperty =
            BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(GridColumn), null, propertyChanged: Changed);

        internal SfDataGrid Grid;

        /// <summary>The record property the column shows.</summary>
        public string MappingName { get => (string)GetValue(MappingNameProperty); set => SetValue(MappingNameProperty, value); }

        /// <summary>The header text; when null the header shows MappingName.</summary>
        public string HeaderText { get => (string)GetValue(HeaderTextProperty); set => SetValue(HeaderTextProperty, value); }
        public bool IsHidden { get => (bool)GetValue(IsHiddenProperty); set => SetValue(IsHiddenProperty, value); }
        public TextAlignment TextAlignment { get => (TextAlignment)GetValue(TextAlignmentProperty); set => SetValue(TextAlignmentProperty, value); }

        /// <summary>Makes the header view, with the column as its BindingContext.</summary>
        public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }

        protected static void Changed(BindableObject bindable, object oldValue, object newValue) => ((GridColumn)bindable).Grid?.Realise();

        internal View CreateHeader(DataGridStyle style)
        {
            if (HeaderTemplate != null)
                return CreateView(HeaderTemplate, this);
            return new Label
            {
                Text = HeaderText ?? MappingName,
                TextColor = style.GetHeaderForegroundColor(),
                HorizontalTextAlignment = TextAlignment,
                VerticalTextAlignment = TextAlignment.Center
            };
        }

        /// <summary>A label showing the record's MappingName property.</summary>
        internal virtual View CreateCell(object record)
        {
            var label = new Label { HorizontalTextAlignment = TextAlignment, VerticalTextAlignment = TextAlignment.Center };
            if (!string.IsNullOrEmpty(MappingName))
                label.SetBinding(Label.TextProperty, MappingName);
            label.BindingContext = record;
            return label;
        }

        protected View CreateView(DataTemplate template, object bindingContext)
        {
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(bindingContext, Grid);
            var content = template.CreateContent();
            var view = content as View ?? (content as ViewCell)?.View
                ?? throw new InvalidOperationException("An SfDataGrid template must make a View or a ViewCell.");
            view.BindingContext = bindingContext;
            return view;
        }
    }

    /// <summary>A column whose cells come from CellTemplate, with the record as BindingContext.</summary>
    public class GridTemplateColumn : GridColumn
    {
        public static readonly BindableProperty CellTemplateProperty =
            BindableProperty.Create(nameof(CellTemplate), typeof(DataTemplate), typeof(GridTemplateColumn), null, propertyChanged: Changed);

        public DataTemplate CellTemplate { get => (DataTemplate)GetValue(CellTemplateProperty); set => SetValue(CellTemplateProperty, value); }

        internal override View CreateCell(object record) => CellTemplate != null ? CreateView(CellTemplate, record) : base.CreateCell(record);
    }
}
