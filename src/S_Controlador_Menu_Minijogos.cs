/*
 * Runs the main menu scene: it fades in a logo and three game buttons, draws the decorative art,
 * and loads scene 1, 2 or 3 when a button is pressed. Awake builds every rectangle in a 1280x800
 * layout, and Start works out the aspect offset and queues the fade tweens. Update counts down a
 * lock timer, handles the Escape exit popup and reapplies the stored language every frame. OnGUI
 * draws everything, reads clicks and changes the shared flags (popupShowing, buttonFlag,
 * showingFlags) that Update and later frames act on.
 */
using UnityEngine;
using System;

public class S_Controlador_Menu_Minijogos : MonoBehaviour {
	
	public Texture2D img_background;
	public Texture2D img_logo;
	public Texture2D img_bird1;
	public Texture2D img_bird2;
	public Texture2D img_animals;
	public Texture2D popup_YES;
	public Texture2D popup_NO;
	public Texture2D popupBGTexture;
	public Texture2D img_bottles;
	public Texture2D img_planet1;
	public Texture2D img_planet2;
	public Texture2D img_planet3;

	public Texture2D img_planet4;

	public GUIStyle bt_sliding;
	public GUIStyle bt_quiz;
	public GUIStyle bt_build;
	public GUIStyle text;
	public GUIStyle bt_popup_yes;
	public GUIStyle bt_popup_no;

	public GUIStyle bt_slidding_UK;
	public GUIStyle bt_quiz_UK;
	public GUIStyle bt_build_UK;

	public GUIStyle bt_sliding_PT;
	public GUIStyle bt_quiz_PT;
	public GUIStyle bt_build_PT;

	public GUIStyle bt_sliding_ES;
	public GUIStyle bt_quiz_ES;
	public GUIStyle bt_build_ES;
	
	/// <summary>
	/// Scale from the 1280x800 layout to the screen: RATIOY when the screen is wider than 1.6,
	/// RATIOX otherwise.
	/// </summary>
	[HideInInspector] public float ratioScale;
	private float RATIOX = Screen.width / 1280f;
	private float RATIOY = Screen.height / 800f;
	
	private float aspectRat;
	private float originAspectRat = 1.6f;
	/// <summary>
	/// Screen-space offset of the letterbox or pillarbox bar, set in Start; for example 1920x1080
	/// gives (96, 0, 0).
	/// </summary>
	[HideInInspector] public Vector3 aspectCorrect;

	private LTRect logoRect;
	private LTRect buttonRect1;
	private LTRect buttonRect2;
	private LTRect buttonRect3;
	private LTRect pop;

	/// <summary>
	/// While true, the game buttons are ignored, and Escape or NO hides the popup.
	/// </summary>
	private bool popupShowing = false;

	private Rect bird1;
	private Rect bird2;
	private Rect animals;
	private Rect bottles;

	/// <summary>
	/// Seconds left during which Update ignores input; the popup animations set it to 2.5 so Escape
	/// cannot retrigger them mid-fade.
	/// </summary>
	float time;

	private Rect planet1;
	private Rect planet2;
	private Rect planet3;
	private Rect planet4;

	private bool showRect;

	private LTRect popupBG;
	private LTRect popupYES;
	private LTRect popupNO;

	public Color color_Back;

	public S_Controlador_Audio audio_manager;

	/// <summary>
	/// Set by the first game-button press so a second press cannot start another scene load during
	/// the fade.
	/// </summary>
	private bool buttonFlag = false;

	public Texture2D ptFlag;
	public Texture2D esFlag;
	public Texture2D enFlag;

	private LTRect ptFlagRect;
	private LTRect esFlagRect;
	private LTRect enFlagRect;

	private Texture2D mainFlag;
	private LTRect mainFlagRect;

	private bool showingFlags;

	void OnApplicationQuit(){
		PlayerPrefs.SetInt ("ad", 0);
	}
	
