/*
 * Draws the splash, loading, difficulty menu, playing, pause, victory and final screens of a
 * sliding puzzle scene with immediate-mode GUI, and turns button presses into state changes. Each
 * OnGUI pass reads manager.game_state to choose what to draw, in a design space scaled by static
 * values from s_controlador_sliding_puzzle. A pressed button first plays a LeanTween shrink on its
 * LTRect, and the tween's completion callback calls manager.SwitchState or loads another scene;
 * buttonFlag blocks repeated presses until Reset_Menu_Buttons rebuilds the rects and clears it.
 * Start must build the rects before the first OnGUI, and an ad counter kept in PlayerPrefs decides
 * when the final screen's back button shows an ad.
 */
using System;
using UnityEngine;

public class s_controlador_gui : MonoBehaviour
{
	/// <summary>
	/// Start reads this texture's size for both splash_back_Rect and the centered
	/// loading_back_Rect.
	/// </summary>
	public Texture2D splash_back;
	public Texture2D splash_back_game;
	public Texture2D splash_back_PT;
	public Texture2D splash_back_ES;

	/// <summary>
	/// Awake may replace this texture, and because Awake runs before Start, the replacement's size
	/// is the one used for splash_icon_Rect and loading_label_Rect.
	/// </summary>
	public Texture2D splash_icon;

	/// <summary>
	/// Chosen by manager.level 1, 2 or 3 on the loading screen; only icon1's size is used for the
	/// shared label rect.
	/// </summary>
	public Texture2D splash_back_icon1;
	public Texture2D splash_back_icon2;
	public Texture2D splash_back_icon3;

	public Texture2D img_logo;
	public Texture2D img_valtabex_logo;
	public Texture2D img_medal_B;
	public Texture2D img_medal_S;
	public Texture2D img_medal_G;
	public Texture2D black;

	public Texture2D pop_up_background;
	public Texture2D pop_up_icon;

	/// <summary>
	/// True from the moment an ad is requested until the menu is reached, either by the app
	/// resuming or by waitForAd timing out; whichever comes first clears it so the other does
	/// nothing.
	/// </summary>
	private bool adShowing = false;

	public Texture2D pop_up_background_shadow2;

	public GUIStyle lb_pop_up_congrats;
	public GUIStyle lb_current_puzzle;
	public GUIStyle lb_medalB;
	public GUIStyle lb_medalS;
	public GUIStyle lb_medalG;
	public GUIStyle bt_next;
	public GUIStyle lb_current_time;
	public GUIStyle lb_menu_diff;
	public GUIStyle bt_back_game;
	public GUIStyle bt_help_game;
	public GUIStyle bt_menu1, bt_menu2, bt_menu3, bt_menu4, bt_menu5;
	public GUIStyle bt_menu6, bt_menu7, bt_menu8, bt_menu9;

	/// <summary>
	/// Font sizes before scaling; menu_select_size and medal_time_size are multiplied by DPIRATIO,
	/// while congrats_size and clock_size are used as they are. Example: 40 with a DPIRATIO of 1.5
	/// gives a 60 point difficulty label.
	/// </summary>
	public int menu_select_size = 40;
	public int congrats_size = 30;
	public int clock_size = 40;
	public int points_size = 20;
	public int medal_time_size = 30;
	public int current_level_size = 30;

	/// <summary>
	/// Elapsed seconds shown by the clock labels on the playing, pause and final screens, formatted
	/// by Parse_Time; this class only reads it.
	/// </summary>
	public float counter_clock = 0f;

	/// <summary>
	/// Every drawn screen is chosen from manager.game_state and every transition goes through
	/// manager.SwitchState, so this must be assigned before the first frame.
	/// </summary>
	public s_controlador_sliding_puzzle manager;

	/// <summary>
	/// Shared by the back buttons of the menu, game, final and pause screens; Reset_Menu_Buttons
	/// recreates it, which undoes any press tween.
	/// </summary>
	private LTRect backRect;

	/// <summary>
	/// LTRects are tweened in place by LeanTween and drawn through their rect property, so
	/// replacing one of these fields leaves any tween still running on the old instance with no
	/// effect on what is drawn.
	/// </summary>
	private LTRect splash_back_Rect = null;
	private LTRect splash_icon_Rect = null;
	private LTRect splash_logo_Rect=null;

	private LTRect menu_logo_Rect = null;
	private LTRect menu_logo_valtabex_Rect = null;
	private LTRect menu_easy_lb_Rect = null;
	private LTRect menu_normal_lb_Rect = null;
	private LTRect menu_hard_lb_Rect = null;
	private LTRect menu_easy_bt1_Rect= null;
	private LTRect menu_easy_bt2_Rect= null;
	private LTRect menu_easy_bt3_Rect= null;
	private LTRect menu_normal_bt1_Rect= null;
	private LTRect menu_normal_bt2_Rect= null;
	private LTRect menu_normal_bt3_Rect= null;
	private LTRect menu_hard_bt1_Rect = null;
	private LTRect menu_hard_bt2_Rect = null;
	private LTRect menu_hard_bt3_Rect = null;

	private LTRect loading_game_icon_Rect = null;
	private LTRect loading_back_Rect = null;
	private LTRect loading_game_back_Rect = null;
	private LTRect loading_label_Rect = null;
	private LTRect loading_game_label_Rect = null;
	private LTRect loading_button_Rect = null;

	/// <summary>
	/// Next button of the victory screen; Reset_Menu_Buttons does not recreate it, so it keeps the
	/// size and position its last press tween left it at.
	/// </summary>
	private LTRect game_bt_next;
	private LTRect end_background_Rect;

	private GameObject background_Parent;
	public GameObject back_tile_prefab;
	/// <summary>
	/// Handle of the looping bob tween on loading_button_Rect; Start pauses it right after creating
	/// it and Animate_Loading resumes it.
	/// </summary>
	private LTDescr button_move_anim;
	private Material back_material;

	/// <summary>
	/// Set by the first press of a menu or next button so that clicks during the 0.25 second press
	/// tween start no second transition; only Reset_Menu_Buttons clears it.
	/// </summary>
	private bool buttonFlag = false;

	public Color color_back;

	/// <summary>
	/// Rotation in degrees of the victory shadow, advanced by Animate_Victory and kept below 360.
	/// </summary>
	private float animRot = 0f;

