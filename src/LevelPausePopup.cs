/// <summary>
/// CloseInstance closes each active LevelPausePopup, walking an array copy of popups.
/// </summary>
public class LevelPausePopup : IngamePopup {
	public static void CloseInstance() {
		foreach (IngamePopup popup in popups.ToArray()) {
			if (popup is LevelPausePopup && popup.IsActive()) {
				popup.Close();
			}
		}
	}
}
