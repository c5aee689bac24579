using System;
using UnityEngine;

/// <summary>
/// Buttons that log in through the social network; callback runs after a login.
/// </summary>
public class LoginButtons : MonoBehaviour
{
	public UIButton facebookLoginButton;
	public UIButton googleLoginButton;
	public UILabel descriptionLabel;
	internal Action callback;

	public void SetLevelConfig(LevelConfig level)
	{
		if (descriptionLabel != null)
		{
			descriptionLabel.text = string.Format(Localization.Get("LoginToCompare"), level.IndexTotal);
		}
	}

	public void LoginFacebook()
	{
		Login("facebook");
	}

	public void LoginGoogle()
	{
		Login("google");
	}

	private void Login(string network)
	{
		Auth.Login(network);
		if (callback != null)
		{
			callback();
		}
	}
}