	void Awake () {

		// The "ad" preference is reset only when "InGame" is 0 (an unset key reads as 0); "InGame"
		// is then cleared again.
		int inGame = PlayerPrefs.GetInt ("InGame");

		if (inGame == 0) {
			PlayerPrefs.SetInt ("ad",0);
		}
		PlayerPrefs.SetInt ("InGame", 0);


		time = 0;

		print("Unloading...");
		Resources.UnloadUnusedAssets();
		print("Collecting...");
		System.GC.Collect();
		
		aspectRat = Screen.width / Screen.height;
		
		GUI.color = Color.clear;
		
		logoRect = new LTRect(384, 23, img_logo.width, img_logo.height);

		
		buttonRect1 = new LTRect(167, 223, bt_sliding.normal.background.width, bt_sliding.normal.background.height);
		
		buttonRect2 = new LTRect(516, 252, bt_quiz.normal.background.width, bt_quiz.normal.background.height);
		
		buttonRect3 = new LTRect(887, 220, bt_build.normal.background.width, bt_build.normal.background.height);

		bird1 = new Rect(109, 210, img_bird1.width, img_bird1.height);
		bird2 = new Rect(329, 191, img_bird2.width, img_bird2.height);
		animals = new Rect(50, 398, 528, 263);
		bottles = new Rect(462, 548, 375, 188);


		planet1 = new Rect(989, 548, 163, 163);
		planet2 = new Rect(839, 529, 160, 160);
		planet3 = new Rect(1061, 557, 170, 170);
		planet4 = new Rect(746, 213, 300, 150);

		popupBG = new LTRect(384,260, popupBGTexture.width, popupBGTexture.height);
		
		popupYES = new LTRect(430, 400,100, 100);
		popupNO = new LTRect(750, 400, 100, 100);
		
		// All four start transparent so Start can fade them in one after another.
		logoRect.alpha = 0f;
		
		buttonRect1.alpha = 0f;
		buttonRect2.alpha = 0f;
		buttonRect3.alpha = 0f;

		// Flag rectangles sit side by side 141 units apart along the bottom edge of the layout.
		ptFlagRect = new LTRect (100, 730, 91, 59);
		esFlagRect = new LTRect (241, 730, 91, 59);
		enFlagRect = new LTRect (382, 730, 91, 59);

		mainFlag = ptFlag;
		mainFlagRect = ptFlagRect;
	}
	
