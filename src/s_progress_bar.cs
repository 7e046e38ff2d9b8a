/*
 * Draws a frame texture and a fill texture whose width follows the last percentage given. All
 * rectangles are in a 1280 by 800 design space, stretched to the screen separately on each axis.
 */
using UnityEngine;

public class s_progress_bar : MonoBehaviour {
	
	public Texture2D barra;
	public Texture2D frame;
	public int largura;
	public int barra_x;
	public int barra_y;
	public int barra_h;
	public int barra_v;
	public int frame_x;
	public int frame_y;
	public int frame_h;
	public int frame_v;
	private bool isActive;


	// Use this for initialization
	void Start () {
		this.activar_barra();
		}
	
	public void activar_barra(){
		this.isActive=true;
		}
		
	public void actualizar_barra(float percent){
		percent = Mathf.Clamp(percent, 0.0f, 100.0f);
		// barra_h is the full fill width, so 600 at 50 percent gives a width of 300.
		largura = (int) (this.barra_h * (percent / 100.0f) );
		}
	
	void OnGUI(){
		if(this.isActive){
			
			float RATIOX = (float)Screen.width/1280;
			float RATIOY = (float)Screen.height/800;
			GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(RATIOX,RATIOY, 1));
			GUI.DrawTexture(new Rect(frame_x,frame_y,frame_h,frame_v), frame);
			GUI.DrawTexture(new Rect(barra_x,barra_y,largura,barra_v), barra);		
			}
		}
	}
