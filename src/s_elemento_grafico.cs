/*
 * Draws one texture on a slide in a design-pixel rectangle, shifted by the letterbox offset,
 * scaled evenly by ratioScale, and moved along with the slide's horizontal animation position. The
 * activation methods answer the slide's activar_inicial and desactivar broadcasts, and only
 * inicial elements turn on.
 */
using UnityEngine;

public class s_elemento_grafico : MonoBehaviour {
	
	public Texture2D imagem;
	public int posicao_x;
	public int posicao_y;
	public int tamanho_h;
	public int tamanho_v;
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
			GUI.depth = this.camada;
			
			GUI.matrix = Matrix4x4.TRS(s_slideshow.aspectCorrect, Quaternion.identity, new Vector3(s_slideshow.ratioScale, s_slideshow.ratioScale, 1));

			GUI.DrawTexture(new Rect(posicao_x+slide.posicao_global_x,posicao_y,tamanho_h,tamanho_v), imagem);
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