	void Start () {

		AdBuddizBinding.SetAndroidPublisherKey ("YOUR_ADBUDDIZ_PUBLISHER_KEY");
		AdBuddizBinding.CacheAds ();

		if (S_Controlador_Audio.current_music == null) {
			audio_manager.Play_Main_Menu_Music ();
		}

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		GUI.color = Color.clear;
		
		// Float division here gives a fractional ratio, for example 1920/1080 = 1.777.
		aspectRat = (float) Screen.width / (float) Screen.height;
		
		RATIOX = Screen.width / 1280f;
		RATIOY = Screen.height / 800f;
		
		float leftover = 0;
		
		if (aspectRat >= originAspectRat) { //Horizontal
			
			// Fraction of the width left over once a 1.6 area fits the height: for 1920x1080, 1 -
			// 1.6/1.777 = 0.1, and half of it (0.05 × 1920 = 96 px) is the left offset.
			leftover = 1 - (originAspectRat / aspectRat);
			
			aspectCorrect = Camera.main.ViewportToScreenPoint(new Vector3((leftover / 2), 0, 0));
			
			ratioScale = RATIOY;
			
		} else if (aspectRat < originAspectRat) { //Vertical
			
			// Fraction of the height left over: for 1024x768, 1 - 1.333/1.6 ≈ 0.167, giving a top
			// offset of about 0.083 × 768 = 64 px, and ratioScale = 1024/1280 = 0.8.
			leftover = 1 - (aspectRat / originAspectRat);
			
			aspectCorrect = Camera.main.ViewportToScreenPoint(new Vector3(0, (leftover / 2), 0));
			
			ratioScale = RATIOX;
		}

		// Each element is first forced to alpha 0, then fades in over 1 s; the delays of 0, 0.5, 1
		// and 1.5 s bring in the logo and buttons in turn.
		LeanTween.alpha(logoRect, 0f, .01f).setEase(LeanTweenType.easeOutQuad);
		LeanTween.alpha(logoRect, 1f, 1f).setEase(LeanTweenType.easeOutQuad).setDelay(0.01f);

		LeanTween.alpha(buttonRect1, 0f, .01f).setEase(LeanTweenType.easeOutQuad);
		LeanTween.alpha(buttonRect1, 1f, 1f).setEase(LeanTweenType.easeOutQuad).setDelay(0.5f);
		
		LeanTween.alpha(buttonRect2, 0f, .01f).setEase(LeanTweenType.easeOutQuad);
		LeanTween.alpha(buttonRect2, 1f, 1f).setEase(LeanTweenType.easeOutQuad).setDelay(1f);
		
		LeanTween.alpha(buttonRect3, 0f, .01f).setEase(LeanTweenType.easeOutQuad);
		LeanTween.alpha(buttonRect3, 1f, 1f).setEase(LeanTweenType.easeOutQuad).setDelay(1.5f);
		
		// The popup parts are hidden at once, so Draw_GUI_Popup draws them transparent until
		// showExitPopup fades them in.
		LeanTween.alpha(popupBG, 0f, .01f).setEase(LeanTweenType.easeOutQuad).setDelay(0f);
		LeanTween.alpha(popupYES, 0f, .01f).setEase(LeanTweenType.easeOutQuad).setDelay(0f);
		LeanTween.alpha(popupNO, 0f, .01f).setEase(LeanTweenType.easeOutQuad).setDelay(0f);
		
	}
	
	void showExitPopup () {
		
		// Buttons fade out one by one, 0.5 s apart, and the popup fades in from 2 s; all of this
		// finishes at 2.6 s.
		LeanTween.alpha(buttonRect1, 0f, .5f).setEase(LeanTweenType.easeOutQuad).setDelay(0.5f);
		
		LeanTween.alpha(buttonRect2, 0f, .5f).setEase(LeanTweenType.easeOutQuad).setDelay(1f);
		
		LeanTween.alpha(buttonRect3, 0f, .5f).setEase(LeanTweenType.easeOutQuad).setDelay(1.5f);

		LeanTween.alpha(popupBG, 1f, .5f).setEase(LeanTweenType.easeOutQuad).setDelay(2f);

		LeanTween.alpha(popupYES, 1f, .5f).setEase(LeanTweenType.easeOutQuad).setDelay(2.05f);

		LeanTween.alpha(popupNO, 1f, .5f).setEase(LeanTweenType.easeOutQuad).setDelay(2.1f);

		time = 2.5f;

		
	}

	void hideExitPopup(){
		LeanTween.alpha(popupBG, 0f, .4f).setEase(LeanTweenType.easeOutQuad).setDelay(0.1f);

		
		// The YES and NO buttons vanish almost at once, and the game buttons then return in
		// reverse order, 3, 2, 1.
		LeanTween.alpha(popupYES, 0f, .1f).setEase(LeanTweenType.easeOutQuad).setDelay(0f);
		
		LeanTween.alpha(popupNO, 0f, .1f).setEase(LeanTweenType.easeOutQuad).setDelay(0f);

		LeanTween.alpha(buttonRect3, 1f, .5f).setEase(LeanTweenType.easeOutQuad).setDelay(0.5f);
		
		LeanTween.alpha(buttonRect2, 1f, .5f).setEase(LeanTweenType.easeOutQuad).setDelay(1f);
		
		LeanTween.alpha(buttonRect1, 1f, .5f).setEase(LeanTweenType.easeOutQuad).setDelay(1.5f);
		// Cleared right away, so the game buttons respond before their fade-back has finished.
		popupShowing = false;
		time = 2.5f;
	}
	
