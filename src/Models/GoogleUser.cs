/*
 * Google profile fields. Details joins name, email and picture URI with commas, and its setter
 * publishes that string through MessagingCenter while ignoring the assigned value.
 */
using System;
using Xamarin.Forms;

namespace Cytanix.Models
{
    public class GoogleUser
    {
        public string Name { get; set; }

        public string Email { get; set; }

        public Uri Picture { get; set; }

        public string Details
        {
            get { return Name + "," + Email + "," + Picture; }
            set { MessagingCenter.Send(this, "Details", Details); }
        }
    }
}
