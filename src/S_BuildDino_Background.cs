using UnityEngine;

public class S_BuildDino_Background : MonoBehaviour {
	
	
	public Texture2D img_background;
	
	// Use this for initialization
	void Start () 
	{
		// Pivot is centred, so the sprite is centred on this object's position.
		Sprite bitSprite = Sprite.Create(img_background,new Rect(0,0,img_background.width, img_background.height),new Vector2(.5f,.5f));
		SpriteRenderer sr = gameObject.AddComponent<SpriteRenderer>();
		sr.sprite = bitSprite;
		// Tints the backdrop orange; alpha stays 1 so it remains opaque.
		sr.color = new Color(218f/255f,148f/255f,0f,1);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
