using UnityEngine;

public static class VersusImages {
	/// <summary>
	/// Shows the monster's picture, "versus-Goblin-Small"; None shows the first monster and says so.
	/// </summary>
	public static void SetTexture(UI2DSprite texture, ref MonsterKind monsterKind, VersusImageKind imageKind) {
		if (monsterKind == MonsterKind.None) {
			monsterKind = MonsterKind.Goblin;
		}
		texture.sprite2D = Resources.Load<Sprite>("versus-" + monsterKind + "-" + imageKind);
	}
}
