/*
 * One slide: a 1280 by 800 background drawn behind its element components, which it shows or hides
 * by broadcasting activar_inicial or desactivar to every component on its GameObject. Animations
 * move posicao_global_x between 0 and ±1280, and elements add it to their x, while moving blocks
 * slide changes.
 */
using UnityEngine;
using System.Collections;

public class s_single_slide : MonoBehaviour {
	
	public Texture2D imagemFundo;
	public bool activo;

	public bool moving;
	[HideInInspector]
	public float posicao_global_x;
	public float velocidadeAnimar = 1.0f;

	public s_slideshow slideshow;
	
	// Use this for initialization
	void Start () {
		}
		

	
	public void mostrar_slide(bool next){
			this.SendMessage("activar_inicial", next);
			}
			
	/// <summary>
	/// Slides without a background skip the animation and hide their elements at once.
	/// </summary>
	public IEnumerator esconder_slide(bool next){
		
		if(imagemFundo != null){
			yield return StartCoroutine("animar_esconder", next);
			activo=false;
			}
		this.SendMessage("desactivar", next);
		}
		
	
	// Update is called once per frame
	void Update () {


		}
		
	public void activar(){
		
		if(imagemFundo != null && !this.activo){
			this.activo = true;
			this.SendMessage("activar_inicial", true);
			}
		}
		
	public IEnumerator activar_inicial(bool next){
		
		if(imagemFundo != null){
			this.activo = true;
			yield return StartCoroutine("animar_mostrar",next);
			}

		}
			
	public void Change_Slide(string direction){
        // "right" becomes a negative x direction, which the slideshow treats as going forward. Any
        // other string goes back.
        slideshow.muda_slide(direction == "right" ? -Vector2.right : Vector2.right);
		}
		
	public IEnumerator animar_mostrar(bool next){
		float i = 0;
		moving = true;
		while(i < 1){
			// With velocidadeAnimar 1 the move takes about one second. Forward slides enter from
			// 1280 and leave toward -1280, so both move left.
			i+= velocidadeAnimar*Time.deltaTime;
			if(next)
				posicao_global_x = Mathf.Lerp(1280, 0, i);
				else
				posicao_global_x = Mathf.Lerp(-1280, 0, i);
			yield return 0;
			}
		moving = false;
		}
		
	public IEnumerator animar_esconder(bool next){
		float i = 0;
		moving = true;
		while(i < 1){
			i+= velocidadeAnimar*Time.deltaTime;
			if(!next)
				posicao_global_x = Mathf.Lerp(0, 1280, i);
			else
				posicao_global_x = Mathf.Lerp(0, -1280, i);
			yield return 0;
			}
		moving = false;
		}
		
	void OnGUI(){
		if(activo){
				GUI.depth = 10;
			
				GUI.matrix = Matrix4x4.TRS(new Vector3(s_slideshow.aspectCorrect.x, s_slideshow.aspectCorrect.y, 0), Quaternion.identity, new Vector3(s_slideshow.ratioScale, s_slideshow.ratioScale, 1));
				
				GUI.DrawTexture(new Rect(0+posicao_global_x,0,1280,800), imagemFundo);
			}
		}
}
