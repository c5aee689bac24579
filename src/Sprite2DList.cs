/*
 * Builds a name-to-sprite lookup from the serialized list so a UI2DSprite can be switched by name.
 * Awake fills the lookup through CheckAtlas, and SetSprite reads it afterwards.
 */
using UnityEngine;

using System.Collections.Generic;


[ExecuteInEditMode]
public class Sprite2DList : MonoBehaviour {
    public UI2DSprite sprite2d;
    public List<Sprite> sprites = new List<Sprite>();
    private string spriteName;
    private bool rebuildAtlas = false;
    Dictionary<string, Sprite> spritesDics = new Dictionary<string, Sprite>();

    void Awake() {
        CheckAtlas();
    }

    internal void SetSprite(string newSpriteName)
    {
        if (sprite2d != null)
        {
            Sprite sp = null;
            spriteName = newSpriteName;
            // On a miss TryGetValue leaves sp null, so an unknown name clears the displayed
            // sprite.
            if (spritesDics.TryGetValue(spriteName, out sp))
            {
            }
            sprite2d.sprite2D = sp;
        }


    }

    internal void CheckAtlas()
    {
        // Rebuilds when flagged, or when the lookup is empty while the list has sprites; an empty
        // list never triggers one.
        if (rebuildAtlas || (spritesDics.Count == 0 && sprites.Count > 0)) {
            CreateAtlas();
        }
    }

    void CreateAtlas()
    {
        spritesDics.Clear();
        foreach (var item in sprites)
        {
            if (item != null)
            {
                var spName = item.name;

                // With duplicate names, the first sprite wins and each later one logs an error.
                if (!spritesDics.ContainsKey(spName))
                {
                    spritesDics.Add(spName, item);
                }
                else
                {
                    Debug.LogError("Atlas 2d already contains sprite:" + spName);
                }

            }
        }
    }
}
