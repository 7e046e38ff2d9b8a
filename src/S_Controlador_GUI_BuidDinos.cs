/*
 * Drives every on-screen screen of the planet puzzle mini-game with immediate-mode GUI, picking
 * what to draw from the game state read on the shared manager in each OnGUI pass. Awake swaps in
 * translated artwork from the "languageChanged" preference, and Start lays out the tweenable rects
 * in a fixed design space. The GUI matrix then scales that space by ratioScale and offsets it by
 * aspectCorrect. Button presses play a short shrink tween whose completion callback asks the
 * manager to switch state or loads another scene. Reset_Menu_Buttons restores the rects and the
 * press lock afterwards. The victory screen counts presses of the next button in PlayerPrefs under
 * "ad" to decide whether to show an ad before returning to the planet menu.
 */
using UnityEngine;
using System.Collections;

public class S_Controlador_GUI_BuidDinos : MonoBehaviour {

	public Texture2D slider;
	public Texture2D slider_select;
	public Texture2D logo;
	public Texture2D frame;
	public Texture2D black;
	public Texture2D pop_up_background;
	public Texture2D pop_up_icon;
	public Texture2D pop_up_icon_PT;
	public Texture2D pop_up_icon_ES;
	public Texture2D pop_up_background_no_shadow;

	public Texture2D splash_back1;
	public Texture2D splash_back2;
	public Texture2D splash_valtabex_logo;
	public Texture2D splash_icon;

	public Texture2D img_loading_game1;
	public Texture2D img_loading_game2;
	public Texture2D img_loading_game3;
	public Texture2D img_loading_game_pieces;
	public Texture2D img_loading_game_pieces_PT;
	public Texture2D img_loading_game_pieces_ES;
	   
	/// <summary>
	/// Style for the victory label; its font size is overwritten from congrats_size each frame the
	/// End screen is drawn.
	/// </summary>
	public GUIStyle lb_pop_up_congrats;

	public GUIStyle bt_back;
	public GUIStyle bt_next;
	public GUIStyle bt_puzzle1;
	public GUIStyle bt_puzzle2;
	public GUIStyle bt_puzzle3;
	public GUIStyle bt_puzzle4;
	public GUIStyle bt_puzzle5;
	public GUIStyle bt_puzzle6;
	public GUIStyle bt_puzzle7;
	public GUIStyle bt_puzzle8;
	public GUIStyle lb_puzzle_title;

	/// <summary>
	/// Font size pushed into lb_pop_up_congrats on every End-state OnGUI pass, so Inspector edits
	/// take effect while the popup is showing.
	/// </summary>
	public int congrats_size = 30;
	public int warning_size = 20;
	public int points_size = 20;

	/// <summary>
	/// Shared controller whose game_state selects the OnGUI branch and whose Switch_State and sound
	/// methods every button handler calls; it must be assigned before OnGUI runs.
	/// </summary>
	public S_Controlador_BuildDinos manager;

	/// <summary>
	/// Index of the chosen planet, 0 to 7 in menu order, set by the menu buttons and passed to the
	/// manager by Load_Game_Level. It stays -1 until the first choice, and the loading-screen
	/// switch then draws no planet image.
	/// </summary>
	public int selected_puzzle = -1;
	Texture2D selectedIcon;

	/// <summary>
	/// The LTRect fields are mutable rects that LeanTween scales, moves and fades in place, and
	/// their .rect is read each OnGUI pass. Replacing one with a new LTRect is how the code undoes
	/// a finished press tween.
	/// </summary>
	LTRect backRect;
	LTRect resetRect;

	LTRect loading_menu_back1_Rect;		
	LTRect loading_menu_back2_Rect;		
	LTRect loading_menu_valtabex_logo_Rect;
	LTRect loading_menu_icon_Rect;

	LTRect loading_game_back_Rect;
	LTRect loading_game_label_Rect;
	LTRect loading_game_icon_Rect;

	LTRect menu_logo_Rect;
	LTRect menu_valtabex_logo_Rect;
	LTRect menu_bt1_Rect;
	LTRect menu_bt1_icon_Rect;
	public Texture2D icon1;

	LTRect menu_bt2_Rect;
	LTRect menu_bt2_icon_Rect;
	public Texture2D icon2;

	LTRect menu_bt3_Rect;
	LTRect menu_bt3_icon_Rect;
	public Texture2D icon3;

	LTRect menu_bt4_Rect;
	LTRect menu_bt4_icon_Rect;
	public Texture2D icon4;

	LTRect menu_bt5_Rect;
	LTRect menu_bt5_icon_Rect;
	public Texture2D icon5;

	LTRect menu_bt6_Rect;
	LTRect menu_bt6_icon_Rect;
	public Texture2D icon6;

	LTRect menu_bt7_Rect;
	LTRect menu_bt7_icon_Rect;
	public Texture2D icon7;

	LTRect menu_bt8_Rect;
	LTRect menu_bt8_icon_Rect;
	public Texture2D icon8;

	/// <summary>
	/// Set while a post-victory ad is on screen; whichever of the app resume or the waitForAd timer
	/// sees it first clears it and returns to the menu, so the switch happens once.
	/// </summary>
	bool adShowing = false;
	LTRect game_bt_next;
	public Texture2D game_back_planet1;
	public Texture2D game_back_planet2;
	
	LTRect menu_bt_no_Rect;
	LTRect menu_bt_yes_Rect;

	public GameObject back_tile_prefab;
	GameObject background_Parent;
	/// <summary>
	/// Press lock for the planet buttons and the next button: set on a press so later clicks are
	/// ignored until Reset_Menu_Buttons clears it.
	/// </summary>
	bool buttonFlag = false;
	public Color color_back;
	/// <summary>
	/// Tint applied to the rotating shadow behind the victory popup.
	/// </summary>
	public Color colortest = new Color(0.59607846f, 0.79607846f, 0.2f, 1f);
	public Texture2D pop_up_background_shadow;

	/// <summary>
	/// Placed at negative design coordinates so the large shadow texture overhangs the popup on all
	/// sides while it spins.
	/// </summary>
	LTRect end_shadow_Rect;

	/// <summary>
	/// Localized name of the chosen planet, shown as the title label during play.
	/// </summary>
	string puzzle_name;

