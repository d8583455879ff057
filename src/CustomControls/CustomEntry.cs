/*
 * Entry subclass adding no members; its constructor does nothing extra.
 */
using Xamarin.Forms;

namespace Cytanix.CustomControls
{
    public class CustomEntry : Entry
    {
        public CustomEntry()
        {

        }
    }
}
