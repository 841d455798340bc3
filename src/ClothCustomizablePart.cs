/*
 * Dresses a clothing part to follow its parent's animation. Each frame, the sprite on the parent's
 * SpriteRenderer is read, mapped to a matching sprite of this part, and set on this part's own
 * renderer. Reset reads this part's own starting sprite for its two-digit ID, base name and gender
 * prefix. AddNewSprite builds each replacement name once and caches it. With replaceID set, it
 * first tries a "Cloth" variant of the parent frame's name and falls back to the plain name when
 * the loader has no such sprite. Without replaceID, it joins this part's base name to the parent
 * frame's number.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class ClothCustomizablePart : CustomizablePart {
    private Sprite currentSprite;
    private Sprite newSprite;
    private int currentSpriteID;
    private string currentSpriteName;
    private SpriteRenderer parentSpriteRenderer;
    private string genderPrefix;

    private Dictionary<Sprite, Sprite> replacementSprites = new Dictionary<Sprite, Sprite>();

    [SerializeField] private bool replaceID;

    private bool isShopPlayer;

    public override void Awake() {
        if(parentSpriteRenderer == null) {
            // This must run before base.Awake. The parent's renderer supplies every source frame,
            // so the part needs a parent with a SpriteRenderer.
            parentSpriteRenderer = this.transform.parent.GetComponent<SpriteRenderer>();
        }
        base.Awake();
    }

    public override void Start() {
        Reset(GetSprite());
        base.Start();
    }

    public override void Reset(Sprite sprite) {
        replacementSprites.Clear();
        currentSprite = sprite;
        if(currentSprite == null) {
            currentSpriteID = -1;
            return;
        }

        currentSpriteID = int.Parse(currentSprite.name.Substring(currentSprite.name.Length - 6, 2));
        currentSpriteName = currentSprite.name.Substring(0, currentSprite.name.Length - 6);

        genderPrefix = string.Empty;

        // IsShopplayer must be called before Reset, or shop sprite names will not give a gender
        // prefix.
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
        // After a swap, currentSprite holds the replacement, not the parent's frame. While they
        // differ, this branch runs each frame and is answered from the cache.
        if(currentSprite != (newSprite = GetParentSprite( ))) {
            
            if(!(newSprite == null)) { 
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

    private Sprite GetParentSprite() {
        return parentSpriteRenderer.sprite;
    }

    private void AddNewSprite(Sprite newSprite) {
        if (currentSpriteID == -1) {
            // A null replacement is cached, so the part shows nothing for that parent frame.
            replacementSprites.Add(newSprite, null);
            return;
        }

        StringBuilder builder = new StringBuilder(newSprite.name);
        if (replaceID) {
            builder.Remove(newSprite.name.Length - 4, 4);

            if (isShopPlayer) {
                builder.Replace("spr_Shop_f_", "spr_Shop_");
                builder.Replace("spr_Shop_m_", "spr_Shop_");

                // "Cloth" goes just after the gender prefix. Index 11 is 9 plus a two-character
                // prefix, and 6 below is 4 plus two.
                builder.Insert(9, genderPrefix);
                builder.Insert(11, "Cloth");
            } else {
                builder.Replace("spr_f_", "spr_");
                builder.Replace("spr_m_", "spr_");

                builder.Insert(4, genderPrefix);
                builder.Insert(6, "Cloth");
            }

            // This writes this part's ID over the frame's last two digits, zero-padded below 10,
            // so 4 gives "04".
            if (currentSpriteID < 10) {
                builder.Remove(builder.Length - 2, 2);
                builder.Append("0" + currentSpriteID.ToString());
            } else {
                builder.Remove(builder.Length - 2, 2);
                builder.Append(currentSpriteID.ToString());
            }
            
            // If no "Cloth" sprite exists under that name, the five inserted characters are
            // removed from the same index, leaving the plain frame name.
            if(!SpriteLoader.SpriteExists(isShopPlayer ? "ShopPlayer" : "Player", builder.ToString())) {
                builder.Remove(isShopPlayer ? 11 : 6, 5);
            }

            if (isShopPlayer) {
                replacementSprites.Add(newSprite, SpriteLoader.GetSprite("ShopPlayer", builder.ToString()));
            } else {
                replacementSprites.Add(newSprite, SpriteLoader.GetSprite("Player", builder.ToString()));
            }

        } else {
            // This reads the parent frame's number, six characters from the end, and appends it
            // zero-padded to this part's base name.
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