	void Update(){

		time -= Time.deltaTime;

		// The early return also skips the language block below, so a flag choice made during a
		// popup animation is applied once the timer runs out.
		if (time > 0)
			return;

		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(!popupShowing)
			{
				showExitPopup ();
				popupShowing = true;
			}
			else if(popupShowing)
			{
				hideExitPopup();
			}
		}

		if (Input.GetKey (KeyCode.Home)) {
			
			PlayerPrefs.SetInt("ad",0);
		}

		if (Input.GetKey (KeyCode.Menu)) {
			
			PlayerPrefs.SetInt("ad",0);
		}

		// An unset "languageChanged" reads as 0, so the first frame picks the art from the device
		// language and stores 1 (Portuguese), 2 (Spanish) or 3 (English, for any other language).
		if (PlayerPrefs.GetInt ("languageChanged") < 1) {
			if (Application.systemLanguage == SystemLanguage.Portuguese ) {
					bt_sliding = bt_sliding_PT;
					bt_quiz = bt_quiz_PT;
					bt_build = bt_build_PT;
					mainFlag = ptFlag;
				PlayerPrefs.SetInt ("languageChanged", 1);
				}else if (Application.systemLanguage == SystemLanguage.Spanish ) {
					bt_sliding = bt_sliding_ES;
					bt_quiz = bt_quiz_ES;
					bt_build = bt_build_ES;
					mainFlag = esFlag;
				PlayerPrefs.SetInt ("languageChanged", 2);
				}
				else {
					bt_sliding = bt_slidding_UK;
					bt_quiz = bt_quiz_UK;
					bt_build = bt_build_UK;
					mainFlag = enFlag;
					PlayerPrefs.SetInt ("languageChanged", 3);
				}
		} else if (PlayerPrefs.GetInt ("languageChanged") == 1) {
			bt_sliding = bt_sliding_PT;
			bt_quiz = bt_quiz_PT;
			bt_build = bt_build_PT;
			mainFlag = ptFlag;
		} else if (PlayerPrefs.GetInt ("languageChanged") == 2) {
			bt_sliding = bt_sliding_ES;
			bt_quiz = bt_quiz_ES;
			bt_build = bt_build_ES;
			mainFlag = esFlag;
		} else {
			bt_sliding = bt_slidding_UK;
			bt_quiz = bt_quiz_UK;
			bt_build = bt_build_UK;
			mainFlag = enFlag;
		}
	}

	void OnGUI () {
		
		GUI.matrix = S_Aspect_Ratio.Calcula_Matriz();
		
		Draw_GUI_Background();
		GUI.DrawTexture(logoRect.rect, img_logo);
		
		// The button is drawn first, so the art drawn after it (birds, animals) appears on top of
		// it.
		if (GUI.Button (buttonRect1.rect, string.Empty, bt_sliding) && !buttonFlag) {
			// Returning here ends the whole OnGUI pass for that event, so nothing after it is
			// drawn or handled.
			if(popupShowing)
				return;

			buttonFlag = true;	
			audio_manager.Play_Bt_Menu ();
				// The button dims to half alpha over 0.5 s; the completion callback then passes 1
				// as the scene index to Load_Level.
				LeanTween.alpha(buttonRect1, 0.5f, .5f).setEase(LeanTweenType.linear).setOnComplete(Load_Level, 1);
			
		}
		
		GUI.DrawTexture (bird1, img_bird1);
		GUI.DrawTexture (bird2, img_bird2);
		GUI.DrawTexture (animals, img_animals);
		
		if (GUI.Button (buttonRect2.rect, string.Empty, bt_quiz) && !buttonFlag) {
			if(popupShowing)
				return;

			buttonFlag = true;			
			audio_manager.Play_Bt_Menu ();
				LeanTween.alpha(buttonRect2, 0.5f, .5f).setEase(LeanTweenType.linear).setOnComplete(Load_Level, 2);
			
		}
		
		GUI.DrawTexture (bottles, img_bottles);
		
		if (GUI.Button (buttonRect3.rect, string.Empty, bt_build) && !buttonFlag) {
			if(popupShowing)
				return;

			buttonFlag = true;			
			audio_manager.Play_Bt_Menu ();
				LeanTween.alpha(buttonRect3, 0.5f, .5f).setEase(LeanTweenType.linear).setOnComplete(Load_Level, 3);
			
		}
		
		GUI.DrawTexture (planet1, img_planet1);
		GUI.DrawTexture (planet2, img_planet2);
		GUI.DrawTexture (planet3, img_planet3);
		GUI.DrawTexture (planet4, img_planet4);	
		
		GUI.color = Color.white;

		// The flag toggles between the current flag alone and all three flags; picking one stores
		// its code and closes the choice.
		if (showingFlags) {
			if (GUI.Button(ptFlagRect.rect, ptFlag, GUIStyle.none)) {
				PlayerPrefs.SetInt ("languageChanged", 1);
				mainFlag = ptFlag;
				showingFlags = false;
			}
			if (GUI.Button(esFlagRect.rect, esFlag, GUIStyle.none)) {
				PlayerPrefs.SetInt ("languageChanged", 2);
				mainFlag = esFlag;
				showingFlags = false;
			}
			if (GUI.Button(enFlagRect.rect, enFlag, GUIStyle.none)) {
				PlayerPrefs.SetInt ("languageChanged", 3);
				mainFlag = enFlag;
				showingFlags = false;
			}
		} else if (GUI.Button(mainFlagRect.rect, mainFlag, GUIStyle.none)) {
			showingFlags = true;
		}
		
		if (popupShowing) {
			Draw_GUI_Popup();
			
			if (GUI.Button(popupYES.rect, string.Empty, bt_popup_yes) && !buttonFlag) {
				
				Application.Quit();
				
			}	
			
			if (GUI.Button(popupNO.rect, string.Empty, bt_popup_no) && !buttonFlag) {
				
				hideExitPopup ();
				
			}
			
			text.fontSize = 45;
			// The popup text follows the device language, not the stored flag choice.
			if(Application.systemLanguage == SystemLanguage.Portuguese){
				GUI.Label(new Rect(148, 285, 1000, 100), "Sair do Jogo?", text);
			}
			else if(Application.systemLanguage == SystemLanguage.Spanish){
				GUI.Label(new Rect(148, 285, 1000, 100), "¿Salir del juego?", text);
			}
			else{
				GUI.Label(new Rect(148, 285, 1000, 100), "Exit Game?", text);
			}
		}
		
	}
	
	void Draw_GUI_Popup () {
		
		GUI.DrawTexture (popupBG.rect, popupBGTexture);
		GUI.DrawTexture (popupNO.rect, popup_NO);
		GUI.DrawTexture (popupYES.rect, popup_YES);
		
		showRect = true;
		
	}
	
	void Draw_GUI_Background () {
		
		GUI.color = color_Back;
		// The background rectangle runs past the 1280x800 layout on the left and top, tinted by
		// color_Back.
		GUI.DrawTexture (new Rect (-160, -50, 1600, 600), img_background);
		GUI.color = Color.white;
		
	}
	
	void Load_Level (object level) {
		
		// The boxed int comes from the LeanTween completion parameter and is used as a build-order
		// scene index.
		Application.LoadLevel ((int)level);
		
	}
	
	/// <summary>
	/// Like Awake, this releases unused assets and runs a collection when the scene is torn down.
	/// </summary>
	void OnDestroy () {
		
		print("Unloading...");
		Resources.UnloadUnusedAssets();
		print("Collecting...");
		System.GC.Collect();		
		
	}
	
}
