// Stand-in for Syncfusion.XForms.Buttons.SfChipGroup (paid, not served): realises one chip per item into ChipLayout.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public enum SfChipsType { Input, Action }

    /// <summary>One chip of a group: its BindingContext is the item and its text the item's DisplayMemberPath.</summary>
    public class SfChip : SfButton
    {
    }

    public class SfChipGroup : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfChipGroup), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfChipGroup)bindable).OnItemsSourceChanged(oldValue, newValue));
        public static readonly BindableProperty DisplayMemberPathProperty =
            BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfChipGroup), null, propertyChanged: Rerealise);
        public static readonly BindableProperty TypeProperty =
            BindableProperty.Create(nameof(Type), typeof(SfChipsType), typeof(SfChipGroup), SfChipsType.Input);
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SfChipGroup));
        public static readonly BindableProperty ChipLayoutProperty =
            BindableProperty.Create(nameof(ChipLayout), typeof(Layout<View>), typeof(SfChipGroup), null, propertyChanged: Rerealise);
        public static readonly BindableProperty ChipBackgroundColorProperty =
            BindableProperty.Create(nameof(ChipBackgroundColor), typeof(Color), typeof(SfChipGroup), Color.Default, propertyChanged: Rerealise);
        public static readonly BindableProperty ChipTextColorProperty =
            BindableProperty.Create(nameof(ChipTextColor), typeof(Color), typeof(SfChipGroup), Color.Default, propertyChanged: Rerealise);
        public static readonly BindableProperty ChipTextSizeProperty =
            BindableProperty.Create(nameof(ChipTextSize), typeof(double), typeof(SfChipGroup), 14d, propertyChanged: Rerealise);
        public static readonly BindableProperty ChipPaddingProperty =
            BindableProperty.Create(nameof(ChipPadding), typeof(Thickness), typeof(SfChipGroup), default(Thickness), propertyChanged: Rerealise);

        readonly List<SfChip> chips = new List<SfChip>();

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        /// <summary>The item property a chip shows; when null the chip shows the item itself.</summary>
        public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
        public SfChipsType Type { get => (SfChipsType)GetValue(TypeProperty); set => SetValue(TypeProperty, value); }

        /// <summary>For an Action group, executed with the clicked chip's item.</summary>
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        /// <summary>The layout the chips are placed in; a wrapping FlexLayout when not set.</summary>
        public Layout<View> ChipLayout { get => (Layout<View>)GetValue(ChipLayoutProperty); set => SetValue(ChipLayoutProperty, value); }
        public Color ChipBackgroundColor { get => (Color)GetValue(ChipBackgroundColorProperty); set => SetValue(ChipBackgroundColorProperty, value); }
        public Color ChipTextColor { get => (Color)GetValue(ChipTextColorProperty); set => SetValue(ChipTextColorProperty, value); }
        public double ChipTextSize { get => (double)GetValue(ChipTextSizeProperty); set => SetValue(ChipTextSizeProperty, value); }
        public Thickness ChipPadding { get => (Thickness)GetValue(ChipPaddingProperty); set => SetValue(ChipPaddingProperty, value); }

        /// <summary>One realised chip per item, in order.</summary>
        public IReadOnlyList<SfChip> Chips => chips;

        static void Rerealise(BindableObject bindable, object oldValue, object newValue) => ((SfChipGroup)bindable).Realise();

        void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldItems) oldItems.CollectionChanged -= OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems) newItems.CollectionChanged += OnItemsChanged;
            Realise();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Realise();

        void Realise()
        {
            foreach (var chip in chips)
                chip.Clicked -= OnChipClicked;
            chips.Clear();
            var layout = ChipLayout ?? new FlexLayout { Wrap = FlexWrap.Wrap };
            layout.Children.Clear();
            foreach (var item in ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                var chip = new SfChip
                {
                    BackgroundColor = ChipBackgroundColor,
                    TextColor = ChipTextColor,
                    FontSize = ChipTextSize,
                    Padding = ChipPadding,
                    CommandParameter = item
                };
                chip.SetBinding(SfButton.TextProperty, string.IsNullOrEmpty(DisplayMemberPath) ? "." : DisplayMemberPath);
                chip.BindingContext = item;
                chip.Clicked += OnChipClicked;
                chips.Add(chip);
                layout.Children.Add(chip);
            }
            Content = layout;
        }

        void OnChipClicked(object sender, System.EventArgs e)
        {
            var item = ((SfChip)sender).CommandParameter;
            if (Type == SfChipsType.Action && Command != null && Command.CanExecute(item))
                Command.Execute(item);
        }
    }
}
