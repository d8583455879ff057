/*
 * Slider subclass that the platform slider renderers are registered for; its constructor routes
 * each property change to a private handler with an empty body.
 */
using Xamarin.Forms;

namespace Cytanix.CustomControls
{
    public class MySlider : Slider
    {
        public MySlider()
        {
            this.PropertyChanged += (sender, e) =>
            {
                MySliderPropertychanged(this, e);
            };

        }

        void MySliderPropertychanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            
        }
    }
}
