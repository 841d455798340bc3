/*
 * Base for sprite parts. It wraps the part's SpriteRenderer and keeps the last colour set through
 * SetSpriteColor. Subclasses override Reset and IsShopplayer, and extend LateUpdate by calling the
 * base version last.
 */
using UnityEngine;

public class CustomizablePart : MonoBehaviour {
    public Customizable type;
	protected SpriteRenderer spriteRenderer;

    /// <summary>
    /// The last colour applied through SetSpriteColor. GetSpriteColor reads the renderer instead,
    /// so the two can differ.
    /// </summary>
    private Color spriteColor = Color.white;
    
    public virtual void Awake() {
		if(spriteRenderer == null) {
			spriteRenderer = this.GetComponent<SpriteRenderer>();
		}
	}

    public virtual void Start() {
	
	}

    public void SetSprite(Sprite sprite) {
        spriteRenderer.sprite = sprite;
    }

    public Sprite GetSprite() {
        return spriteRenderer.sprite;
    }

    public void SetSpriteColor(Color color) {
        spriteRenderer.color = color;
        spriteColor = color;
    }

    public Color GetSpriteColor() {
        return spriteRenderer.color;
    }

	public SpriteRenderer GetSpriteRenderer() {
		return spriteRenderer;
	}

    protected virtual void LateUpdate() {
        Color newColor = GetSpriteColor();
        // The remembered colour is restored only when the renderer has been set back to plain
        // white. Other colour changes stay on the renderer and do not update spriteColor.
        if(newColor != spriteColor && newColor == Color.white){
            SetSpriteColor(spriteColor);
        }
    }

    public virtual void IsShopplayer() {
        
    }

    public virtual void Reset(Sprite newSprite) {
    }
}
