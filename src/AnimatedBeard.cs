/*
 * Replaces each animation frame on a beard's SpriteRenderer with a beard frame loaded by name.
 * Reset records the starting sprite's two-digit ID. When the renderer's sprite changes, LateUpdate
 * builds and caches a replacement through AddNewSprite and puts it back on the renderer.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class AnimatedBeard : CustomizablePart {
    private Sprite currentSprite;
    private int currentSpriteID;
    private bool isShopPlayer;

    /// <summary>
    /// Keyed by the incoming frame, so each frame's replacement is built and loaded once per Reset.
    /// </summary>
    private Dictionary<Sprite, Sprite> replacementSprites = new Dictionary<Sprite, Sprite>();
    
    public override void Start() {
        Reset(GetSprite());
        base.Start();
    }

    public override void Reset(Sprite sprite) {
        replacementSprites.Clear();
        currentSprite = sprite;
        // The ID is the two characters six from the end of the name. A null sprite gives -1, which
        // makes LateUpdate skip the swap.
        if (currentSprite)
            currentSpriteID = int.Parse(currentSprite.name.Substring(currentSprite.name.Length - 6, 2));
        else
            currentSpriteID = -1;
    }

    public override void IsShopplayer() {
        isShopPlayer = true;
    }

    protected override void LateUpdate() {
        if (currentSpriteID == -1) return;
        if (currentSprite != GetSprite()) {
            Sprite newSprite = GetSprite();

            if(newSprite != null) { 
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
        StringBuilder builder = new StringBuilder(newSprite.name);
        builder.Remove(newSprite.name.Length - 4, 4);
        int newEndIndex = int.Parse(builder.ToString().Substring(builder.ToString().Length - 2, 2));
        // Example: currentSpriteID 7 and a frame whose name ends in 14 give 14 % 6 = 2, so
        // newSpriteID is 7 - 1 + 2 = 8 and the name ends in "08". The four characters removed
        // above are not put back.
        newEndIndex %= 6; // get remainder
        int newSpriteID = currentSpriteID - 1 + newEndIndex;
        if (newSpriteID < 10) {
            builder.Remove(builder.Length - 2, 2);
            builder.Append("0" + newSpriteID.ToString());
        } else {
            builder.Remove(builder.Length - 2, 2);
            builder.Append(newSpriteID.ToString());
        }

        if (isShopPlayer) {
            replacementSprites.Add(newSprite, SpriteLoader.GetSprite("ShopPlayer", builder.ToString()));
        } else {
            replacementSprites.Add(newSprite, SpriteLoader.GetSprite("Player", builder.ToString()));
        }
    }
}
