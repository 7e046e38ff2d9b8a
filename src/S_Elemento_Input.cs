/*
 * An invisible GUI button on a slide, offset by the slide's horizontal animation position so it
 * moves with the slide. A click sends the configured method name and string argument to every
 * component on the slide's GameObject, for instance Change_Slide with "right".
 */
using UnityEngine;

public class S_Elemento_Input : MonoBehaviour {
	public int posicao_x=1134;
	public int posicao_y=652;
	public GUIStyle input_props;
	public int tamanho_h;
	public int tamanho_v;
	public int camada;
	public bool inicial;
	private bool activo;
	private s_single_slide slide;
	public string funçao_a_chamar;
	public string parametro;
	// Use this for initialization
	void Start () {
		slide = gameObject.GetComponent<s_single_slide>();
		}
		
	
	void OnGUI(){
		if(this.activo){
			GUI.depth = this.camada;
			GUI.matrix = Matrix4x4.TRS(new Vector3(s_slideshow.aspectCorrect.x, s_slideshow.aspectCorrect.y, 0), Quaternion.identity, new Vector3(s_slideshow.ratioScale, s_slideshow.ratioScale, 1));
			
			if(GUI.Button(new Rect(posicao_x+slide.posicao_global_x,posicao_y,tamanho_h,tamanho_v), string.Empty, input_props)){
				slide.SendMessage(funçao_a_chamar, parametro);
				}
			}
		}
		
		
	/// <summary>
	/// Reached by the slide's activar_inicial broadcast. Only elements marked inicial turn on.
	/// </summary>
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
