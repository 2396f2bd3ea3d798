/*
 * Each frame sizes and places this sprite as a padded background around the target's widgets,
 * measured relative to the sprite. Its top-left corner goes to the bounds' top-left, pushed out by
 * padding and moved by offset. On an axis where the padded size does not exceed minSize, minSize
 * is used and the sprite is centered on the bounds instead.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
[ExecuteInEditMode]
public class UIContainerBack : MonoBehaviour {
	
	public Transform target;
	private UISprite scaleSprite;
	
	public Vector2 padding = Vector2.one;
	public Vector2 offset = Vector2.zero;
    public Vector2 minSize = Vector2.one;
	
	// Use this for initialization
	void Start () {
		scaleSprite = GetComponent<UISprite>();
		// The top-left pivot makes localPosition the sprite's top-left corner, which the placement
		// in Update relies on.
		scaleSprite.pivot = UIWidget.Pivot.TopLeft;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(scaleSprite != null && target != null) {
			
			Bounds b = NGUIMath.CalculateRelativeWidgetBoundsWithout(target, scaleSprite.transform);
			
			Vector3 p0 = target.transform.localPosition + b.min;
			Vector3 p1 = target.transform.localPosition + b.max;
			
			Vector3 p2 = new Vector3(p0.x - padding.x + offset.x, p1.y + padding.y + offset.y, 0.0f);
			scaleSprite.transform.localPosition = p2;
            
            int spriteWidth = (int)(b.size.x + padding.x * 2);
            int spriteHeight = (int)(b.size.y + padding.y * 2);
			
			if(spriteWidth > minSize.x) {
				scaleSprite.width = (int)(b.size.x + padding.x * 2);
			} else {
				// With bounds 0..100 and padding 10 (120) under a minSize.x of 150, x becomes 50 -
				// 75 = -25.
				float spriteX = p0.x + (p1.x - p0.x) / 2.0f - minSize.x / 2.0f;
				
				scaleSprite.transform.localPosition = new Vector3(spriteX, scaleSprite.transform.localPosition.y, scaleSprite.transform.localPosition.z);
				scaleSprite.width = (int)minSize.x;
			}
			
			if(spriteHeight > minSize.y) {
            	scaleSprite.height = (int)(b.size.y + padding.y * 2);
			} else {
				// The top edge sits half the minimum height above the center, because the pivot is
				// at the top.
				float spriteY = p0.y + (p1.y - p0.y) / 2.0f + minSize.y / 2.0f;
				
				scaleSprite.transform.localPosition = new Vector3(scaleSprite.transform.localPosition.x, spriteY, scaleSprite.transform.localPosition.z);
				scaleSprite.height = (int)minSize.y;
			}
		}
	}
	
	public Vector3 SpriteLocalPos {
		get {
			if(scaleSprite == null) {
				return Vector3.zero;
			}
			return scaleSprite.transform.localPosition;
		}
	}
}
