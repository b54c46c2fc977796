// Stand-in for Sharpnado.Shades (not served): a content view that holds the shades drawn around it; draws nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XmlnsDefinition("http://sharpnado.com", "Sharpnado.Shades")]

namespace Sharpnado.Shades
{
    /// <summary>
    /// Shadows lays out as a plain ContentView: its Shades and CornerRadius are kept as bindable
    /// values that nothing reads, whereas Sharpnado.Shades renders blurred shadows from them on
    /// each platform.
    /// </summary>
    public static class Initializer
    {
        /// <summary>Nothing to set up off a phone; the call also makes the app reference this assembly, so XAML finds its xmlns.</summary>
        public static void Initialize(bool loggerEnable, bool debugLogEnable)
        {
        }
    }

    public class Shade : BindableObject
    {
        public static readonly BindableProperty OffsetProperty =
            BindableProperty.Create(nameof(Offset), typeof(Point), typeof(Shade), default(Point));
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(Shade), Color.Black);
        public static readonly BindableProperty OpacityProperty =
            BindableProperty.Create(nameof(Opacity), typeof(double), typeof(Shade), 0.24);
        public static readonly BindableProperty BlurRadiusProperty =
            BindableProperty.Create(nameof(BlurRadius), typeof(double), typeof(Shade), 12d);

        public Point Offset { get => (Point)GetValue(OffsetProperty); set => SetValue(OffsetProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
        public double BlurRadius { get => (double)GetValue(BlurRadiusProperty); set => SetValue(BlurRadiusProperty, value); }
    }

    /// <summary>Makes the one-shade list that Shadows.Shades takes.</summary>
    [AcceptEmptyServiceProvider]
    public class SingleShadeExtension : IMarkupExtension<ReadOnlyCollection<Shade>>
    {
        public Point Offset { get; set; }
        public Color Color { get; set; } = Color.Black;
        public double Opacity { get; set; } = 0.24;
        public double BlurRadius { get; set; } = 12;

        public ReadOnlyCollection<Shade> ProvideValue(IServiceProvider serviceProvider) =>
            new List<Shade> { new Shade { Offset = Offset, Color = Color, Opacity = Opacity, BlurRadius = BlurRadius } }.AsReadOnly();

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    public class Shadows : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(Shadows), 0);
        public static readonly BindableProperty ShadesProperty =
            BindableProperty.Create(nameof(Shades), typeof(IEnumerable<Shade>), typeof(Shadows), null,
                defaultValueCreator: bindable => new ReadOnlyCollection<Shade>(new List<Shade>()));

        public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public IEnumerable<Shade> Shades { get => (IEnumerable<Shade>)GetValue(ShadesProperty); set => SetValue(ShadesProperty, value); }
    }
}
