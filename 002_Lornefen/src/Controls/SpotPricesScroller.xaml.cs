/*
 * Holds a SnapPrices model for display and reacts to taps by invoking the OnTapped delegate and
 * then TappedCommand. Both values are bindable properties, so XAML bindings or code can set them.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpotPricesScroller : ContentView
    {
        /// <summary>
        /// A public delegate field, so any holder can assign or replace it; it is called with this
        /// view as sender and empty event args.
        /// </summary>
        public EventHandler OnTapped;
        public SpotPricesScroller()
        {
            InitializeComponent();
        }

        //Bindable properties for SnapPrices: Adds a SnapPrices model to the View
        public static BindableProperty SnapPricesProperty =
            BindableProperty.Create("SnapPrices", typeof(Models.SnapPrices), typeof(SpotPricesScroller),
                                        defaultValue: null,
                                        BindingMode.OneWay,
                                        propertyChanged: null);

        public Models.SnapPrices SnapPrices
        {
            get { return (Models.SnapPrices)base.GetValue(SnapPricesProperty); }
            set
            {
                // Skips unchanged values, so setting the same object again raises no notification.
                if (object.Equals(this.SnapPrices, value))
                {
                    return;
                }

                base.SetValue(SnapPricesProperty, value);
                base.OnPropertyChanged("SnapPrices");               
            }
        }

        /// <summary>
        /// Calls OnTapped first, then TappedCommand with this view as parameter, skipping either
        /// when null; CanExecute is never checked.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            OnTapped?.Invoke(this, EventArgs.Empty);
            TappedCommand?.Execute(this);
        }

        //Bindable properties for Tapped Command: Adds a Command to the View
        public static readonly BindableProperty TappedCommandProperty =
            BindableProperty.Create("TappedCommand", typeof(ICommand), typeof(Grid), null);

        public ICommand TappedCommand
        {
            get { return (ICommand)GetValue(TappedCommandProperty); }
            set
            {
                if (object.Equals(TappedCommand, value))
                {
                    return;
                }

                SetValue(TappedCommandProperty, value);
                OnPropertyChanged("TappedCommand");

            }
        }

    }
}