	/// <summary>
	/// Runs before Start, so the swapped textures' sizes are the ones Start uses for the splash and
	/// loading rects. A value of 1 selects the PT assets, 2 the ES assets, and any other value,
	/// including an unset key that reads as 0, keeps the Inspector defaults.
	/// </summary>
	void Awake(){

		if(PlayerPrefs.GetInt("languageChanged")==1){
			img_loading_game_pieces = img_loading_game_pieces_PT;
			pop_up_icon = pop_up_icon_PT;
			// The logo and splash icon are replaced by the translated popup icon rather than by a
			// separate translated logo.
			logo = pop_up_icon_PT;
			splash_icon = pop_up_icon_PT;
		}
		else if(PlayerPrefs.GetInt("languageChanged")==2){
			img_loading_game_pieces = img_loading_game_pieces_ES;
			pop_up_icon = pop_up_icon_ES;
			logo = pop_up_icon_ES;
			splash_icon = pop_up_icon_ES;	
		}
	}

	// Use this for initialization
	void Start () {

		// All coordinates are in the design space set up by GUI.matrix in OnGUI, not in screen
		// pixels.
		backRect = new LTRect (18, 652, 128, 128);
		resetRect = new LTRect(223, 666, 100, 100);

		loading_menu_back1_Rect = new LTRect (1000,600,168,168);
		loading_menu_back2_Rect = new LTRect (1090,614,171,171);
		loading_menu_valtabex_logo_Rect = new LTRect (1000,7,282,140);
		loading_menu_icon_Rect = new LTRect (
			79,
			116,
			splash_icon.width,
			splash_icon.height
			);
		
		loading_game_back_Rect = new LTRect (259,116,splash_back1.width,splash_back1.height);
		// Centres the label on the design point (640, 400): the rect's top-left is that point
		// minus half the icon's width and height.
		loading_game_label_Rect = new LTRect (
			640-(splash_icon.width)/2f,
			400-(splash_icon.height)/2f,
			splash_icon.width,
			splash_icon.height
			);
		loading_game_icon_Rect = new LTRect (382,196,img_loading_game1.width,img_loading_game1.height);
						
		menu_logo_Rect = new LTRect(256,0,723,364);
		menu_valtabex_logo_Rect = new LTRect(1000,7,282,140);

		// Each button takes its size from its style's normal background texture, so these styles
		// must have a background assigned or Start throws.
		menu_bt1_Rect = new LTRect (69, 397, bt_puzzle1.normal.background.width, bt_puzzle1.normal.background.height);
		menu_bt2_Rect = new LTRect (69, 504, bt_puzzle2.normal.background.width, bt_puzzle2.normal.background.height);
		menu_bt3_Rect = new LTRect (374, 397, bt_puzzle3.normal.background.width, bt_puzzle3.normal.background.height);
		menu_bt4_Rect = new LTRect (374, 504, bt_puzzle4.normal.background.width, bt_puzzle4.normal.background.height);
		menu_bt5_Rect = new LTRect (683, 397, bt_puzzle5.normal.background.width, bt_puzzle5.normal.background.height);
		menu_bt6_Rect = new LTRect (683, 504, bt_puzzle6.normal.background.width, bt_puzzle6.normal.background.height);
		menu_bt7_Rect = new LTRect (990, 397, bt_puzzle7.normal.background.width, bt_puzzle7.normal.background.height);
		menu_bt8_Rect = new LTRect (990, 504, bt_puzzle8.normal.background.width, bt_puzzle8.normal.background.height);

		// Icons sit 148 units right of and 36 units above their button, for example button 1 at
		// (69, 397) puts its icon at (217, 361). All eight use icon1's size.
		menu_bt1_icon_Rect = new LTRect(menu_bt1_Rect.x + 148, menu_bt1_Rect.y - 36, icon1.width, icon1.height);
		menu_bt2_icon_Rect = new LTRect(menu_bt2_Rect.x + 148, menu_bt2_Rect.y - 36, icon1.width, icon1.height);
		menu_bt3_icon_Rect = new LTRect(menu_bt3_Rect.x + 148, menu_bt3_Rect.y - 36, icon1.width, icon1.height);
		menu_bt4_icon_Rect = new LTRect(menu_bt4_Rect.x + 148, menu_bt4_Rect.y - 36, icon1.width, icon1.height);
		menu_bt5_icon_Rect = new LTRect(menu_bt5_Rect.x + 148, menu_bt5_Rect.y - 36, icon1.width, icon1.height);
		menu_bt6_icon_Rect = new LTRect(menu_bt6_Rect.x + 148, menu_bt6_Rect.y - 36, icon1.width, icon1.height);
		menu_bt7_icon_Rect = new LTRect(menu_bt7_Rect.x + 148, menu_bt7_Rect.y - 36, icon1.width, icon1.height);
		menu_bt8_icon_Rect = new LTRect(menu_bt8_Rect.x + 148, menu_bt8_Rect.y - 36, icon1.width, icon1.height);

		game_bt_next = new LTRect(854, 468, 256, 256);

		end_shadow_Rect = new LTRect(-286, -526, pop_up_background_shadow.width, pop_up_background_shadow.height);

		// The splash rects start transparent. Each fades in over 0.5 s, and the second tween set
		// waits 1.5 s before fading back out over 0.5 s, so the splash is fully shown between 0.5
		// s and 1.5 s and gone at 2 s.
		loading_menu_back1_Rect.alpha = 0;		
		loading_menu_back2_Rect.alpha = 0;		
		loading_menu_valtabex_logo_Rect.alpha = 0;
		loading_menu_icon_Rect.alpha = 0;

		LeanTween.alpha(loading_menu_back1_Rect,1,0.5f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(loading_menu_back2_Rect,1,0.5f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(loading_menu_valtabex_logo_Rect,1,0.5f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(loading_menu_icon_Rect,1,0.5f).setEase(LeanTweenType.easeInOutQuad);

		LeanTween.alpha(loading_menu_back1_Rect,0,0.5f).setDelay(1.5f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(loading_menu_back2_Rect,0,0.5f).setDelay(1.5f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(loading_menu_valtabex_logo_Rect,0,0.5f).setDelay(1.5f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(loading_menu_icon_Rect,0,0.5f).setDelay(1.5f).setEase(LeanTweenType.easeInOutQuad);

		Build_Background ();

	}

	/// <summary>
	/// Victory shadow rotation in degrees, advanced by Animate_Victory and read by the End branch
	/// of OnGUI.
	/// </summary>
	float animRot;

	/// <summary>
	/// Coroutine that advances the shadow rotation by 3 degrees per second while the state stays
	/// End, wrapping past 360 so the float stays small. It zeroes the angle when the state changes,
	/// so the next victory starts unrotated.
	/// </summary>
	public IEnumerator Animate_Victory(){

		while (manager.game_state == Estado_De_Jogo_BuildDinos.End) {

			animRot += Time.deltaTime * 3;

			if(animRot > 360){
				animRot -= 360;
			}

			yield return 0;
		}

		animRot = 0;

	}

	/// <summary>
	/// Creates a single background tile under a new "Back_Parent" object. The tile is scaled by
	/// ratioScale and an extra 1.15 so it overfills the view, and it is tinted with color_back.
	/// OnGUI later moves the parent in depth per state, so it must exist before the first OnGUI
	/// pass.
	/// </summary>
	void Build_Background(){
		background_Parent = new GameObject ("Back_Parent");
		
		GameObject temp = Instantiate (back_tile_prefab) as GameObject;
		temp.transform.localScale = new Vector3 (S_Controlador_BuildDinos.ratioScale * temp.transform.localScale.x * 1.15f, 
			S_Controlador_BuildDinos.ratioScale * temp.transform.localScale.y  * 1.15f,
			1);

		temp.transform.position = Vector3.zero;
		// Keeps the tile exactly on z = 0 relative to the world origin; depth is then controlled
		// only by the parent.
		temp.transform.position = new Vector3 (temp.transform.position.x, temp.transform.position.y, 0);
		temp.transform.parent = background_Parent.transform; 

		temp.renderer.material.color = color_back;

	}

	/// <summary>
	/// Prepares the pre-game loading screen. It pushes the background to MOVE_LAYER, makes the
	/// loading rects opaque and builds the sprite-based slider. Then it schedules the rects to fade
	/// out after 1.5 s.
	/// </summary>
	public void Animate_Loading(){

		background_Parent.transform.position = new Vector3(background_Parent.transform.position.x, background_Parent.transform.position.y, S_Controlador_BuildDinos.MOVE_LAYER);
		
		loading_game_back_Rect.alpha = 1;
		loading_game_label_Rect.alpha = 1;
		loading_game_icon_Rect.alpha = 1;
		
		// Each call creates a new "GUI_Parent" hierarchy, so it needs a matching DestroyGUISprites
		// call.
		DrawGUISprites ();
		
		LeanTween.alpha(loading_game_back_Rect,0,0.5f).setDelay(1.5f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(loading_game_label_Rect,0,0.5f).setDelay(1.5f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(loading_game_icon_Rect,0,0.5f).setDelay(1.5f).setEase(LeanTweenType.easeInOutQuad);

	}

	/// <summary>
	/// Hides the planet menu and fades it back in. The logo starts almost at once and each button
	/// and each icon gets its own random 0 to 1 s delay, so the pieces appear in a scattered order
	/// over about 2 s.
	/// </summary>
	public void Animate_Menu(){
		
		menu_logo_Rect.alpha = 0;
		menu_bt1_Rect.alpha = 0;
		menu_bt1_icon_Rect.alpha = 0;
		menu_bt2_Rect.alpha = 0;
		menu_bt2_icon_Rect.alpha = 0;
		menu_bt3_Rect.alpha = 0;
		menu_bt3_icon_Rect.alpha = 0;
		menu_bt4_Rect.alpha = 0;
		menu_bt4_icon_Rect.alpha = 0;
		menu_bt5_Rect.alpha = 0;
		menu_bt5_icon_Rect.alpha = 0;
		menu_bt6_Rect.alpha = 0;
		menu_bt6_icon_Rect.alpha = 0;
		menu_bt7_Rect.alpha = 0;
		menu_bt7_icon_Rect.alpha = 0;
		menu_bt8_Rect.alpha = 0;
		menu_bt8_icon_Rect.alpha = 0;
		
		LeanTween.alpha(menu_logo_Rect,1, 1).setDelay(0.01f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(menu_bt1_Rect,1, 1).setDelay(Random.Range(0.0f, 1.0f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(menu_bt2_Rect,1, 1).setDelay(Random.Range(0.0f, 1.0f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(menu_bt3_Rect,1, 1).setDelay(Random.Range(0.0f, 1.0f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(menu_bt4_Rect,1, 1).setDelay(Random.Range(0.0f, 1.0f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(menu_bt5_Rect,1, 1).setDelay(Random.Range(0.0f, 1.0f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(menu_bt6_Rect,1, 1).setDelay(Random.Range(0.0f, 1.0f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(menu_bt7_Rect,1, 1).setDelay(Random.Range(0.0f, 1.0f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(menu_bt8_Rect,1, 1).setDelay(Random.Range(0.0f, 1.0f)).setEase(LeanTweenType.easeInOutQuad);
		
		LeanTween.alpha(menu_bt1_icon_Rect,1, 1).setDelay(Random.Range(0.0f, 1.0f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(menu_bt2_icon_Rect,1, 1).setDelay(Random.Range(0.0f, 1.0f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(menu_bt3_icon_Rect,1, 1).setDelay(Random.Range(0.0f, 1.0f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(menu_bt4_icon_Rect,1, 1).setDelay(Random.Range(0.0f, 1.0f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(menu_bt5_icon_Rect,1, 1).setDelay(Random.Range(0.0f, 1.0f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(menu_bt6_icon_Rect,1, 1).setDelay(Random.Range(0.0f, 1.0f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(menu_bt7_icon_Rect,1, 1).setDelay(Random.Range(0.0f, 1.0f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(menu_bt8_icon_Rect,1, 1).setDelay(Random.Range(0.0f, 1.0f)).setEase(LeanTweenType.easeInOutQuad);

	}
	/// <summary>
	/// Draws the in-game overlay: decorative planets, the planet name from puzzle_name and a back
	/// button. The End branch also calls it as a disabled background.
	/// </summary>
	void Draw_Game(){
		
		GUI.DrawTexture(new Rect(144,15, 151,151),game_back_planet1);
		GUI.DrawTexture(new Rect(-10,126,265,131),game_back_planet2);
		
		GUI.Label (new Rect (392, 64, lb_puzzle_title.normal.background.width, lb_puzzle_title.normal.background.height), puzzle_name, lb_puzzle_title);

		// Reset runs before the tweens so they act on the freshly built backRect. The shrink to
		// 75% with a shift of 12.5% of the size keeps the button centred, for example 128 to 96
		// with a 16-unit shift. When the move ends the manager switches to Start.
		if(GUI.Button(backRect.rect, string.Empty, bt_back)){
			manager.Play_Bt_Back();
			Reset_Menu_Buttons();
			LeanTween.scale(backRect, new Vector2(backRect.width, backRect.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
			LeanTween.move(backRect, new Vector2(backRect.rect.x + backRect.rect.width * 0.125f, backRect.rect.y + backRect.rect.height * 0.125f), 0.25f)
				.setEase(LeanTweenType.easeOutElastic).setOnComplete(OnComplete_SwitchState, new object[] {Estado_De_Jogo_BuildDinos.Start, null});
		}

	}

	/// <summary>
	/// Rebuilds every button rect from the Start layout and clears the press lock. This undoes the
	/// shrink-and-move tweens that were applied to the old LTRect objects.
	/// </summary>
	public void Reset_Menu_Buttons(){
		buttonFlag = false;
		backRect = new LTRect (18,652,128,128);
		game_bt_next = new LTRect(854, 468, 256, 256);
		menu_bt1_Rect = new LTRect (69, 397, bt_puzzle1.normal.background.width, bt_puzzle1.normal.background.height);
		menu_bt2_Rect = new LTRect (69, 504, bt_puzzle2.normal.background.width, bt_puzzle2.normal.background.height);
		menu_bt3_Rect = new LTRect (374, 397, bt_puzzle3.normal.background.width, bt_puzzle3.normal.background.height);
		menu_bt4_Rect = new LTRect (374, 504, bt_puzzle4.normal.background.width, bt_puzzle4.normal.background.height);
		menu_bt5_Rect = new LTRect (683, 397, bt_puzzle5.normal.background.width, bt_puzzle5.normal.background.height);
		menu_bt6_Rect = new LTRect (683, 504, bt_puzzle6.normal.background.width, bt_puzzle6.normal.background.height);
		menu_bt7_Rect = new LTRect (990, 397, bt_puzzle7.normal.background.width, bt_puzzle7.normal.background.height);
		menu_bt8_Rect = new LTRect (990, 504, bt_puzzle8.normal.background.width, bt_puzzle8.normal.background.height);

		menu_bt1_icon_Rect = new LTRect(menu_bt1_Rect.x + 148, menu_bt1_Rect.y - 36, icon1.width, icon1.height);
		menu_bt2_icon_Rect = new LTRect(menu_bt2_Rect.x + 148, menu_bt2_Rect.y - 36, icon1.width, icon1.height);
		menu_bt3_icon_Rect = new LTRect(menu_bt3_Rect.x + 148, menu_bt3_Rect.y - 36, icon1.width, icon1.height);
		menu_bt4_icon_Rect = new LTRect(menu_bt4_Rect.x + 148, menu_bt4_Rect.y - 36, icon1.width, icon1.height);
		menu_bt5_icon_Rect = new LTRect(menu_bt5_Rect.x + 148, menu_bt5_Rect.y - 36, icon1.width, icon1.height);
		menu_bt6_icon_Rect = new LTRect(menu_bt6_Rect.x + 148, menu_bt6_Rect.y - 36, icon1.width, icon1.height);
		menu_bt7_icon_Rect = new LTRect(menu_bt7_Rect.x + 148, menu_bt7_Rect.y - 36, icon1.width, icon1.height);
		menu_bt8_icon_Rect = new LTRect(menu_bt8_Rect.x + 148, menu_bt8_Rect.y - 36, icon1.width, icon1.height);
	}


	/// <summary>
	/// Clears the ad press counter so a new session starts counting from zero.
	/// </summary>
	void OnApplicationQuit(){
		PlayerPrefs.SetInt("ad", 0);	
	}

	/// <summary>
	/// Runs several times per frame; every branch is chosen from manager.game_state, and the state
	/// checks are separate ifs evaluated in order.
	/// </summary>
	void OnGUI () {
		
		// Maps design coordinates to the screen: scaled uniformly by ratioScale and offset by
		// aspectCorrect to centre the layout.
		GUI.matrix = Matrix4x4.TRS (S_Controlador_BuildDinos.aspectCorrect, Quaternion.identity, new Vector3 (S_Controlador_BuildDinos.ratioScale, S_Controlador_BuildDinos.ratioScale, 1));
		
		if (manager.game_state == Estado_De_Jogo_BuildDinos.Loading_Start) {

			GUI.DrawTexture(loading_menu_back2_Rect.rect,splash_back2);
			GUI.DrawTexture(loading_menu_back1_Rect.rect,splash_back1);
			GUI.DrawTexture(loading_menu_valtabex_logo_Rect.rect,splash_valtabex_logo);		
			GUI.DrawTexture(loading_menu_icon_Rect.rect,splash_icon);		

		}
		
		if(manager.game_state == Estado_De_Jogo_BuildDinos.Loading_Playing){

			// Moves the background one unit in front of MOVE_LAYER while the loading screen shows.
			background_Parent.transform.position = new Vector3(background_Parent.transform.position.x, background_Parent.transform.position.y, S_Controlador_BuildDinos.MOVE_LAYER - 1);

			// Planets 0 and 1 use the first loading image, 2 and 3 the second, and 4 to 7 the
			// third. Every case draws the same pieces image at (382, 344), and any other index
			// draws neither.
			switch (selected_puzzle) {
				case 0:
					GUI.DrawTexture(loading_game_icon_Rect.rect,img_loading_game1);		
					GUI.DrawTexture(new Rect(382,344,img_loading_game_pieces.width,img_loading_game_pieces.height),img_loading_game_pieces);
					break;
					
				case 1:
					GUI.DrawTexture(loading_game_icon_Rect.rect,img_loading_game1);		
					GUI.DrawTexture(new Rect(382,344,img_loading_game_pieces.width,img_loading_game_pieces.height),img_loading_game_pieces);
					break;
					
				case 2:
					GUI.DrawTexture(loading_game_icon_Rect.rect,img_loading_game2);		
					GUI.DrawTexture(new Rect(382,344,img_loading_game_pieces.width,img_loading_game_pieces.height),img_loading_game_pieces);
					break;

				case 3:
					GUI.DrawTexture(loading_game_icon_Rect.rect,img_loading_game2);		
					GUI.DrawTexture(new Rect(382,344,img_loading_game_pieces.width,img_loading_game_pieces.height),img_loading_game_pieces);
					break;
					
				case 4:
					GUI.DrawTexture(loading_game_icon_Rect.rect,img_loading_game3);		
					GUI.DrawTexture(new Rect(382,344,img_loading_game_pieces.width,img_loading_game_pieces.height),img_loading_game_pieces);
					break;
					
				case 5:
					GUI.DrawTexture(loading_game_icon_Rect.rect,img_loading_game3);		
					GUI.DrawTexture(new Rect(382,344,img_loading_game_pieces.width,img_loading_game_pieces.height),img_loading_game_pieces);
					break;
					
				case 6:
					GUI.DrawTexture(loading_game_icon_Rect.rect,img_loading_game3);		
					GUI.DrawTexture(new Rect(382,344,img_loading_game_pieces.width,img_loading_game_pieces.height),img_loading_game_pieces);
					break;

				case 7:
					GUI.DrawTexture(loading_game_icon_Rect.rect,img_loading_game3);		
					GUI.DrawTexture(new Rect(382,344,img_loading_game_pieces.width,img_loading_game_pieces.height),img_loading_game_pieces);
					break;
			}

			// Drawn after the planet image so these frame pieces overlay it.
			GUI.DrawTexture(loading_game_back_Rect.rect, splash_back1);
			GUI.DrawTexture(new Rect(843,444,splash_back2.width, splash_back2.height),splash_back2);
			GUI.DrawTexture(new Rect(907,22,341,170),logo);
 
		}

		if(manager.game_state == Estado_De_Jogo_BuildDinos.Playing){

			// Places the background at GUI_LAYER3 during play.
			background_Parent.transform.position = new Vector3(background_Parent.transform.position.x, background_Parent.transform.position.y, S_Controlador_BuildDinos.GUI_LAYER3);
			Draw_Game();

		}

		if(manager.game_state == Estado_De_Jogo_BuildDinos.Start){

			GUI.DrawTexture(menu_logo_Rect.rect,logo);
			GUI.DrawTexture(menu_valtabex_logo_Rect.rect,splash_valtabex_logo);

			// For every button, the label text is chosen with the same 1 = PT, 2 = ES, otherwise
			// English rule used in Awake.
			string puzzleLabel = string.Empty;

			if(PlayerPrefs.GetInt("languageChanged")==1){
				puzzleLabel = "Mercúrio";
			}
			else if(PlayerPrefs.GetInt("languageChanged")==2){
				puzzleLabel = "Mercurio";		
			}
			else{
				puzzleLabel = "Mercury";
			}

			// GUI.Button runs first, so the button still draws and takes the click even when
			// locked; only the handler is skipped while buttonFlag is set. The move tween's
			// completion starts loading the level, so the state change waits for the 0.25 s press
			// animation.
			if(GUI.Button(menu_bt1_Rect.rect,puzzleLabel,bt_puzzle1) && !buttonFlag){
				manager.Play_Bt_Menu();
				buttonFlag = true;
				LeanTween.scale(menu_bt1_Rect, new Vector2(menu_bt1_Rect.width, menu_bt1_Rect.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(menu_bt1_Rect, new Vector2(menu_bt1_Rect.rect.x + menu_bt1_Rect.rect.width * 0.125f, menu_bt1_Rect.rect.y + menu_bt1_Rect.rect.height * 0.125f), 0.25f)
					.setEase(LeanTweenType.easeOutElastic).setOnComplete(Load_Game_Level, 0);
				LeanTween.scale(menu_bt1_icon_Rect, new Vector2(menu_bt1_icon_Rect.width, menu_bt1_icon_Rect.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(menu_bt1_icon_Rect, new Vector2(menu_bt1_icon_Rect.rect.x + menu_bt1_icon_Rect.rect.width * 0.125f, menu_bt1_icon_Rect.rect.y + menu_bt1_icon_Rect.rect.height * 0.125f), 0.25f)
					.setEase(LeanTweenType.easeOutElastic);
				// Stored for the loading-screen switch and for Load_Game_Level, and the label
				// becomes the in-game title.
				selected_puzzle = 0;
				puzzle_name = puzzleLabel;
				selectedIcon = icon1;
			}

			// Drawn after its button so the icon sits on top of it.
			GUI.DrawTexture(menu_bt1_icon_Rect.rect, icon1);


			if(PlayerPrefs.GetInt("languageChanged")==1){
				puzzleLabel = "Vénus";
			}
			else if(PlayerPrefs.GetInt("languageChanged")==2){
				puzzleLabel = "Venus";		
			}
			else{
				puzzleLabel = "Venus";
			}
			// Same press handling as the first button with index 1; the index and name are set
			// before the tweens here, which makes no difference since the callback fires later.
			if(GUI.Button(menu_bt2_Rect.rect,puzzleLabel,bt_puzzle2) && !buttonFlag){
				manager.Play_Bt_Menu();
				selected_puzzle = 1;
				selectedIcon = icon2;
				buttonFlag = true;
				puzzle_name = puzzleLabel;
				LeanTween.scale(menu_bt2_Rect, new Vector2(menu_bt2_Rect.width, menu_bt2_Rect.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(menu_bt2_Rect, new Vector2(menu_bt2_Rect.rect.x + menu_bt2_Rect.rect.width * 0.125f, menu_bt2_Rect.rect.y + menu_bt2_Rect.rect.height * 0.125f), 0.25f)
					.setEase(LeanTweenType.easeOutElastic).setOnComplete(Load_Game_Level, 1);
				LeanTween.scale(menu_bt2_icon_Rect, new Vector2(menu_bt2_icon_Rect.width, menu_bt2_icon_Rect.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(menu_bt2_icon_Rect, new Vector2(menu_bt2_icon_Rect.rect.x + menu_bt2_icon_Rect.rect.width * 0.125f, menu_bt2_icon_Rect.rect.y + menu_bt2_icon_Rect.rect.height * 0.125f), 0.25f)
					.setEase(LeanTweenType.easeOutElastic);
			}

			GUI.DrawTexture(menu_bt2_icon_Rect.rect, icon2);


			if(PlayerPrefs.GetInt("languageChanged")==1){
				puzzleLabel = "Terra";
			}
			else if(PlayerPrefs.GetInt("languageChanged")==2){
				puzzleLabel = "Tierra";		
			}
			else{
				puzzleLabel = "Earth";
			}
			if(GUI.Button(menu_bt3_Rect.rect,puzzleLabel,bt_puzzle3) && !buttonFlag){
				manager.Play_Bt_Menu();
				selected_puzzle = 2;
				selectedIcon = icon3;
				buttonFlag = true;
				puzzle_name = puzzleLabel;
				LeanTween.scale(menu_bt3_Rect, new Vector2(menu_bt3_Rect.width, menu_bt3_Rect.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(menu_bt3_Rect, new Vector2(menu_bt3_Rect.rect.x + menu_bt3_Rect.rect.width * 0.125f, menu_bt3_Rect.rect.y + menu_bt3_Rect.rect.height * 0.125f), 0.25f)
					.setEase(LeanTweenType.easeOutElastic).setOnComplete(Load_Game_Level, 2);
				LeanTween.scale(menu_bt3_icon_Rect, new Vector2(menu_bt3_icon_Rect.width, menu_bt3_icon_Rect.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(menu_bt3_icon_Rect, new Vector2(menu_bt3_icon_Rect.rect.x + menu_bt3_icon_Rect.rect.width * 0.125f, menu_bt3_icon_Rect.rect.y + menu_bt3_icon_Rect.rect.height * 0.125f), 0.25f)
					.setEase(LeanTweenType.easeOutElastic);
			}

			GUI.DrawTexture(menu_bt3_icon_Rect.rect, icon3);


			if(PlayerPrefs.GetInt("languageChanged")==1){
				puzzleLabel = "Marte";
			}
			else if(PlayerPrefs.GetInt("languageChanged")==2){
				puzzleLabel = "Marte";		
			}
			else{
				puzzleLabel = "Mars";
			}
			if(GUI.Button(menu_bt4_Rect.rect,puzzleLabel,bt_puzzle4) && !buttonFlag){
				manager.Play_Bt_Menu();
				selected_puzzle = 3;
				selectedIcon = icon4;
				buttonFlag = true;
				puzzle_name = puzzleLabel;
				LeanTween.scale(menu_bt4_Rect, new Vector2(menu_bt4_Rect.width, menu_bt4_Rect.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(menu_bt4_Rect, new Vector2(menu_bt4_Rect.rect.x + menu_bt4_Rect.rect.width * 0.125f, menu_bt4_Rect.rect.y + menu_bt4_Rect.rect.height * 0.125f), 0.25f)
					.setEase(LeanTweenType.easeOutElastic).setOnComplete(Load_Game_Level, 3);
				LeanTween.scale(menu_bt4_icon_Rect, new Vector2(menu_bt4_icon_Rect.width, menu_bt4_icon_Rect.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(menu_bt4_icon_Rect, new Vector2(menu_bt4_icon_Rect.rect.x + menu_bt4_icon_Rect.rect.width * 0.125f, menu_bt4_icon_Rect.rect.y + menu_bt4_icon_Rect.rect.height * 0.125f), 0.25f)
					.setEase(LeanTweenType.easeOutElastic);
			}

			GUI.DrawTexture(menu_bt4_icon_Rect.rect, icon4);


			if(PlayerPrefs.GetInt("languageChanged")==1){
				puzzleLabel = "Júpiter";
			}
			else if(PlayerPrefs.GetInt("languageChanged")==2){
				puzzleLabel = "Júpiter";		
			}
			else{
				puzzleLabel = "Jupiter";
			}
			if(GUI.Button(menu_bt5_Rect.rect,puzzleLabel,bt_puzzle5) && !buttonFlag){
				manager.Play_Bt_Menu();
				selected_puzzle = 4;
				selectedIcon = icon5;
				buttonFlag = true;
				puzzle_name = puzzleLabel;
				LeanTween.scale(menu_bt5_Rect, new Vector2(menu_bt5_Rect.width, menu_bt5_Rect.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(menu_bt5_Rect, new Vector2(menu_bt5_Rect.rect.x + menu_bt5_Rect.rect.width * 0.125f, menu_bt5_Rect.rect.y + menu_bt5_Rect.rect.height * 0.125f), 0.25f)
					.setEase(LeanTweenType.easeOutElastic).setOnComplete(Load_Game_Level, 4);
				LeanTween.scale(menu_bt5_icon_Rect, new Vector2(menu_bt5_icon_Rect.width, menu_bt5_icon_Rect.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(menu_bt5_icon_Rect, new Vector2(menu_bt5_icon_Rect.rect.x + menu_bt5_icon_Rect.rect.width * 0.125f, menu_bt5_icon_Rect.rect.y + menu_bt5_icon_Rect.rect.height * 0.125f), 0.25f)
					.setEase(LeanTweenType.easeOutElastic);
			}

			GUI.DrawTexture(menu_bt5_icon_Rect.rect, icon5);


			if(PlayerPrefs.GetInt("languageChanged")==1){
				puzzleLabel = "Saturno";
			}
			else if(PlayerPrefs.GetInt("languageChanged")==2){
				puzzleLabel = "Saturno";		
			}
			else{
				puzzleLabel = "Saturn";
			}
			if(GUI.Button(menu_bt6_Rect.rect,puzzleLabel,bt_puzzle6) && !buttonFlag){
				manager.Play_Bt_Menu();
				selected_puzzle = 5;
				selectedIcon = icon6;

				buttonFlag = true;
				puzzle_name = puzzleLabel;
				LeanTween.scale(menu_bt6_Rect, new Vector2(menu_bt6_Rect.width, menu_bt6_Rect.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(menu_bt6_Rect, new Vector2(menu_bt6_Rect.rect.x + menu_bt6_Rect.rect.width * 0.125f, menu_bt6_Rect.rect.y + menu_bt6_Rect.rect.height * 0.125f), 0.25f)
					.setEase(LeanTweenType.easeOutElastic).setOnComplete(Load_Game_Level, 5);
				LeanTween.scale(menu_bt6_icon_Rect, new Vector2(menu_bt6_icon_Rect.width, menu_bt6_icon_Rect.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(menu_bt6_icon_Rect, new Vector2(menu_bt6_icon_Rect.rect.x + menu_bt6_icon_Rect.rect.width * 0.125f, menu_bt6_icon_Rect.rect.y + menu_bt6_icon_Rect.rect.height * 0.125f), 0.25f)
					.setEase(LeanTweenType.easeOutElastic);

			}

			GUI.DrawTexture(menu_bt6_icon_Rect.rect, icon6);


			if(PlayerPrefs.GetInt("languageChanged")==1){
				puzzleLabel = "Úrano";
			}
			else if(PlayerPrefs.GetInt("languageChanged")==2){
				puzzleLabel = "Urano";		
			}
			else{
				puzzleLabel = "Uranus";
			}
			if(GUI.Button(menu_bt7_Rect.rect,puzzleLabel,bt_puzzle7) && !buttonFlag){
				manager.Play_Bt_Menu();
				selected_puzzle = 6;
				selectedIcon = icon7;
				buttonFlag = true;
				puzzle_name = puzzleLabel;
				LeanTween.scale(menu_bt7_Rect, new Vector2(menu_bt7_Rect.width, menu_bt7_Rect.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(menu_bt7_Rect, new Vector2(menu_bt7_Rect.rect.x + menu_bt7_Rect.rect.width * 0.125f, menu_bt7_Rect.rect.y + menu_bt7_Rect.rect.height * 0.125f), 0.25f)
					.setEase(LeanTweenType.easeOutElastic).setOnComplete(Load_Game_Level, 6);
				LeanTween.scale(menu_bt7_icon_Rect, new Vector2(menu_bt7_icon_Rect.width, menu_bt7_icon_Rect.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(menu_bt7_icon_Rect, new Vector2(menu_bt7_icon_Rect.rect.x + menu_bt7_icon_Rect.rect.width * 0.125f, menu_bt7_icon_Rect.rect.y + menu_bt7_icon_Rect.rect.height * 0.125f), 0.25f)
					.setEase(LeanTweenType.easeOutElastic);
			}

			GUI.DrawTexture(menu_bt7_icon_Rect.rect, icon7);


			if(PlayerPrefs.GetInt("languageChanged")==1){
				puzzleLabel = "Neptuno";
			}
			else if(PlayerPrefs.GetInt("languageChanged")==2){
				puzzleLabel = "Neptuno";		
			}
			else{
				puzzleLabel = "Neptune";
			}
			if(GUI.Button(menu_bt8_Rect.rect,puzzleLabel,bt_puzzle8) && !buttonFlag){
				manager.Play_Bt_Menu();
				selected_puzzle = 7;
				selectedIcon = icon8;
				buttonFlag = true;
				puzzle_name = puzzleLabel;
				LeanTween.scale(menu_bt8_Rect, new Vector2(menu_bt8_Rect.width, menu_bt8_Rect.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(menu_bt8_Rect, new Vector2(menu_bt8_Rect.rect.x + menu_bt8_Rect.rect.width * 0.125f, menu_bt8_Rect.rect.y + menu_bt8_Rect.rect.height * 0.125f), 0.25f)
					.setEase(LeanTweenType.easeOutElastic).setOnComplete(Load_Game_Level, 7);
				LeanTween.scale(menu_bt8_icon_Rect, new Vector2(menu_bt8_icon_Rect.width, menu_bt8_icon_Rect.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(menu_bt8_icon_Rect, new Vector2(menu_bt8_icon_Rect.rect.x + menu_bt8_icon_Rect.rect.width * 0.125f, menu_bt8_icon_Rect.rect.y + menu_bt8_icon_Rect.rect.height * 0.125f), 0.25f)
					.setEase(LeanTweenType.easeOutElastic);
			}


			GUI.DrawTexture(menu_bt8_icon_Rect.rect, icon8);

			// This back button is not gated by buttonFlag. It stores "InGame" = 1 and, after its
			// press tween, loads the "cena_menu_minijogos" scene.
			if(GUI.Button(backRect.rect, string.Empty, bt_back)){
				manager.Play_Bt_Back();
				LeanTween.scale(backRect, new Vector2(backRect.width, backRect.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				PlayerPrefs.SetInt("InGame", 1);
				LeanTween.move(backRect, new Vector2(backRect.rect.x + backRect.rect.width * 0.125f, backRect.rect.y + backRect.rect.height * 0.125f), 0.25f)
					.setEase(LeanTweenType.easeOutElastic).setOnComplete(OnComplete_LoadLevel, "cena_menu_minijogos");
			}

		}


		// Victory screen: the game view is drawn inert underneath, then a half-transparent black
		// veil, a spinning tinted shadow and the congratulation popup.
		if(manager.game_state == Estado_De_Jogo_BuildDinos.End){

			
			// With GUI.enabled false the back button in Draw_Game is drawn but cannot be clicked.
			GUI.enabled = false;
			GUI.color = new Color (1f, 1f, 1f, 2f);
			Draw_Game();
			
			GUI.enabled = true;
			GUI.color = new Color(1f, 1f, 1f, 0.5f);
			// The rect reaches beyond the design area on every side so the veil also covers the
			// aspect-correction margins.
			GUI.DrawTexture(new Rect(-160,-100,1600,1035),black);
			GUI.color = colortest;
			
			// Converts the shadow's design-space centre to screen space with the current matrix's
			// scale and translation (entries [0,0], [0,3] and [1,1], [1,3]), so the spin happens
			// around the texture's centre.
			GUIUtility.RotateAroundPivot(animRot, new Vector2((end_shadow_Rect.x + end_shadow_Rect.width * 0.5f) * GUI.matrix[0, 0] + GUI.matrix[0, 3], 
			                                                  (end_shadow_Rect.y + end_shadow_Rect.height * 0.5f) * GUI.matrix[1, 1] + GUI.matrix[1, 3]));
			GUI.DrawTexture(end_shadow_Rect.rect,pop_up_background_shadow);
			// RotateAroundPivot changed GUI.matrix, so it is rebuilt here; without this the popup
			// and button below would be drawn rotated.
			GUI.matrix = Matrix4x4.TRS (S_Controlador_BuildDinos.aspectCorrect, Quaternion.identity, new Vector3 (S_Controlador_BuildDinos.ratioScale, S_Controlador_BuildDinos.ratioScale, 1));
			
			GUI.color = Color.white;
			
			GUI.DrawTexture(new Rect(125,139,pop_up_background_no_shadow.width,pop_up_background_no_shadow.height),pop_up_background_no_shadow);
			GUI.DrawTexture(new Rect(309,89,592,296),pop_up_icon);
			lb_pop_up_congrats.fontSize = congrats_size;
			if(PlayerPrefs.GetInt("languageChanged")==1){
				GUI.Label(new Rect(148,380,1000,100), "Parabéns!", lb_pop_up_congrats);
			}
			else if(PlayerPrefs.GetInt("languageChanged")==2){
				GUI.Label(new Rect(148,380,1000,100), "¡Felicitaciones!", lb_pop_up_congrats);
			}
			else{
				GUI.Label(new Rect(148,380,1000,100), "Congratulations!", lb_pop_up_congrats);
			}
			
			
			// Gated by buttonFlag like the menu buttons, and shrunk with the same centre-keeping
			// 75% tween.
			if(GUI.Button(game_bt_next.rect,string.Empty,bt_next) && !buttonFlag){
				LeanTween.scale(game_bt_next, new Vector2(game_bt_next.width, game_bt_next.height)*0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				LeanTween.move(game_bt_next, new Vector2(game_bt_next.rect.x + game_bt_next.rect.width * 0.125f, game_bt_next.rect.y + game_bt_next.rect.height * 0.125f), 0.25f)
					.setEase(LeanTweenType.easeOutElastic);
				
				// Off iOS and Android there is no ad logic: the game goes straight back to the
				// planet menu.
				if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android) {
					OnComplete_SwitchState(new object[] {Estado_De_Jogo_BuildDinos.Start, null});
					return;
				}
				
					// "ad" counts next-button presses. A missing key starts at 0 and the count is
					// incremented before it is saved. Once the stored value reaches 4, the next
					// press rerolls it with an integer Range(1, 9) giving 1 to 8, so it becomes 2
					// to 9 after the increment. Trace: presses store 1, 2, 3, then 4, then a
					// random 2 to 9.
					int num;
					if(PlayerPrefs.HasKey("ad")){
						num = PlayerPrefs.GetInt("ad");
						if(num>=4){
							num = UnityEngine.Random.Range(1, 9);
						}
					}
					else{
						num = 0;
					}
					
					num++;
					PlayerPrefs.SetInt("ad", num);
					
					// An ad is shown only on a local-area-network connection and when the new
					// count is below 4. Otherwise the menu returns immediately.
					if(Application.internetReachability.Equals(NetworkReachability.ReachableViaLocalAreaNetwork) && num<4){
						
						adShowing = true;
						AdBuddizBinding.ShowAd();
						
						// The menu switch waits for either the app resume in OnApplicationPause or
						// this 3-second timer, whichever comes first.
						StartCoroutine(waitForAd(3));
					}
					else{
						adShowing = false;
						manager.Play_Bt_Next();
						// Locks the button; the switch to Start then clears the lock again through
						// Reset_Menu_Buttons.
						buttonFlag = true;
						OnComplete_SwitchState(new object[] {Estado_De_Jogo_BuildDinos.Start, null});
					}
				
			}
			
		}
		
	}

	/// <summary>
	/// Only the resume transition (pauseStatus false) does anything: if an ad was showing, it
	/// finishes the next-button flow and returns to the planet menu.
	/// </summary>
	void OnApplicationPause(bool pauseStatus){

		if(pauseStatus){

		}else{

			if(adShowing){
				adShowing = false;
				manager.Play_Bt_Next();
				buttonFlag = true;
				OnComplete_SwitchState(new object[] {Estado_De_Jogo_BuildDinos.Start, null});
			}

		}

	}

	/// <summary>
	/// Fallback for the ad path: after the given seconds it finishes the next-button flow unless a
	/// resume already did.
	/// </summary>
	IEnumerator waitForAd(float time){

		yield return new WaitForSeconds(time);
		// A resume after the ad has already gone back to the menu.
		if(!adShowing) yield break;

		adShowing = false;
		manager.Play_Bt_Next();
		buttonFlag = true;
		OnComplete_SwitchState(new object[] {Estado_De_Jogo_BuildDinos.Start, null});
	}


	/// <summary>
	/// LeanTween completion callback; the passed index is ignored and the selected_puzzle field is
	/// used instead.
	/// </summary>
	void Load_Game_Level(object param){
		manager.Switch_State(Estado_De_Jogo_BuildDinos.Loading_Playing, selected_puzzle);			
	}

	/// <summary>
	/// Completion callback expecting an object[] of {target state, extra argument}, the extra being
	/// null at every call site shown; any other shape fails the cast. Buttons are reset before the
	/// state changes.
	/// </summary>
	void OnComplete_SwitchState(object param){
		Reset_Menu_Buttons();
		object[] args = (object[]) param;
		manager.Switch_State((Estado_De_Jogo_BuildDinos) args[0], args[1]);
	}

	/// <summary>
	/// Completion callback expecting a scene name string; buttons are reset before the scene load
	/// starts.
	/// </summary>
	void OnComplete_LoadLevel(object param){
		Reset_Menu_Buttons();
		Application.LoadLevel((string) param);
	}
	
	/*
	 * 
	 * 
	 * GUI - Sprites
	 * 
	 */
	public void DrawGUISprites(){
		
		// Builds the in-world slider and its selector as sprites under a new "GUI_Parent",
		// positioned from design-space coordinates.
		GameObject GUI_parent = new GameObject("GUI_Parent");
		
		// Slider_GUI = 829,108
			GameObject temp = new GameObject("Slider_GUI");
			temp.transform.parent = GUI_parent.transform;
		
			// Pivot (0, 1) is the sprite's top-left, matching the top-left origin of the GUI
			// design coordinates.
			Sprite mySprite = Sprite.Create(slider, new Rect( 0.0f, 0.0f, slider.width, slider.height ), new Vector2(0.0f, 1));
			
			SpriteRenderer sr = temp.AddComponent<SpriteRenderer>();
			sr.sprite = mySprite;
			
			temp.transform.localScale = new Vector3(S_Controlador_BuildDinos.ratioScale, S_Controlador_BuildDinos.ratioScale, 1);
			// Design point (829, 108) goes to screen pixels by scaling by ratioScale and adding
			// aspectCorrect. The y is flipped because screen space counts up from the bottom while
			// GUI space counts down from the top.
			temp.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(S_Controlador_BuildDinos.ratioScale * 829 + S_Controlador_BuildDinos.aspectCorrect.x,
			                                                                     Screen.height - ( S_Controlador_BuildDinos.ratioScale * 108 + S_Controlador_BuildDinos.aspectCorrect.y), 1));
			// Only x and y come from ScreenToWorldPoint; depth is then forced to the slider's
			// layer.
			temp.transform.position = new Vector3(temp.transform.position.x, temp.transform.position.y, S_Controlador_BuildDinos.GUI_LAYER1);
		
			// The collider's centre and width are set in the sprite's local units, and only the x
			// components are changed. Together with the "SliderGUI" layer this marks the slider's
			// hit area.
			BoxCollider2D bcd2 = temp.AddComponent<BoxCollider2D>();
			Vector2 temp_v = bcd2.center;
			temp_v.x = 3.42f;
			bcd2.center = temp_v;

			temp_v = bcd2.size;
			temp_v.x = 3.4f;
			bcd2.size = temp_v;
			temp.layer = LayerMask.NameToLayer("SliderGUI");


		// Slider_Selector_GUI = 798,147
			temp = new GameObject("Slider_Selector_GUI");
			temp.transform.parent = GUI_parent.transform;
		
			mySprite = Sprite.Create(slider_select, new Rect(0.0f, 0.0f, slider_select.width, slider_select.height), new Vector2(0.0f, 1));
		
			sr = temp.AddComponent<SpriteRenderer>();
			sr.sprite = mySprite;
			
			temp.transform.localScale = new Vector3(S_Controlador_BuildDinos.ratioScale, S_Controlador_BuildDinos.ratioScale, 1);
			temp.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(S_Controlador_BuildDinos.ratioScale * 798 + S_Controlador_BuildDinos.aspectCorrect.x,
			                                                                     Screen.height - ( S_Controlador_BuildDinos.ratioScale * 147 + S_Controlador_BuildDinos.aspectCorrect.y), 1));
			temp.transform.position = new Vector3(temp.transform.position.x, temp.transform.position.y, S_Controlador_BuildDinos.SELECTOR_LAYER);
		
	}

	/// <summary>
	/// Finds and destroys one object named "GUI_Parent" per call.
	/// </summary>
	public void DestroyGUISprites(){
		Destroy(GameObject.Find("GUI_Parent"));
	}

	/// <summary>
	/// On Android, holding the Menu or Home key resets the ad press counter on every frame the key
	/// is down.
	/// </summary>
	void Update () {
		if(Application.platform == RuntimePlatform.Android){
			if(Input.GetKey(KeyCode.Menu)){
				PlayerPrefs.SetInt("ad", 0);
			}
			
			if(Input.GetKey(KeyCode.Home)){
				PlayerPrefs.SetInt("ad", 0);
			}


		}
	}

}
