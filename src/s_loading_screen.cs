/*
 * Shows a loading background, both as a sprite on the scene object named New Sprite and, when
 * active, as a full-screen GUI texture, and drives the linked progress bar from a download.
 */
using UnityEngine;
using System.Collections;

public class s_loading_screen : MonoBehaviour {
	public Texture2D background;	
	public s_progress_bar barra_progresso;
	private bool isActive;
	private float RATIOX, RATIOY;

	// Use this for initialization
	void Start () {	
		GameObject go = GameObject.Find("New Sprite");
		SpriteRenderer mySR = go.GetComponent<SpriteRenderer>();
		Sprite s = Sprite.Create(background,
		                         new Rect(0, 0, background.width, background.height),
		                         new Vector2(0.5f, 0.5f));
		mySR.sprite = s;
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	
	void OnGUI(){
		if(this.isActive){
			GUI.depth=10;
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), background);
			}
		}
		
	public IEnumerator activar_barra_WWW(WWW w){
		barra_progresso.activar_barra();
		// The do-while sends at least one update even if the download is already done. Progress
		// 0.42 becomes 42 percent.
		do { 
			barra_progresso.actualizar_barra(w.progress*100.0f);
			yield return 0;
			} while(w.progress < 1.0f);
		// The loop above stops before showing the final progress, so it is sent once more.
		barra_progresso.actualizar_barra(w.progress*100.0f);
		
	}
		
	}
