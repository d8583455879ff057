/*
 * Routing effect resolved by the id Xamarin.ShowHidePassEffect, with a plain, non-bindable
 * EntryText string.
 */
using Xamarin.Forms;

namespace Cytanix.CustomControls
{
  public class ShowHidePassEffect : RoutingEffect
    {
        public ShowHidePassEffect() : base("Xamarin.ShowHidePassEffect")
        {
        }

        public string EntryText { get; set; }
    }
}
