/// <summary>
/// A popup whose one shown member asks PrefabLibrary whether its prefab exists.
/// </summary>
public class DifficultySelectorPopup : IngamePopup {
	public static bool PopupExists() {
		return PrefabLibrary.PopupExists(typeof(DifficultySelectorPopup));
	}
}
