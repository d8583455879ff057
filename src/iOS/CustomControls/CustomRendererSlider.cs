/*
 * Registers an iOS renderer for MySlider that keeps the default slider rendering and stores the
 * native UISlider control in a private field each time the element changes.
 */
using Cytanix.iOS.CustomControls;
using Prism.Events;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;
using MySlider = Cytanix.CustomControls.MySlider;
using UIKit;

[assembly: ExportRenderer(typeof(MySlider), typeof(CustomRendererSlider))]
namespace Cytanix.iOS.CustomControls
{
    /// <summary>
    /// Custom <see cref="Xamarin.Forms.Slider"/> renderer for iOS.
    /// </summary>
    public class CustomRendererSlider : SliderRenderer
    {
        private UISlider uiSlider;
        /// <inheritdoc />
        protected override void OnElementChanged(ElementChangedEventArgs<Slider> e)
        {
            base.OnElementChanged(e);
            uiSlider = Control;            
        }       
    }
}
