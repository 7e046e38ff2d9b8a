/*
 * On Start, makes a centred sprite GameObject, named after its texture, for each of pieces and
 * then background, scaled by the controller's ratioScale and given S_Screen_To_World_Aux.
 */
using UnityEngine;

public class S_BuildDino_Aux : MonoBehaviour {
	
	
	public Texture2D [] pieces;
	public Texture2D background;
	
	// Use this for initialization
	void Start () 
	{
		foreach(Texture2D tx in pieces)
			BuildSprite(tx);
		
		BuildSprite(background);
	}
	
	private void BuildSprite(Texture2D piece)
	{
		Sprite pieceSprite = Sprite.Create(piece,new Rect(0,0,piece.width,piece.height),new Vector2(0.5f,0.5f));
		GameObject pieceObject = new GameObject(piece.name);
		
		SpriteRenderer sRender = pieceObject.AddComponent<SpriteRenderer>();
		sRender.sprite =  pieceSprite;
		
		// ratioScale stays 0 until the controller's Awake sets it, which would give zero-size
		// sprites.
		pieceObject.transform.localScale = new Vector3(S_Controlador_BuildDinos.ratioScale,S_Controlador_BuildDinos.ratioScale,1f);
		pieceObject.AddComponent<S_Screen_To_World_Aux>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
