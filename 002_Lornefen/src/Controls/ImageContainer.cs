using Xamarin.Forms;

namespace Lornefen.Controls
{
    /// <summary>
    /// Reports a size whose height is derived from the width it is given.
    /// </summary>
    public class ImageContainer : ContentView
    {
        public static BindableProperty AspectRatioProperty = BindableProperty.Create(
          "AspectRatio", typeof(double), typeof(ImageContainer), 1.0, BindingMode.OneWay);

        public double AspectRatio
        {
            get { return (double)GetValue(AspectRatioProperty); }
            set
            {
                // Equal values skip SetValue and the extra notification.
                if (AspectRatio != value)
                {
                    SetValue(AspectRatioProperty, value);
                    OnPropertyChanged("AspectRatio");
                }
            }
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            // heightConstraint is ignored: width 300 with AspectRatio 0.5 requests 300 by 150. An
            // unbounded width (a horizontal stack or scroll view) is measured as a plain view.
            if (double.IsInfinity(widthConstraint))
                return base.OnMeasure(widthConstraint, heightConstraint);
            return new SizeRequest(new Size(widthConstraint, widthConstraint * AspectRatio));
        }
    }
}
