// Stand-in for Lottie.Forms.AnimationView (not served): keeps the animation it is given and whether it plays; draws nothing.
using Xamarin.Forms;

namespace Lottie.Forms
{
    public enum RepeatMode { Restart, Reverse, Infinite }

    public class AnimationView : View
    {
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(string), typeof(AnimationView));
        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(AnimationView), false);
        public static readonly BindableProperty RepeatModeProperty =
            BindableProperty.Create(nameof(RepeatMode), typeof(RepeatMode), typeof(AnimationView), RepeatMode.Restart);

        /// <summary>The animation file name.</summary>
        public string Animation { get => (string)GetValue(AnimationProperty); set => SetValue(AnimationProperty, value); }
        public bool AutoPlay { get => (bool)GetValue(AutoPlayProperty); set => SetValue(AutoPlayProperty, value); }
        public RepeatMode RepeatMode { get => (RepeatMode)GetValue(RepeatModeProperty); set => SetValue(RepeatModeProperty, value); }

        /// <summary>An auto-playing view plays once it has an animation.</summary>
        public bool IsAnimating => AutoPlay && Animation != null;
    }
}
