/*
 * Extends the Syncfusion SfButton with bindable properties that hold a text string and paired
 * focused and unfocused values for text color, tint color, background color, border color and
 * border thickness. Each property is stored through the standard BindableObject GetValue and
 * SetValue, so XAML, styles and data bindings can target it. This class only stores these values
 * and never reads them to change the button's look, so whatever switches between the focused and
 * unfocused pair has to read them from the instance.
 */
using Xamarin.Forms;

namespace Lornefen.Controls
{
    public class OTMaterialButton : Syncfusion.XForms.Buttons.SfButton
    {


        /// <summary>
        /// No defaultValue is given, so TextMaterial starts as null until it is set or bound.
        /// </summary>
        public static readonly BindableProperty TextMaterialProperty =
            BindableProperty.Create(propertyName: "TextMaterial",
                                    returnType: typeof(string),
                                    declaringType: typeof(OTMaterialButton));
        /// <summary>
        /// The wrapper only casts the stored object back to string. Setting the bindable property
        /// directly has the same effect as using this setter.
        /// </summary>
        public string TextMaterial
        {
            get => (string)GetValue(TextMaterialProperty);
            set => SetValue(TextMaterialProperty, value);
        }


        /// <summary>
        /// The Focussed and Unfocussed properties come in pairs. When a pair has no defaultValue,
        /// an unset member reads as the framework default for its return type.
        /// </summary>
        public static readonly BindableProperty UnFocussedTextColorProperty =
        BindableProperty.Create(propertyName: "UnFocussedTextColor",
                                returnType: typeof(Color),
                                declaringType: typeof(OTMaterialButton)
            );
        public Color UnFocussedTextColor
        {
            get => (Color)GetValue(UnFocussedTextColorProperty);
            set => SetValue(UnFocussedTextColorProperty, value);
        }

        public static readonly BindableProperty FocussedTextColorProperty =
            BindableProperty.Create(propertyName: "FocussedTextColor",
                                    returnType: typeof(Color),
                                    declaringType: typeof(OTMaterialButton)
                );
        public Color FocussedTextColor
        {
            get => (Color)GetValue(FocussedTextColorProperty);
            set => SetValue(FocussedTextColorProperty, value);
        }


        /// <summary>
        /// This is registered as an attached property, not with Create like its siblings. Because a
        /// defaultValueCreator is supplied, the framework calls it for the default and does not use
        /// the Color.Default value. The creator looks up the "IconTintColor" key in the application
        /// resources. If the key exists, the value's string form is parsed with ColorTypeConverter;
        /// if not, the hex literal is parsed.
        /// </summary>
        public static readonly BindableProperty UnFocussedTintColorProperty =
        BindableProperty.CreateAttached(propertyName: nameof(UnFocussedTintColor),
                                returnType: typeof(Color),
                                declaringType: typeof(OTMaterialButton),
                                defaultValue: Color.Default,
                                defaultValueCreator: bindable => new ColorTypeConverter().ConvertFromInvariantString(App.Current.Resources.TryGetValue("IconTintColor", out object val) ? val.ToString() : "#563E66"));

        /// <summary>
        /// The instance wrapper reads the attached property from this button. An unset value goes
        /// through the resource-based default creator above.
        /// </summary>
        public Color UnFocussedTintColor
        {
            get => (Color)GetValue(UnFocussedTintColorProperty);
            set => SetValue(UnFocussedTintColorProperty, value);
        }

        public static readonly BindableProperty FocussedTintColorProperty =
            BindableProperty.Create(propertyName: "FocussedTintColor",
                                    returnType: typeof(Color),
                                    declaringType: typeof(OTMaterialButton)
                );

        public Color FocussedTintColor
        {
            get => (Color)GetValue(FocussedTintColorProperty);
            set => SetValue(FocussedTintColorProperty, value);
        }


        public static readonly BindableProperty UnFocussedBackgroundColorProperty =
                BindableProperty.Create(propertyName: "UnFocussedBackgroundColor",
                                        returnType: typeof(Color),
                                        declaringType: typeof(OTMaterialButton)
                    );
        public Color UnFocussedBackgroundColor
        {
            get => (Color)GetValue(UnFocussedBackgroundColorProperty);
            set => SetValue(UnFocussedBackgroundColorProperty, value);
        }

        public static readonly BindableProperty FocussedBackgroundColorProperty =
            BindableProperty.Create(propertyName: "FocussedBackgroundColor",
                                    returnType: typeof(Color),
                                    declaringType: typeof(OTMaterialButton)
            );
        public Color FocussedBackgroundColor
        {
            get => (Color)GetValue(FocussedBackgroundColorProperty);
            set => SetValue(FocussedBackgroundColorProperty, value);
        }


        /// <summary>
        /// The border colors default to Transparent, so a button without explicit border colors
        /// draws no visible border in either state.
        /// </summary>
        public static readonly BindableProperty UnFocussedBorderColorProperty =
            BindableProperty.Create(propertyName: "UnFocussedBorderColor",
                                    returnType: typeof(Color),
                                    declaringType: typeof(OTMaterialButton),
                                    defaultValue: Color.Transparent);
        public Color UnFocussedBorderColor
        {
            get => (Color)GetValue(UnFocussedBorderColorProperty);
            set => SetValue(UnFocussedBorderColorProperty, value);
        }




        public static readonly BindableProperty FocussedBorderColorProperty =
            BindableProperty.Create(propertyName: "FocussedBorderColor",
                                    returnType: typeof(Color),
                                    declaringType: typeof(OTMaterialButton),
                                    defaultValue: Color.Transparent);
        public Color FocussedBorderColor
        {
            get => (Color)GetValue(FocussedBorderColorProperty);
            set => SetValue(FocussedBorderColorProperty, value);
        }




        /// <summary>
        /// This is a plain CLR property, not a bindable one, so bindings, styles and
        /// property-change notification do not reach it. Being nullable, null can mean "not set",
        /// which is separate from an explicit false.
        /// </summary>
        public bool? DoNotUseMaterialFocusWindow { get; set; }


        /// <summary>
        /// Both border thicknesses default to a uniform zero, which matches the transparent default
        /// border colors.
        /// </summary>
        public static readonly BindableProperty UnFocussedBorderThicknessProperty =
            BindableProperty.Create(propertyName: "UnFocussedBorderThickness",
                                    returnType: typeof(Thickness),
                                    declaringType: typeof(OTMaterialButton),
                                    defaultValue: new Thickness(0));
        public Thickness UnFocussedBorderThickness
        {
            get => (Thickness)GetValue(UnFocussedBorderThicknessProperty);
            set => SetValue(UnFocussedBorderThicknessProperty, value);
        }

        public static readonly BindableProperty FocussedBorderThicknessProperty =
            BindableProperty.Create(propertyName: "FocussedBorderThickness",
                                    returnType: typeof(Thickness),
                                    declaringType: typeof(OTMaterialButton),
                                    defaultValue: new Thickness(0));
        public Thickness FocussedBorderThickness
        {
            get => (Thickness)GetValue(FocussedBorderThicknessProperty);
            set => SetValue(FocussedBorderThicknessProperty, value);
        }
    }
}
