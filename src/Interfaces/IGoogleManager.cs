/*
 * Login contract reporting a GoogleUser and a string to a callback, plus logout.
 */
using Cytanix.Models;
using System;

namespace Cytanix.Interfaces
{
    public interface IGoogleManager
	{
		void Login(Action<GoogleUser, string> OnLoginComplete);
		void Logout();
    }
}
