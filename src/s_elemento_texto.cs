/*
 * Draws a text label on a slide with its own skin, moving with the slide's horizontal animation
 * position. The slide's activar_inicial and desactivar broadcasts switch it on and off.
 */
using UnityEngine;

public class s_elemento_texto : MonoBehaviour {
	
	public GUISkin skin_elemento;
	public int posicao_x;
	public int posicao_y;
	public int tamanho_h;
	public int tamanho_v;
	public TextAsset ficheiroTexto;
	public string texto;
	public int camada;
	public bool inicial;
	private bool activo;
	private s_single_slide slide;
	
	
	// Use this for initialization
	void Start () {
		slide = gameObject.GetComponent<s_single_slide>();
		}
		
	

	
	void OnGUI(){
		if(this.activo){
			GUI.skin = skin_elemento;
			GUI.depth = this.camada;
			GUI.matrix = Matrix4x4.TRS(new Vector3(s_slideshow.aspectCorrect.x, s_slideshow.aspectCorrect.y, 0), Quaternion.identity, new Vector3(s_slideshow.ratioScale, s_slideshow.ratioScale, 1));
				// A linked text asset takes precedence, so texto shows only when none is assigned.
				GUI.Label(new Rect(posicao_x + slide.posicao_global_x, posicao_y, tamanho_h, tamanho_v),ficheiroTexto==null?texto:ficheiroTexto.text);
			}
		}
		
	public void activar_inicial(){
		if(inicial && !this.activo)
			this.activar();
			
		}
		
		
	public void desactivar(){
			
			this.activo = false;
		}
		
	public void activar(){
			this.activo = true;
		}
		
	}
