using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Cytanix.Droid.CustomControls;
using Android.Util;
using Android.Widget;
namespace Cytanix.Droid.CustomControls
{
    /// <summary>
    /// A custom thumb drawable used with the slider.
    /// </summary>
    public class CustomThumb : Drawable
    {
        private readonly Color _color;

        private bool _hidden;

        private readonly LayerDrawable layerDrawable;
        public CustomThumb(Rect thumbBounds, Color thumbColor)
        {
            // The layer list starts empty, so Draw paints nothing and the bounds and color
            // arguments do not affect the output.
            layerDrawable = new LayerDrawable(new Drawable[0]);
        }

        /// <summary>
        /// Draws the thumb unless it is hidden.
        /// </summary>
        /// <param name="canvas">The canvas to draw to</param>
        public override void Draw(Canvas canvas)
        {
            // _hidden starts false, and only Show changes it, always setting it back to false.
            if (!_hidden)
            {
                var full = Bounds;
                Bounds = full;

                layerDrawable.Draw(canvas);
            }
        }

        /// <summary>
        /// Show the thumb.
        /// </summary>
        public void Show()
        {
            _hidden = false;
        }

        /// <summary>
        /// Alpha and color filter requests are ignored, so the thumb's look cannot be changed
        /// through them.
        /// </summary>
        public override void SetAlpha(int alpha)
        {
        }

        public override void SetColorFilter(ColorFilter cf)
        {
        }

        public override int Opacity => 0;
    }
}