	/// <summary>
	/// Tint applied to GUI.color while the rotating victory shadow is drawn.
	/// </summary>
	public Color colortest;

	private Color start_img_color = Color.white;
	private Color start_lb_color = Color.white;

	private LTRect end_shadow_Rect;

	public string loading_text = string.Empty;

	/// <summary>
	/// Unused assets are unloaded and a garbage collection is forced before this scene's GUI builds
	/// its rects and background tile.
	/// </summary>
	private void Awake()
	{
		Debug.Log("Unloading...");
		Resources.UnloadUnusedAssets();
		Debug.Log("Collecting...");
		System.GC.Collect();

		// A stored value of 1 or 2 points the splash icon, logo and pop-up icon all at one
		// replacement texture; any other value, including the 0 returned when the key is missing,
		// keeps the inspector textures.
		if (PlayerPrefs.GetInt ("languageChanged") == 1) {
			this.splash_icon = this.img_logo = this.pop_up_icon = this.splash_back_PT;
		}else if (PlayerPrefs.GetInt ("languageChanged") == 2) {
			this.splash_icon = this.img_logo = this.pop_up_icon = this.splash_back_ES;
		}

	}
	
	private void Start()
	{
		// Initialize GUI Elements
		this.backRect = new LTRect(18f,652f,128f,128f);
		
		// Final screen backdrop, starting left of and above the design origin; Animate_End2 tweens
		// its alpha.
		this.end_background_Rect = new LTRect(-160f,-50f,1600f,900f);
		// The center of this rect, computed in OnGUI, is the pivot the victory shadow rotates
		// around.
		this.end_shadow_Rect = new LTRect(-286f,-526f,this.pop_up_background_shadow2.width,this.pop_up_background_shadow2.height);
		
		this.splash_back_Rect=new LTRect(139f,296f,this.splash_back.width,this.splash_back.height);
		this.splash_icon_Rect = new LTRect(118f,59f,this.splash_icon.width,this.splash_icon.height);
		this.splash_logo_Rect=new LTRect(1000f,7f,282f,140f);
		
		// The splash rects start at alpha 0 and the back and icon rects are tweened in below;
		// splash_logo_Rect gets no tween in this class and stays at 0.
		this.splash_back_Rect.alpha=0f;
		this.splash_icon_Rect.alpha=0f;
		this.splash_logo_Rect.alpha=0f;
		
		this.menu_logo_Rect=new LTRect(265f,-57f,724f,361f);
		this.menu_logo_valtabex_Rect=new LTRect(1000f,7f,282f,140f);
		
		this.menu_easy_lb_Rect=new LTRect(266f,297f,500f,100f);
		this.menu_normal_lb_Rect=new LTRect(567f,297f,500f,100f);
		this.menu_hard_lb_Rect=new LTRect(915f,297f,500f,100f);
		
		// These positions last only until the first Reset_Menu_Buttons call, which Animate_Menu
		// and every state change callback make, and which places the buttons differently.
		this.menu_easy_bt1_Rect = new LTRect(183f,312f,this.bt_menu1.normal.background.width,this.bt_menu1.normal.background.height);
		this.menu_easy_bt2_Rect = new LTRect(183f,456f,this.bt_menu4.normal.background.width,this.bt_menu4.normal.background.height);
		this.menu_easy_bt3_Rect = new LTRect(183f,600f,this.bt_menu7.normal.background.width,this.bt_menu7.normal.background.height);
		
		this.menu_normal_bt1_Rect = new LTRect(534f,312f,this.bt_menu2.normal.background.width,this.bt_menu2.normal.background.height);
		this.menu_normal_bt2_Rect = new LTRect(534f,456f,this.bt_menu5.normal.background.width,this.bt_menu5.normal.background.height);
		this.menu_normal_bt3_Rect = new LTRect(534f,600f,this.bt_menu8.normal.background.width,this.bt_menu8.normal.background.height);
		
		this.menu_hard_bt1_Rect = new LTRect(883f,312f,this.bt_menu3.normal.background.width,this.bt_menu3.normal.background.height);
		this.menu_hard_bt2_Rect = new LTRect(883f,456f,this.bt_menu6.normal.background.width,this.bt_menu6.normal.background.height);
		this.menu_hard_bt3_Rect = new LTRect(883f,600f,this.bt_menu9.normal.background.width,this.bt_menu9.normal.background.height);
		
		// Centers the texture on the design point (640,400): a 600 wide texture gets x = 640 - 300
		// = 340.
		this.loading_back_Rect=new LTRect(640f-this.splash_back.width*0.5f,400f-this.splash_back.height*0.5f, this.splash_back.width, this.splash_back.height);
		this.loading_label_Rect=new LTRect(640f-this.splash_icon.width*0.5f,400f-this.splash_icon.height*0.5f, this.splash_icon.width, this.splash_icon.height);
		this.loading_button_Rect = new LTRect(738f,673f,512f,128f);
		
		this.game_bt_next = new LTRect(895f,480f,256f,256f);
		
		this.loading_game_icon_Rect = new LTRect(1000f,7f,282f,140f);
		this.loading_game_back_Rect= new LTRect(139f,296f,this.splash_back_game.width,this.splash_back_game.height);
		this.loading_game_label_Rect= new LTRect(382f,270f,this.splash_back_icon1.width,this.splash_back_icon1.height);
		
		// Initialize Animator
		
		LeanTween.alpha(this.splash_back_Rect,  1f, 0.5f).setEase(LeanTweenType.easeOutQuad).setDelay(0.01f);
		// Both splash rects fade in over 0.5 s after 0.01 s; only the icon's tween calls
		// OnComplete_Fade, which fades both back out after a further 1 s, so the whole splash
		// cycle spans about 2 s.
		LeanTween.alpha(this.splash_icon_Rect,  1f, 0.5f).setEase(LeanTweenType.easeOutQuad).setDelay(0.01f).setOnComplete(OnComplete_Fade);
		// The button is lifted 5 units and then ping-ponged to 5 units below its start, so with y
		// = 673 it bobs between 668 and 678 every 0.7 s; the tween stays paused until
		// Animate_Loading resumes it.
		float yy = this.loading_button_Rect.y;
		loading_button_Rect.y -= 5;
		this.button_move_anim = LeanTween.move(this.loading_button_Rect, new Vector2(this.loading_button_Rect.x,yy+5), 0.7f).setDelay(0.5f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong();
		this.button_move_anim.pause();
		
		// Runs after all rects exist and starts the endless scroll coroutine on the new tile's
		// material.
		this.Build_Background();
	}

	/// <summary>
	/// Meant to run as a coroutine: adds 3 degrees per second to animRot each frame while the
	/// manager stays in End, wrapping 361 back to 1, then zeroes the angle once the state changes
	/// so the next victory starts at no rotation.
	/// </summary>
	public System.Collections.IEnumerator Animate_Victory()
	{
		while(this.manager.game_state == Estado_De_Jogo.End){
			this.animRot+=Time.deltaTime*3f;
			if(this.animRot > 360){
				this.animRot-=360;
			}
			yield return 0;
		}
		this.animRot = 0f;
	}

	/// <summary>
	/// Starts the final backdrop from alpha 0 and tweens it to 1 over one second.
	/// </summary>
	public void Animate_End2(){
		this.end_background_Rect.alpha=0f;
		LeanTween.alpha(this.end_background_Rect,  1f, 1f);
	}
	
	/// <summary>
	/// Rebuilds the button rects first, so the alpha resets below apply to the fresh instances
	/// OnGUI draws. The logo fades over 1 s; each button and label gets its own random delay of 0
	/// to 1 s, so they finish in random order between 1 and 2 s after the call.
	/// </summary>
	public void Animate_Menu(){
		
		this.Reset_Menu_Buttons();
		
		
		this.menu_logo_Rect.alpha=0f;
		this.menu_easy_lb_Rect.alpha=0f;
		this.menu_normal_lb_Rect.alpha=0f;
		this.menu_hard_lb_Rect.alpha=0f;
		LeanTween.alpha( this.menu_logo_Rect, 1f, 1f).setDelay(0.01f).setEase(LeanTweenType.easeInOutQuad);
		
		this.menu_easy_bt1_Rect.alpha=0f;
		this.menu_easy_bt2_Rect.alpha=0f;
		this.menu_easy_bt3_Rect.alpha=0f;
		this.menu_normal_bt1_Rect.alpha=0f;
		this.menu_normal_bt2_Rect.alpha=0f;
		this.menu_normal_bt3_Rect.alpha=0f;
		this.menu_hard_bt1_Rect.alpha=0f;
		this.menu_hard_bt2_Rect.alpha=0f;
		this.menu_hard_bt3_Rect.alpha=0f;
		
		LeanTween.alpha( this.menu_easy_bt1_Rect, 1f, 1f).setDelay(UnityEngine.Random.Range(0f,1f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha( this.menu_easy_bt2_Rect, 1f, 1f).setDelay(UnityEngine.Random.Range(0f,1f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha( this.menu_easy_bt3_Rect, 1f, 1f).setDelay(UnityEngine.Random.Range(0f,1f)).setEase(LeanTweenType.easeInOutQuad);
		
		LeanTween.alpha( this.menu_normal_bt1_Rect, 1f, 1f).setDelay(UnityEngine.Random.Range(0f,1f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha( this.menu_normal_bt2_Rect, 1f, 1f).setDelay(UnityEngine.Random.Range(0f,1f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha( this.menu_normal_bt3_Rect, 1f, 1f).setDelay(UnityEngine.Random.Range(0f,1f)).setEase(LeanTweenType.easeInOutQuad);
		
		LeanTween.alpha( this.menu_hard_bt1_Rect, 1f, 1f).setDelay(UnityEngine.Random.Range(0f,1f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha( this.menu_hard_bt2_Rect, 1f, 1f).setDelay(UnityEngine.Random.Range(0f,1f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha( this.menu_hard_bt3_Rect, 1f, 1f).setDelay(UnityEngine.Random.Range(0f,1f)).setEase(LeanTweenType.easeInOutQuad);
		
		LeanTween.alpha( this.menu_easy_lb_Rect, 1f, 1f).setDelay(UnityEngine.Random.Range(0f,1f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha( this.menu_normal_lb_Rect, 1f, 1f).setDelay(UnityEngine.Random.Range(0f,1f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha( this.menu_hard_lb_Rect, 1f, 1f).setDelay(UnityEngine.Random.Range(0f,1f)).setEase(LeanTweenType.easeInOutQuad);
		
	}
	
	/// <summary>
	/// Scrolls the tile texture diagonally by 1/35 of a texture per second on each axis; x reaches
	/// 1 after about 35 s and both axes snap back to zero together. The loop never ends, so it runs
	/// until the coroutine's object is deactivated or destroyed.
	/// </summary>
	private System.Collections.IEnumerator Animate_Background(Material material)
	{
		while(true){
			material.mainTextureOffset+=new Vector2(Time.deltaTime/35f,Time.deltaTime/35f);
			if(material.mainTextureOffset.x>=1f){
				material.mainTextureOffset=Vector2.zero;
			}
			yield return 0;
		}
	}
	
	/// <summary>
	/// Creates one background tile under a new parent object; OnGUI later moves that parent in
	/// depth when the game state changes.
	/// </summary>
	private void Build_Background(){
		
		this.background_Parent=new GameObject("Back_Parent");
		
		GameObject go = Instantiate(this.back_tile_prefab) as GameObject;
		// Scales the prefab's own x and y by ratioScale and a further 1.15 and sets z to 1: a
		// prefab x scale of 10 with ratioScale 0.5 becomes 5.75.
		go.transform.localScale = new Vector3(s_controlador_sliding_puzzle.ratioScale*go.transform.localScale.x*1.15f,s_controlador_sliding_puzzle.ratioScale*go.transform.localScale.y*1.15f,1f);
		go.transform.position = Vector3.zero;
		go.transform.position = new Vector3(go.transform.position.x,go.transform.position.y,0f);
		go.transform.parent = this.background_Parent.transform;
		// renderer.material gives this renderer its own material instance; the color and the
		// scroll coroutine both act on that instance.
		go.renderer.material.color = this.color_back;
		StartCoroutine(this.Animate_Background(go.renderer.material));
	}
	
	/// <summary>
	/// Tweens the three loading rects' alpha to the given value over 1 s and resumes the paused bob
	/// tween; each rect is first lowered by that value before its tween starts.
	/// </summary>
	public void Animate_Loading(float alpha)
	{
		//Initialize
		this.loading_back_Rect.alpha-=alpha;
		this.loading_button_Rect.alpha-=alpha;
		this.loading_label_Rect.alpha-=alpha;
		
		LeanTween.alpha(this.loading_back_Rect, ( alpha ), 1f).setEase(LeanTweenType.easeOutQuad);
		LeanTween.alpha(this.loading_button_Rect, ( alpha ), 1f).setEase(LeanTweenType.easeOutQuad);
		LeanTween.alpha(this.loading_label_Rect, ( alpha ), 1f).setEase(LeanTweenType.easeOutQuad);
		this.button_move_anim.resume();
	}
	
	/// <summary>
	/// Completion callback of the splash icon fade-in; holds the splash for 1 s and then fades both
	/// rects to 0 over 0.5 s.
	/// </summary>
	private void OnComplete_Fade()
	{
		LeanTween.alpha(this.splash_back_Rect,  0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setDelay(1f);
		LeanTween.alpha(this.splash_icon_Rect,  0f, 0.5f).setEase(LeanTweenType.easeOutQuad).setDelay(1f);
	}
	
	/// <summary>
	/// Completion callback of press tweens, also called directly; resetting the buttons first
	/// clears buttonFlag and restores the rects, so the next screen starts with unpressed buttons.
	/// </summary>
	private void OnComplete_SwitchState(object param)
	{
		this.Reset_Menu_Buttons();
		// param must be an object[] of {state, argument}.
		object[] args = (object[]) param;
		// SwitchState runs as a coroutine on this component, so deactivating or destroying this
		// object stops a transition in progress.
		StartCoroutine(manager.SwitchState((Estado_De_Jogo) args[0],args[1]));
	}
	
	/// <summary>
	/// Completion callback of the menu back button; param must be the scene name string.
	/// </summary>
	private void OnComplete_LoadLevel(object param){
		this.Reset_Menu_Buttons();
		Application.LoadLevel((string)param);
	}
	
	/// <summary>
	/// Handles input that does not belong to a drawn button.
	/// </summary>
	private void Update(){

		// On Android, holding the Home or Menu key resets the ad counter to 0, the same reset
		// OnApplicationQuit performs.
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKey(KeyCode.Home))
				PlayerPrefs.SetInt("ad", 0);
			if (Input.GetKey(KeyCode.Menu))
				PlayerPrefs.SetInt("ad", 0);
		}

		// On the loading screen any left click or touch starts play; GetMouseButtonDown is true
		// only on the frame the press begins.
		if (this.manager.game_state == Estado_De_Jogo.Loading_Game) {
			if(Input.GetMouseButtonDown(0)){
				StartCoroutine(manager.SwitchState(Estado_De_Jogo.Playing,null));
			}
		}
	}
	
	/// <summary>
	/// Completion callback of the nine difficulty buttons; param is the int[] pair the button
	/// passed, handed unchanged to the manager with the Loading_Game state.
	/// </summary>
	private void Load_Game_Level(object param){
		StartCoroutine(manager.SwitchState(Estado_De_Jogo.Loading_Game, param));
	}

	/// <summary>
	/// Unity may call this several times per frame, once per GUI event, so button checks only
	/// succeed on the event where the click registers.
	/// </summary>
	private void OnGUI()
	{
		// All rects below are in a fixed design space: the matrix scales both axes by ratioScale
		// and then translates by aspectCorrect, so a rect at x = 640 lands at 640 * ratioScale +
		// aspectCorrect.x on screen.
		GUI.matrix = Matrix4x4.TRS(s_controlador_sliding_puzzle.aspectCorrect,Quaternion.identity,new Vector3(s_controlador_sliding_puzzle.ratioScale,s_controlador_sliding_puzzle.ratioScale,1f));
		
		
		//Desenha splash screens
		if(this.manager.game_state == Estado_De_Jogo.Loading_Start){
			GUI.DrawTexture(this.splash_back_Rect.rect,this.splash_back);
			GUI.DrawTexture(this.splash_icon_Rect.rect,this.splash_icon);
			GUI.DrawTexture(this.splash_logo_Rect.rect,this.img_valtabex_logo);
		}
		
		//Desenha loading screen
		if(this.manager.game_state == Estado_De_Jogo.Loading_Game){
			// Moves the background parent to z -1 while loading; the playing block sets it to 5,
			// so the tile's depth differs between the two screens.
			this.background_Parent.transform.position = new Vector3(this.background_Parent.transform.position.x, this.background_Parent.transform.position.y, -1f);
			GUI.DrawTexture(this.loading_game_back_Rect.rect,this.splash_back_game);
			GUI.DrawTexture(this.splash_icon_Rect.rect,this.splash_icon);
			GUI.DrawTexture(this.loading_game_icon_Rect.rect,this.splash_icon);
			
			// Levels 1 to 3 each pick a loading picture; any other value draws none.
			switch(this.manager.level){
			case 1:
				GUI.DrawTexture(this.loading_game_label_Rect.rect, this.splash_back_icon1);
				break;
			case 2:
				GUI.DrawTexture(this.loading_game_label_Rect.rect, this.splash_back_icon2);
				break;
			case 3:
				GUI.DrawTexture(this.loading_game_label_Rect.rect, this.splash_back_icon3);
				break;
			}
		}
		
		//Desenha selecao de dificuldade
		if(this.manager.game_state == Estado_De_Jogo.Difficulty){
			GUI.DrawTexture(this.menu_logo_Rect.rect,this.img_logo);
			GUI.DrawTexture(this.menu_logo_valtabex_Rect.rect,this.img_valtabex_logo);
			
			//Label - Multiplicador de fonte
			this.lb_menu_diff.fontSize = (int)(this.menu_select_size*s_controlador_sliding_puzzle.DPIRATIO);
			// languageChanged 1 and 2 use the same label texts here; any other value uses the
			// English labels.
			if (PlayerPrefs.GetInt ("languageChanged") == 1) {
				GUI.Label(this.menu_easy_lb_Rect.rect,"Fácil",this.lb_menu_diff);
				GUI.Label(this.menu_normal_lb_Rect.rect,"Normal",this.lb_menu_diff);
				GUI.Label(this.menu_hard_lb_Rect.rect,"Difícil",this.lb_menu_diff);
			} else if (PlayerPrefs.GetInt ("languageChanged") == 2) {
				GUI.Label(this.menu_easy_lb_Rect.rect,"Fácil",this.lb_menu_diff);
				GUI.Label(this.menu_normal_lb_Rect.rect,"Normal",this.lb_menu_diff);
				GUI.Label(this.menu_hard_lb_Rect.rect,"Difícil",this.lb_menu_diff);
			} else {
				
				GUI.Label(this.menu_easy_lb_Rect.rect,"Easy",this.lb_menu_diff);
				GUI.Label(this.menu_normal_lb_Rect.rect,"Normal",this.lb_menu_diff);
				GUI.Label(this.menu_hard_lb_Rect.rect,"Hard",this.lb_menu_diff);
			}
			
			// Each of the nine buttons passes {column, row} to Load_Game_Level: column 0, 1 or 2
			// for the easy, normal or hard rect, row 0, 1 or 2 for bt1, bt2 or bt3. A press scales
			// the rect to 75% and shifts it by 12.5% of its size, so the center stays put: x = 180
			// with width 200 becomes x = 205 with width 150, both centered on 280.
			if(GUI.Button(this.menu_easy_bt1_Rect.rect,string.Empty, this.bt_menu1))
			{
				if(!buttonFlag)
				{
					this.manager.Play_Bt_Menu();
					buttonFlag = true;
					LeanTween.scale(menu_easy_bt1_Rect, new Vector2(menu_easy_bt1_Rect.width, menu_easy_bt1_Rect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
					LeanTween.move(menu_easy_bt1_Rect, new Vector2(menu_easy_bt1_Rect.rect.x + menu_easy_bt1_Rect.rect.width * 0.125f, menu_easy_bt1_Rect.rect.y + menu_easy_bt1_Rect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(Load_Game_Level, new int[]{0,0});
				}
			}
			
			if(GUI.Button(this.menu_normal_bt1_Rect.rect,string.Empty, this.bt_menu2))
			{
				if(!buttonFlag)
				{
					this.manager.Play_Bt_Menu();
					buttonFlag = true;
					LeanTween.scale(menu_normal_bt1_Rect, new Vector2(menu_normal_bt1_Rect.width, menu_normal_bt1_Rect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
					LeanTween.move(menu_normal_bt1_Rect, new Vector2(menu_normal_bt1_Rect.rect.x + menu_normal_bt1_Rect.rect.width * 0.125f, menu_normal_bt1_Rect.rect.y + menu_normal_bt1_Rect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(Load_Game_Level, new int[]{1,0});
				}
			}
			
			if(GUI.Button(this.menu_hard_bt1_Rect.rect,string.Empty, this.bt_menu3))
			{
				if(!buttonFlag)
				{
					this.manager.Play_Bt_Menu();
					buttonFlag = true;
					LeanTween.scale(menu_hard_bt1_Rect, new Vector2(menu_hard_bt1_Rect.width, menu_hard_bt1_Rect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
					LeanTween.move(menu_hard_bt1_Rect, new Vector2(menu_hard_bt1_Rect.rect.x + menu_hard_bt1_Rect.rect.width * 0.125f, menu_hard_bt1_Rect.rect.y + menu_hard_bt1_Rect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(Load_Game_Level, new int[]{2,0});
				}
			}
			
			if(GUI.Button(this.menu_easy_bt2_Rect.rect,string.Empty, this.bt_menu4))
			{
				if(!buttonFlag)
				{
					this.manager.Play_Bt_Menu();
					buttonFlag = true;
					LeanTween.scale(menu_easy_bt2_Rect, new Vector2(menu_easy_bt2_Rect.width, menu_easy_bt2_Rect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
					LeanTween.move(menu_easy_bt2_Rect, new Vector2(menu_easy_bt2_Rect.rect.x + menu_easy_bt2_Rect.rect.width * 0.125f, menu_easy_bt2_Rect.rect.y + menu_easy_bt2_Rect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(Load_Game_Level, new int[]{0,1});
				}
			}
			
			if(GUI.Button(this.menu_normal_bt2_Rect.rect,string.Empty, this.bt_menu5))
			{
				if(!buttonFlag)
				{
					this.manager.Play_Bt_Menu();
					buttonFlag = true;
					LeanTween.scale(menu_normal_bt2_Rect, new Vector2(menu_normal_bt2_Rect.width, menu_normal_bt2_Rect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
					LeanTween.move(menu_normal_bt2_Rect, new Vector2(menu_normal_bt2_Rect.rect.x + menu_normal_bt2_Rect.rect.width * 0.125f, menu_normal_bt2_Rect.rect.y + menu_normal_bt2_Rect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(Load_Game_Level, new int[]{1,1});
				}
			}
			
			if(GUI.Button(this.menu_hard_bt2_Rect.rect,string.Empty, this.bt_menu6))
			{
				if(!buttonFlag)
				{
					this.manager.Play_Bt_Menu();
					buttonFlag = true;
					LeanTween.scale(menu_hard_bt2_Rect, new Vector2(menu_hard_bt2_Rect.width, menu_hard_bt2_Rect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
					LeanTween.move(menu_hard_bt2_Rect, new Vector2(menu_hard_bt2_Rect.rect.x + menu_hard_bt2_Rect.rect.width * 0.125f, menu_hard_bt2_Rect.rect.y + menu_hard_bt2_Rect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(Load_Game_Level, new int[]{2,1});
				}
			}
			
			if(GUI.Button(this.menu_easy_bt3_Rect.rect,string.Empty, this.bt_menu7))
			{
				if(!buttonFlag)
				{
					this.manager.Play_Bt_Menu();
					buttonFlag = true;
					LeanTween.scale(menu_easy_bt3_Rect, new Vector2(menu_easy_bt3_Rect.width, menu_easy_bt3_Rect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
					LeanTween.move(menu_easy_bt3_Rect, new Vector2(menu_easy_bt3_Rect.rect.x + menu_easy_bt3_Rect.rect.width * 0.125f, menu_easy_bt3_Rect.rect.y + menu_easy_bt3_Rect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(Load_Game_Level, new int[]{0,2});
				}
			}
			
			if(GUI.Button(this.menu_normal_bt3_Rect.rect,string.Empty, this.bt_menu8))
			{
				if(!buttonFlag)
				{
					this.manager.Play_Bt_Menu();
					buttonFlag = true;
					LeanTween.scale(menu_normal_bt3_Rect, new Vector2(menu_normal_bt3_Rect.width, menu_normal_bt3_Rect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
					LeanTween.move(menu_normal_bt3_Rect, new Vector2(menu_normal_bt3_Rect.rect.x + menu_normal_bt3_Rect.rect.width * 0.125f, menu_normal_bt3_Rect.rect.y + menu_normal_bt3_Rect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(Load_Game_Level, new int[]{1,2});
				}
			}
			
			if(GUI.Button(this.menu_hard_bt3_Rect.rect,string.Empty, this.bt_menu9))
			{
				if(!buttonFlag)
				{
					this.manager.Play_Bt_Menu();
					buttonFlag = true;
					LeanTween.scale(menu_hard_bt3_Rect, new Vector2(menu_hard_bt3_Rect.width, menu_hard_bt3_Rect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
					LeanTween.move(menu_hard_bt3_Rect, new Vector2(menu_hard_bt3_Rect.rect.x + menu_hard_bt3_Rect.rect.width * 0.125f, menu_hard_bt3_Rect.rect.y + menu_hard_bt3_Rect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(Load_Game_Level, new int[]{2,2});
				}
			}
			
			// The menu back button does not check buttonFlag; it stores InGame = 1 and, once the
			// shrink tween ends, OnComplete_LoadLevel loads the named scene. With backRect at x =
			// 18 and width 128, the tween ends at x = 34 and width 96, center still 82.
			if(GUI.Button(this.backRect.rect,string.Empty,this.bt_back_game)){
				this.manager.Play_Bt_Back();
				LeanTween.scale(backRect, new Vector2(this.backRect.width, this.backRect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				
				PlayerPrefs.SetInt("InGame",1);
				LeanTween.move(backRect, new Vector2(this.backRect.rect.x + this.backRect.rect.width * 0.125f, this.backRect.rect.y + this.backRect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(OnComplete_LoadLevel,"cena_menu_minijogos");
			}
		}
		
		//Desenha o jogo
		if(this.manager.game_state == Estado_De_Jogo.Playing){
			// Moves the background parent back to z 5 while playing.
			this.background_Parent.transform.position = new Vector3(this.background_Parent.transform.position.x, this.background_Parent.transform.position.y, 5f);
			
			//Draw Game
			this.Draw_Game();
		}
		
		//Desenha tela de vitoria
		if(this.manager.game_state == Estado_De_Jogo.End){
			// The game screen is drawn again underneath with GUI.enabled off, so its pause and
			// back buttons show but cannot be clicked; a half-transparent black rect is then laid
			// over it.
			GUI.enabled = false;
			GUI.color = new Color(1f,1f,1f,2f);
			this.Draw_Game();
			GUI.enabled = true;
			GUI.color = new Color(1f,1f,1f,0.5f);
			GUI.DrawTexture(new Rect(-160f,-100f,1600,1035f), this.black);
			GUI.color = Color.white;
			GUI.color = colortest;
			// RotateAroundPivot takes its pivot in screen space, so the shadow rect's center is
			// mapped through the current matrix: design x times the scale in matrix[0,0] plus the
			// offset in matrix[0,3]. With scale 0.5 and offset 0, a center at 640 becomes 320.
			GUIUtility.RotateAroundPivot(this.animRot, new Vector2((this.end_shadow_Rect.x+ this.end_shadow_Rect.width*0.5f)*GUI.matrix[0,0]+GUI.matrix[0,3],(this.end_shadow_Rect.y+ this.end_shadow_Rect.height*0.5f)*GUI.matrix[1,1]+GUI.matrix[1,3]));
			GUI.DrawTexture(this.end_shadow_Rect.rect, this.pop_up_background_shadow2);
			// Restoring the plain scaled matrix ends the rotation, so only the shadow turns and
			// the pop-up, label, medal and button are drawn upright.
			GUI.matrix = Matrix4x4.TRS(s_controlador_sliding_puzzle.aspectCorrect,Quaternion.identity,new Vector3(s_controlador_sliding_puzzle.ratioScale,s_controlador_sliding_puzzle.ratioScale,1f));
			GUI.color = Color.white;
			GUI.DrawTexture(new Rect(129,144f,this.pop_up_background.width,this.pop_up_background.height), this.pop_up_background);
			GUI.color = Color.white;
			GUI.DrawTexture(new Rect(317f,52f,637f,318f), this.pop_up_icon);
			this.lb_pop_up_congrats.fontSize = this.congrats_size;
			if (PlayerPrefs.GetInt ("languageChanged") == 1) {
				GUI.Label(new Rect(148f,380f,1000,100f),"Parabéns!",this.lb_pop_up_congrats);
			} else if (PlayerPrefs.GetInt ("languageChanged") == 2) {
				GUI.Label(new Rect(148f,380f,1000,100f),"¡Felicitaciones!",this.lb_pop_up_congrats);
			} else {
				GUI.Label(new Rect(148f,380f,1000,100f),"Congratulations!",this.lb_pop_up_congrats);
			}			
			
			// my_medal 0, 1 and 2 show the B, S and G medal; any other value shows no medal.
			switch (this.manager.my_medal) {
			case 0:
				GUI.DrawTexture(new Rect(590f,456f,this.img_medal_B.width,this.img_medal_B.height), this.img_medal_B);
				break;
			case 1:
				GUI.DrawTexture(new Rect(590f,456f,this.img_medal_S.width,this.img_medal_S.height), this.img_medal_S);
				break;
			
			case 2:
				GUI.DrawTexture(new Rect(590f,456f,this.img_medal_G.width,this.img_medal_G.height), this.img_medal_G);
				break;
			}
			// Next is guarded by buttonFlag; when its shrink tween ends, the state moves to End2
			// with no argument.
			if(GUI.Button(this.game_bt_next.rect,string.Empty,this.bt_next)){
				if(!this.buttonFlag)
				{
					this.manager.Play_Bt_Next();
					this.buttonFlag = true;
					LeanTween.scale(this.game_bt_next, new Vector2(this.game_bt_next.width, this.game_bt_next.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
					LeanTween.move(this.game_bt_next, new Vector2(this.game_bt_next.rect.x + this.game_bt_next.rect.width * 0.125f, this.game_bt_next.rect.y + this.game_bt_next.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(OnComplete_SwitchState,new object[]{Estado_De_Jogo.End2, null});
				}
			}
		}
		
		//Desenha tela final
		if(this.manager.game_state == Estado_De_Jogo.End2){
			// The manager's win picture is drawn in end_background_Rect, the rect Animate_End2
			// tweens.
			GUI.DrawTexture(this.end_background_Rect.rect,this.manager.imagem_win_puzzle);
			this.lb_current_time.fontSize = this.clock_size;
			
			GUI.Label(new Rect(817f,14f,this.lb_current_time.normal.background.width+60,this.lb_current_time.normal.background.height),string.Empty+this.Parse_Time(this.counter_clock),this.lb_current_time);
			if(GUI.Button(this.backRect.rect,string.Empty,this.bt_back_game)){
				// Outside Android and iPhone players the back button goes straight to the menu
				// with no tween, sound or ad; return ends this OnGUI pass, so nothing after it is
				// drawn in that pass.
				if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) {
					this.OnComplete_SwitchState(new object[]{Estado_De_Jogo.Difficulty, null});
					return;
				}
				LeanTween.scale(backRect, new Vector2(this.backRect.width, this.backRect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(backRect, new Vector2(this.backRect.rect.x + this.backRect.rect.width * 0.125f, this.backRect.rect.y + this.backRect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic);

				// The "ad" key counts back presses: a missing key starts at 0 and each press adds
				// one before the check. From a fresh start presses store 1, 2 and 3, which allow
				// an ad, then 4, which does not. A stored 4 or more is redrawn as 1 to 8 before
				// the increment, giving 2 to 9, so an ad is allowed again only when 1 or 2 is
				// drawn.
				int countAds;
				if (PlayerPrefs.HasKey ("ad")) {
					countAds = PlayerPrefs.GetInt ("ad");
					if (countAds >= 4)
						countAds = UnityEngine.Random.Range (1, 9);
				} else {
					countAds = 0;
				}
				
				countAds = countAds + 1;
				PlayerPrefs.SetInt ("ad", countAds); 

				// An ad is shown only on a local area network connection; otherwise, or when the
				// counter reached 4 or more, the menu is entered at once with the back sound.
				if(Application.internetReachability.Equals(NetworkReachability.ReachableViaLocalAreaNetwork) && countAds<4){
					this.adShowing = true;
					AdBuddizBinding.ShowAd();
					// Whichever comes first, the app resuming in OnApplicationPause or this 3 s
					// timer, clears adShowing and returns to the menu; the other then finds the
					// flag cleared and does nothing.
					StartCoroutine(this.waitForAd(3f));
				}
				else{
					this.adShowing = false;
					this.manager.Play_Bt_Back();
					this.OnComplete_SwitchState(new object[]{Estado_De_Jogo.Difficulty, null});
				}
			}
		}
		
		//Desenha tela de pause
		if(this.manager.game_state == Estado_De_Jogo.Paused){
			// The pause screen shows the clock and the full puzzle picture at 800 by 800; both its
			// help button and its back button return to Playing, the back button only after its
			// shrink tween.
			this.lb_current_time.fontSize = this.clock_size;
			GUI.Label(new Rect(887f,14f,this.lb_current_time.normal.background.width, this.lb_current_time.normal.background.height),string.Empty+this.Parse_Time(this.counter_clock),this.lb_current_time);
			GUI.DrawTexture(new Rect(240f,0f, 800f,800f), this.manager.imagem_puzzle);
			if(GUI.Button(new Rect(1113f,652f,this.bt_help_game.normal.background.width, this.bt_help_game.normal.background.height),string.Empty, this.bt_help_game)){
				this.manager.Play_Bt_Help();
				StartCoroutine(this.manager.SwitchState(Estado_De_Jogo.Playing,null));
			}
			if(GUI.Button(this.backRect.rect,string.Empty,this.bt_back_game)){
				this.manager.Play_Bt_Back();
				LeanTween.scale(backRect, new Vector2(this.backRect.width, this.backRect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(backRect, new Vector2(this.backRect.rect.x + this.backRect.rect.width * 0.125f, this.backRect.rect.y + this.backRect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(OnComplete_SwitchState,new object[]{Estado_De_Jogo.Playing, null});
			}
		}
	}

	/// <summary>
	/// Resets the ad counter, so after a restart the next back press on the final screen stores 1.
	/// </summary>
	private void OnApplicationQuit()
	{
		PlayerPrefs.SetInt ("ad", 0); 
	}

	/// <summary>
	/// pauseStatus false means the app has been resumed; if an ad was still marked as showing,
	/// returning from it takes the player to the menu with the back sound.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus) {
			if (this.adShowing) {
				this.adShowing = false;
				this.manager.Play_Bt_Back ();
				this.OnComplete_SwitchState (new object[] {
					Estado_De_Jogo.Difficulty,
					null
				});
			}
		}
	}

	/// <summary>
	/// Fallback for an ad that does not pause the app: after the given seconds it makes the same
	/// menu return as OnApplicationPause, unless that already ran.
	/// </summary>
	private System.Collections.IEnumerator waitForAd(float time){
		yield return new WaitForSeconds(time);
		// A resume after the ad has already gone back to the menu.
		if (!this.adShowing) yield break;

		this.adShowing = false;
		this.manager.Play_Bt_Back();
		this.OnComplete_SwitchState (new object[] {
			Estado_De_Jogo.Difficulty,
			null
		});
	}
	
	/// <summary>
	/// Rebuilds the back button and all nine menu button rects at their menu positions and full
	/// sizes, undoing any press tween, and clears buttonFlag. New LTRect instances are created, so
	/// tweens still running on the old ones no longer change what OnGUI draws.
	/// </summary>
	public void Reset_Menu_Buttons()
	{
		this.buttonFlag = false;
		
		this.backRect = new LTRect(18f,652f,128f,128f);
		
		this.menu_easy_bt1_Rect = new LTRect(180f,354f,this.bt_menu1.normal.background.width,this.bt_menu1.normal.background.height);
		this.menu_easy_bt2_Rect = new LTRect(180f,484f,this.bt_menu4.normal.background.width,this.bt_menu4.normal.background.height);
		this.menu_easy_bt3_Rect = new LTRect(180f,616f,this.bt_menu7.normal.background.width,this.bt_menu7.normal.background.height);
		
		this.menu_normal_bt1_Rect = new LTRect(508f,354f,this.bt_menu2.normal.background.width,this.bt_menu2.normal.background.height);
		this.menu_normal_bt2_Rect = new LTRect(508f,484f,this.bt_menu5.normal.background.width,this.bt_menu5.normal.background.height);
		this.menu_normal_bt3_Rect = new LTRect(508f,616f,this.bt_menu8.normal.background.width,this.bt_menu8.normal.background.height);
		
		this.menu_hard_bt1_Rect = new LTRect(834f,354f,this.bt_menu3.normal.background.width,this.bt_menu3.normal.background.height);
		this.menu_hard_bt2_Rect = new LTRect(834f,484f,this.bt_menu6.normal.background.width,this.bt_menu6.normal.background.height);
		this.menu_hard_bt3_Rect = new LTRect(834f,616f,this.bt_menu9.normal.background.width,this.bt_menu9.normal.background.height);
	}
	
	/// <summary>
	/// Draws the playing screen: logo, the three medals with the stored times for the current
	/// level, the running clock, and the pause and back buttons. OnGUI calls it for both Playing
	/// and End; in End the buttons are disabled.
	/// </summary>
	private void Draw_Game()
	{
		//Logo e medalhas
		GUI.DrawTexture(new Rect(-15f,-72f,726f,363f),this.img_logo);
		GUI.DrawTexture(new Rect(1060f,470f,this.img_medal_B.width,this.img_medal_B.height),this.img_medal_B);
		GUI.DrawTexture(new Rect(952f,418f,this.img_medal_S.width,this.img_medal_S.height),this.img_medal_S);
		GUI.DrawTexture(new Rect(843f,352f,this.img_medal_G.width,this.img_medal_G.height),this.img_medal_G);
		
		//Tempos
		
		
		
		float medalB_Time=0f;
		float medalS_time=0f;
		float medalG_time=0f;
		
		// level is shifted down by one before the cast, so level 1 maps to enum value 0; a level
		// with no matching case leaves all three times at 0, shown as 00:00.
		switch ((Dificuldade)(this.manager.level - 1))
		{
		case Dificuldade.Easy:
			// Index 0, 1 and 2 of each highscore array feed the B, S and G labels in that order.
			medalB_Time=this.manager.highscore_easy[0];
			medalS_time=this.manager.highscore_easy[1];
			medalG_time=this.manager.highscore_easy[2];
			break;
			
		case Dificuldade.Medium:
			medalB_Time=this.manager.highscore_medium[0];
			medalS_time=this.manager.highscore_medium[1];
			medalG_time=this.manager.highscore_medium[2];
			break;
			
		case Dificuldade.Hard:
			medalB_Time=this.manager.highscore_hard[0];
			medalS_time=this.manager.highscore_hard[1];
			medalG_time=this.manager.highscore_hard[2];
			break;
			
		}
		
		
		
		// The three medal labels share one DPI-scaled font size.
		this.lb_medalB.fontSize = this.lb_medalG.fontSize = this.lb_medalS.fontSize = (int)(this.medal_time_size*s_controlador_sliding_puzzle.DPIRATIO);
		GUI.Label(new Rect(1060f,590f,this.lb_medalB.normal.background.width,this.lb_medalB.normal.background.height),string.Empty+this.Parse_Time(medalB_Time),this.lb_medalB);
		GUI.Label(new Rect(949f,536f,this.lb_medalS.normal.background.width,this.lb_medalS.normal.background.height),string.Empty+this.Parse_Time(medalS_time),this.lb_medalS);
		GUI.Label(new Rect(842f,440f,this.lb_medalG.normal.background.width,this.lb_medalG.normal.background.height),string.Empty+this.Parse_Time(medalG_time),this.lb_medalG);
		
		
		//Tempo atual
		this.lb_current_time.fontSize = this.clock_size;
		GUI.Label(new Rect(817f,14f,this.lb_current_time.normal.background.width+60,this.lb_current_time.normal.background.height),string.Empty+this.Parse_Time(this.counter_clock),this.lb_current_time);
		
		//Botao pause
		if(GUI.Button(new Rect(1113f,652f,this.bt_help_game.normal.background.width, this.bt_help_game.normal.background.height),string.Empty, this.bt_help_game)){
			// This help-styled button at the bottom right pauses the game; the pause screen draws
			// the same button at the same spot to resume.
			this.manager.Play_Bt_Help();
			StartCoroutine(this.manager.SwitchState(Estado_De_Jogo.Paused,null));
		}
		// Restates the scaled matrix OnGUI set at the start before the back button is drawn.
		GUI.matrix = Matrix4x4.TRS(s_controlador_sliding_puzzle.aspectCorrect,Quaternion.identity,new Vector3(s_controlador_sliding_puzzle.ratioScale,s_controlador_sliding_puzzle.ratioScale,1f));
		if(GUI.Button(this.backRect.rect,string.Empty,this.bt_back_game)){
			this.manager.Play_Bt_Back();
			// The reset runs before the tweens, so they act on the newly created backRect that
			// later frames draw, and the state returns to Difficulty when they finish.
			this.Reset_Menu_Buttons();
			LeanTween.scale(backRect, new Vector2(this.backRect.width, this.backRect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
			LeanTween.move(backRect, new Vector2(this.backRect.rect.x + this.backRect.rect.width * 0.125f, this.backRect.rect.y + this.backRect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(OnComplete_SwitchState,new object[]{Estado_De_Jogo.Difficulty, null});
		}
	}
	
	/// <summary>
	/// Formats seconds as MM:SS, dropping fractions and padding single digits with a leading zero.
	/// Example: 125.7 gives m = 2.095, so minutes 2 and seconds 125.7 - 120 = 5.7, printed as
	/// 02:05. Minutes above 59 are not rolled over: 3725 s gives 62:05.
	/// </summary>
	private string Parse_Time(float total_seconds)
	{
		float m = total_seconds/60;
		float s = total_seconds - ((int)m)*60;
		string min = ((int)m>9)?(string.Empty+(int)m):("0"+(int)m);
		string seg = ((int)s>9)?(string.Empty+(int)s):("0"+(int)s);
		return (string.Empty+min+":"+seg);
	}
}
