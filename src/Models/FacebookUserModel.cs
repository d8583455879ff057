/*
 * Facebook profile fields. Details joins first name, last name and email with commas. Setting
 * Details ignores the value and publishes the current joined string through MessagingCenter under
 * "Details".
 */
using Xamarin.Forms;

namespace Cytanix.Models
{
    public class FacebookUserModel
    {
        public string Id { get; set; }

        public string Token { get; set; }

        public string FirstName { get; set; } 

        public string LastName { get; set; }

        public string Email { get; set; }

        public string Picture { get; set; }

        public string Details
        {
            get { return FirstName + "," + LastName + "," + Email; }
            set { MessagingCenter.Send(this, "Details", Details); }
        }
    }
}
