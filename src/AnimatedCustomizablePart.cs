/*
 * Swaps each animation frame on a part's SpriteRenderer for a matching frame of that part, loaded
 * by name from the "Player" or "ShopPlayer" set. Reset reads the part's starting sprite: its
 * two-digit ID, the base name before the last six characters, and a gender prefix. LateUpdate
 * watches the renderer, and on a new frame it takes the cached replacement or has AddNewSprite
 * build one. With replaceID set, the replacement keeps the new frame's name but takes this part's
 * gender and ID. Without it, the replacement keeps this part's base name and takes the frame
 * number from the new frame.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class AnimatedCustomizablePart : CustomizablePart {
    private Sprite currentSprite;
    private int currentSpriteID;
    private string currentSpriteName;
    private string genderPrefix;

    private Dictionary<Sprite, Sprite> replacementSprites = new Dictionary<Sprite, Sprite>();

    [SerializeField] private bool replaceID;

    private bool isShopPlayer;

    public override void Start() {
        Reset(GetSprite());
        base.Start();
    }

    public override void Reset(Sprite sprite) {
        replacementSprites.Clear();
        currentSprite = sprite;
        if (currentSprite == null) {
            currentSpriteID = -1;
            return;
        }

        currentSpriteID = int.Parse(currentSprite.name.Substring(currentSprite.name.Length - 6, 2));
        currentSpriteName = currentSprite.name.Substring(0, currentSprite.name.Length - 6);

        genderPrefix = string.Empty;

        // genderPrefix depends on isShopPlayer. IsShopplayer must therefore run before Reset for
        // "spr_Shop_" names to be matched.
        if(isShopPlayer) {
            if(currentSprite.name.Contains("spr_Shop_f")) {
                genderPrefix = "f_";
            } else if(currentSprite.name.Contains("spr_Shop_m")) {
                genderPrefix = "m_";
            }
        } else {
            if(currentSprite.name.Contains("spr_f")) {
                genderPrefix = "f_";
            } else if(currentSprite.name.Contains("spr_m")) {
                genderPrefix = "m_";
            }
        }
    }

    public override void IsShopplayer() {
        isShopPlayer = true;
    }

    protected override void LateUpdate() {
        if (currentSprite != GetSprite()) {
            Sprite newSprite = GetSprite();

            if(newSprite != null) { 
                // On a cache hit, TryGetValue writes the replacement straight into currentSprite.
                // On a miss, currentSprite is set again below.
                if (replacementSprites.TryGetValue(newSprite, out currentSprite)) {
                    SetSprite(currentSprite);
                } else {
                    AddNewSprite(newSprite);
                    currentSprite = replacementSprites[newSprite];
                    SetSprite(currentSprite);
                }
            }
        }
        
        base.LateUpdate();
    }

    private void AddNewSprite(Sprite newSprite) {
        if(currentSpriteID == -1) {
            // With no starting sprite, the frame maps to null, so the part shows nothing for it,
            // and later repeats of that frame hit the cache.
            replacementSprites.Add(newSprite, null);
            return;
        }

        StringBuilder builder = new StringBuilder(newSprite.name);
        if (replaceID) {
            builder.Remove(newSprite.name.Length - 4, 4);

            if (isShopPlayer) {
                builder.Replace("spr_Shop_f_", "spr_Shop_");
                builder.Replace("spr_Shop_m_", "spr_Shop_");

                // Index 9 is just past "spr_Shop_", and index 4 below is just past "spr_". Once
                // the frame's own gender marker is removed, this part's prefix goes there.
                builder.Insert(9, genderPrefix);
            } else {
                builder.Replace("spr_f_", "spr_");
                builder.Replace("spr_m_", "spr_");

                builder.Insert(4, genderPrefix);
            }

            // This step overwrites the new frame's last two digits with this part's ID. IDs below
            // 10 are zero-padded, so 5 becomes "05".
            if (currentSpriteID < 10) {
                builder.Remove(builder.Length - 2, 2);
                builder.Append("0" + currentSpriteID.ToString());
            } else {
                builder.Remove(builder.Length - 2, 2);
                builder.Append(currentSpriteID.ToString());
            }
            
            if (isShopPlayer) {
                replacementSprites.Add(newSprite, SpriteLoader.GetSprite("ShopPlayer", builder.ToString()));
            } else {
                replacementSprites.Add(newSprite, SpriteLoader.GetSprite("Player", builder.ToString()));
            }
        } else {
            // Takes the frame number from the new frame. For example, 3 is appended to this part's
            // base name as "03". The result has no characters after the number.
            int oldEndIndex = int.Parse(newSprite.name.Substring(newSprite.name.Length - 6, 2));
            string newSpriteName;
            if (oldEndIndex < 10) {
                newSpriteName = currentSpriteName + "0" + oldEndIndex.ToString();
            } else {
                newSpriteName = currentSpriteName + oldEndIndex.ToString();
            }

            if (isShopPlayer) {
                replacementSprites.Add(newSprite, SpriteLoader.GetSprite("ShopPlayer", newSpriteName));
            } else {
                replacementSprites.Add(newSprite, SpriteLoader.GetSprite("Player", newSpriteName));
            }
        }
    }
}
