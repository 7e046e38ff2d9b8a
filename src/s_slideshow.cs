/*
 * Runs the slide sequence and the shared screen scaling. Start works out the letterbox offset and
 * even scale that every slide and element reads through static fields, sets up an orthographic
 * camera and activates the first slide. Swipes, the next button and the timer all go through
 * muda_slide. It starts the current slide's hide coroutine and shows the neighbour, wrapping at
 * both ends, and does nothing while the current slide is still moving.
 */
using UnityEngine;
using System.Collections;

public class s_slideshow : MonoBehaviour {
	
	public GUIStyle bt_back, bt_next;
	public s_single_slide[] slides;
	/// <summary>
	/// Index of the slide now shown.
	/// </summary>
	private int contador_slide=0;
	public int temporizador;
	
	/// <summary>
	/// Minimum swipe length in screen pixels.
	/// </summary>
	public float distancia_swipe = 100.0f;
	private float gui_alpha = 1;
	private float vel_fade = 0.5f;
    private Vector2 startPos = Vector3.zero; 
    private Vector2 direction = Vector3.zero; 

	public static float RATIOX, RATIOY;
	public static float ratioScale;
	[HideInInspector]
	public static Vector3 aspectCorrect;
	public float aspectRat = (float)Screen.width / (float)Screen.height;
	public float originAspectRat = 1.6f; //16:10
	
	
	void Awake(){
		}
	
	// Use this for initialization
	void Start () {
		
		
		RATIOX=(float)Screen.width/1280;
		RATIOY=(float)Screen.height/800;
		
		aspectRat = (float)Screen.width / (float)Screen.height;
		float correctX = 0;
		// Screens wider than 16:10 fit the height and centre horizontally. For 1920x1080,
		// ratioScale is 1.35 and the x offset is 0.05*1920 = 96, which equals (1920 -
		// 1280*1.35)/2.
		if (aspectRat >= originAspectRat) {
			correctX = 1.0f - (originAspectRat / aspectRat); 
			aspectCorrect = Camera.main.ViewportToScreenPoint(new Vector3 (correctX/2, 0)); 
            ratioScale = RATIOY;
        } else if (aspectRat < originAspectRat) {
            float correctY = 1.0f - (aspectRat / originAspectRat);
            aspectCorrect = Camera.main.ViewportToScreenPoint(new Vector3(0, correctY/2));
            ratioScale = RATIOX;
        } 

        Camera.main.orthographic = true;
		// Half the view height in world units is screen height over 200, giving 100 screen pixels
		// per world unit.
		Camera.main.orthographicSize = Screen.height / 200f;
		
		Camera.main.transform.position = Vector3.zero + new Vector3(0, 0, -10);
		Camera.main.transform.rotation = Quaternion.identity;
		
		if(slides.Length > 0)
			slides[0].activar();
		}

	// Update is called once per frame
	void Update () {
		
		RATIOX=(float)Screen.width/1280;
		RATIOY=(float)Screen.height/800;
		
		
		if(temporizador!=0 && !IsInvoking("muda_slide"))
			InvokeRepeating("muda_slide", temporizador, temporizador);
			

		bool swipe = false;
		// Track a single touch as a direction control.
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch(0);
			
			// Handle finger movements based on touch phase.
			switch (touch.phase) {
			case TouchPhase.Began:
				startPos = touch.position;
				direction = Vector2.zero;
				swipe = false;
				break;
			case TouchPhase.Moved:
				direction = touch.position - startPos;
				break;
			case TouchPhase.Ended:
				swipe = true;
				startPos = Vector2.zero;
				break;
			}
			
		}
		if (swipe && direction.magnitude > distancia_swipe && !slides[contador_slide].moving)
			muda_slide(direction);
	}
		
		
	public IEnumerator fade_in(float segundos){
		gui_alpha=1;
		float i = 0;
		while(i < 1){
			// With vel_fade 0.5, the fade lasts about two seconds.
			i+= vel_fade*Time.deltaTime;
			gui_alpha = Mathf.Lerp(1, 0, i);
			yield return 0;
			}
		}
		
	public IEnumerator fade_out(float segundos){
		gui_alpha=0;
		float i = 0;
		while(i < 1){
			i+= vel_fade*Time.deltaTime;
			gui_alpha = Mathf.Lerp(0, 1, i);
			yield return 0;
			}
		}
		
		
	/// <summary>
	/// The timer's call, which has no direction: it moves forward.
	/// </summary>
	public void muda_slide(){
		muda_slide(-Vector2.right);
		}
		
	public void muda_slide(Vector2 direction){
		// Cancels pending timed changes.
		this.CancelInvoke("muda_slide");
		if(slides[contador_slide].moving)
			return;
        if (direction.x < 0)
        {
            if (slides.Length > 0)
            {
                if (contador_slide >= ((slides).Length - 1))
                {
                    StartCoroutine(slides[contador_slide].esconder_slide(true));
                    contador_slide = 0;
                    slides[contador_slide].mostrar_slide(true);
                }else
                {
                    StartCoroutine(slides[contador_slide].esconder_slide(true));
                    slides[++contador_slide].mostrar_slide(true);
                }
            }
        }
        else
        {
            if (slides.Length > 0 && contador_slide > 0)
            {
                StartCoroutine(slides[contador_slide].esconder_slide(false));
                slides[--contador_slide].mostrar_slide(false);
            }
            else if (slides.Length > 0)
            {
                StartCoroutine(slides[contador_slide].esconder_slide(false));
                contador_slide = (slides.Length - 1);
                slides[contador_slide].mostrar_slide(false);
            }
        }
		
		}
		
	void OnGUI(){
		// The alpha applies to the buttons drawn below in this call.
		GUI.color = new Color(1,1,1,gui_alpha);
		GUI.matrix = Matrix4x4.TRS(new Vector3(aspectCorrect.x, aspectCorrect.y, 0), Quaternion.identity, new Vector3(ratioScale, ratioScale, 1));
		
		if(GUI.Button(new Rect(18,652,128,128), string.Empty ,bt_back)){
			Application.Quit();
			}
			
		if(GUI.Button(new Rect(1134,652,128,128), string.Empty, bt_next)){
			muda_slide(-Vector3.right);
			}
		}
}
