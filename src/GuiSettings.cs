/*
 * Popup look and sound settings, loaded from the GuiSettings prefab in Resources on the first Get
 * and cached in a static field; each static helper reads one field through Get. A popup keeps the
 * backdrop object that AddPostEffect returns and hands it to RemovePostEffect when done.
 */
using UnityEngine;

/// <summary>
/// Look and sound of the popups, kept on the GuiSettings prefab of Resources.
/// </summary>
public class GuiSettings : MonoBehaviour {
	public Vector3 showHidePosition;
	public Vector3 showHidePositionClose;
	public bool popupTiles;
	public Vector3 popupTilesMovement;
	public bool popupScaleAnimation;
	public AudioClip openPopupSound;
	public AudioClip closePopupSound;
	public GameObject postEffect;
	public GameObject starParticles;
	public GameObject friendPickPrefab;
	public GameObject bigText;

	private static GuiSettings instance;

	public static GuiSettings Get() {
		// Loads the prefab asset itself, not a scene instance, so the values read are the asset's;
		// Unity's null check also reloads it if the cached object was destroyed.
		if (instance == null) {
			instance = Resources.Load<GameObject>("GuiSettings").GetComponent<GuiSettings>();
		}
		return instance;
	}

	public static float GetShowHidePositionX() {
		return Get().showHidePosition.x;
	}

	public static float GetShowHidePositionY() {
		return Get().showHidePosition.y;
	}

	public static float ShowHidePositionCloseX() {
		return Get().showHidePositionClose.x;
	}

	public static float ShowHidePositionCloseY() {
		return Get().showHidePositionClose.y;
	}

	public static bool EnabledPopupTiles() {
		return Get().popupTiles;
	}

	public static float GetPopupTilesXMovement() {
		return Get().popupTilesMovement.x;
	}

	public static float GetPopupTilesYMovement() {
		return Get().popupTilesMovement.y;
	}

	public static bool HasPopupScaleAnimation() {
		return Get().popupScaleAnimation;
	}

	public static void PlayOpenPopupSound() {
		SoundUtils.PlaySound(Get().openPopupSound, 1f);
	}

	public static void PlayClosePopupSound() {
		SoundUtils.PlaySound(Get().closePopupSound, 1f);
	}

	/// <summary>
	/// The popup's own dimmed backdrop under the UI root, made once while it shows.
	/// </summary>
	public static Object AddPostEffect(Object postEffect) {
		// A backdrop is made only when the caller passes null, so a popup that already holds one
		// gets the same object back.
		if (postEffect == null) {
			postEffect = NGUITools.AddChild(PrefabLibrary.root.gameObject, Get().postEffect);
		}
		return postEffect;
	}

	public static void RemovePostEffect(Object postEffect) {
		Destroy(postEffect);
	}

	public static void SpawnStarParticles(GameObject star) {
		// Parented to the star's parent at the star's local position so the particles appear where
		// the star sits; they are destroyed after one second.
		GameObject particles = NGUITools.AddChild(star.transform.parent.gameObject, Get().starParticles);
		particles.transform.localPosition = star.transform.localPosition;
		Destroy(particles, 1f);
	}

	public static GameObject GetFriendPickPrefab() {
		return Get().friendPickPrefab;
	}
}
