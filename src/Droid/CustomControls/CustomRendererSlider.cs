using Android.Widget;
using Cytanix;
using Cytanix.CustomControls;
using Cytanix.Droid.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(MySlider), typeof(CustomRendererSlider))]
namespace Cytanix.Droid.CustomControls
{
    /// <summary>
    /// <see cref="Xamarin.Forms.Slider"/> renderer for Android that provides a thumb that moves with the slider, similar
    /// to an iOS slider.
    /// </summary>
    public class CustomRendererSlider : SliderRenderer
    {
        /// <summary>
        /// Holds the same native control as Control, captured once the element is attached.
        /// </summary>
        private SeekBar seekBar;
        private Color thumbColor;
        private Color color;
        protected override void OnElementChanged(ElementChangedEventArgs<Slider> e)
        {
            base.OnElementChanged(e);
            if (Element != null)
            {
                seekBar = Control;

                Xamarin.Forms.Slider formsSlider = e.NewElement;

                // The thumb color is reset to transparent each time an element is attached.
                thumbColor = Color.Transparent;

                Control.SetBackgroundColor(Color.Transparent);

                // A transparent Forms background leaves color at its default value, which then
                // drives the transparent branch in UpdateNativeControl.
                if (formsSlider.BackgroundColor != Xamarin.Forms.Color.Transparent)
                {
                    color = formsSlider.BackgroundColor.ToAndroid();
                }
            }
        }

        protected override void UpdateNativeControl()
        {
            base.UpdateNativeControl();

            // If the background color is transparent, set the thumb to the background color and move the progress to the end.

            if (color == Color.Transparent)
            {
                // Moving progress to Max fills the whole track, after which the thumb is replaced
                // and the padding is cleared.
                seekBar.Progress = Control.Max;
                thumbColor = color;
                seekBar.SetThumb(new CustomThumb(Control.Thumb.Bounds, thumbColor));
                seekBar.SetPadding(0, 0, 0, 0);
            }
        }
    }
}
