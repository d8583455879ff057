/*
 * Login contract that reports a FacebookUserModel and a string to a callback.
 */
using System;
using System.Net.Http;
using Cytanix.Models;

namespace Cytanix.Interfaces
{
    public interface IFacebookManager
	{

		void Login(Action<FacebookUserModel, string> onLoginComplete);
    }
}
