using Services;

/// <summary>
/// Login through the social network. Login is possible while the player has an account there and
/// is not logged in.
/// </summary>
public static class Auth
{
	public static bool CanLogin()
	{
		return SocialNetwork.Network() == null && SocialNetwork.People().Count > 0;
	}

	public static bool CanLoginWithFacebook()
	{
		return CanLogin();
	}

	public static bool CanLoginWithGoogle()
	{
		return CanLogin();
	}

	/// <summary>
	/// The friends arrive with the login.
	/// </summary>
	public static void Login(string network)
	{
		SocialNetwork.Login(network);
		if (IntegrationCallbacks.OnFriendsReceived != null)
		{
			IntegrationCallbacks.OnFriendsReceived();
		}
	}
}
