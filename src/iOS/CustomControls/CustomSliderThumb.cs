using CoreGraphics;
using Cytanix.iOS.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using MySlider = Cytanix.CustomControls.MySlider;
using UIKit;

namespace Cytanix.iOS.CustomControls
{
    /// <summary>
    /// Slider whose thumb is positioned along the width of its superview according to the current value.
    /// </summary>
    public class CustomSliderThumb : UISlider
    {
        /// <inheritdoc />
        public override CGRect ThumbRectForBounds(CGRect bounds, CGRect rect, float value)
        {
            // The thumb is placed from the superview's frame, not the bounds passed in, so a
            // slider with no superview cannot place its thumb.
            return refreshThumb(Superview.Frame);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="frame">The frame of the <see cref="UISlider"/>.</param>
        public CustomSliderThumb(CoreGraphics.CGRect frame) : base(frame)
        {
        }

        private CGRect refreshThumb(CGRect superviewFrame)
        {
            float value = Value;
            // Value is assumed to run from 0 to 1, and the 20-point thumb width is subtracted so
            // it stays inside. For example, with a 320-wide superview and a value of 0.5, x = 0.5
            // * 300 = 150.
            var x = value * ((superviewFrame.Width) - 20);
            return new CGRect(new CGPoint(x, 0), new CGSize(20, 20));
        }
    }
}
