using System;
using System.Collections.Generic;

/// <summary>
/// Handlers of the current screen for what the social network and the game server answer.
/// </summary>
public static class IntegrationCallbacks
{
	public static Action OnProgressReady;
	public static Action<string> OnLoginFailed;
	public static Action<string> OnConnectionFailed;
	public static Action OnRubiesChanged;
	public static Action OnLoadFromBackup;
	public static Action OnFriendsReceived;
	public static Action OnPaymentSystemInit;
	public static Action<List<BonusResponse>> ShowGiftsAndBonusesPopup;
}
