/*
 * Draws and drives the immediate-mode GUI for a multiple-choice quiz, branching on
 * manager.game_state in each OnGUI pass: fading splash screens while loading, a four-button
 * difficulty menu with login, highscore and warning pop-ups, the question screen, the
 * correct/wrong pop-up, and the end screen with an optional ad and final scores. Button presses
 * play a short LeanTween shrink, guarded by buttonFlag. The tween's completion callback asks the
 * manager to switch state through SwitchState, or loads another scene. Awake swaps in Portuguese
 * or Spanish textures before Start builds the LTRect layout from texture sizes, so the language
 * has to be chosen first. The methods share the show* pop-up flags, buttonFlag and animRot, and
 * the ad counter is kept in PlayerPrefs under "ad".
 */
using System.Collections;
using System;
using UnityEngine;

public class s_controlador_qna_gui : MonoBehaviour
{

	public Texture2D black;
	public GUIStyle lb_progress_menu;
	/// <summary>
	/// Base font sizes; each is multiplied by s_controlador_qna.DPIRATIO and truncated to int when
	/// applied to its style, so 40 at a ratio of 1.5 gives 60.
	/// </summary>
	public int correct_font_size = 40;
	public int next_question_font_size = 40;
	public int menu_progress_font_size = 40;
	public int game_num_pergunta_font_size = 40;
	public int end_num_respostas_font_size = 40;
	public int end_pontos_font_size = 20;
	public int game_pergunta_font_size = 40;
	public int game_resposta_font_size = 40;
	public Texture2D splash_back;
	public Texture2D splash_icon;
	/// <summary>
	/// Localized variants. setPortuguese or setSpanish copies them over the unsuffixed fields, and
	/// the drawing code reads only the unsuffixed fields.
	/// </summary>
	public Texture2D splash_icon_PT;
	public Texture2D splash_icon_ES;
	public Texture2D img_valtabex_logo;
	public Texture2D img_logo_menu;
	public Texture2D img_logo_game_C;
	public Texture2D img_logo_game_B;
	public Texture2D img_logo_game_A;
	public Texture2D img_logo_game_S;
	/// <summary>
	/// Chosen in each Draw_Game call from the active difficulty.
	/// </summary>
	private Texture2D img_logo_game_aux;
	private Texture2D img_game_nivel_aux;
	public Texture2D bt_menu_difficulty_C;
	public Texture2D bt_menu_difficulty_C_PT;
	public Texture2D bt_menu_difficulty_C_ES;
	public Texture2D bt_menu_difficulty_B;
	public Texture2D bt_menu_difficulty_B_PT;
	public Texture2D bt_menu_difficulty_B_ES;
	public Texture2D bt_menu_difficulty_A;
	public Texture2D bt_menu_difficulty_A_PT;
	public Texture2D bt_menu_difficulty_A_ES;
	public Texture2D bt_menu_difficulty_S;
	public Texture2D bt_menu_difficulty_S_PT;
	public Texture2D bt_menu_difficulty_S_ES;

	public Texture2D img_splash_difficulty_C;
	public Texture2D img_splash_difficulty_B;
	public Texture2D img_splash_difficulty_A;
	public Texture2D img_splash_difficulty_S;

	public GUIStyle bt_menu_difficulty;
	public GUIStyle lb_end_points;
	public GUIStyle lb_game_question;
	public GUIStyle lb_dino_font;
	public GUIStyle bt_game_answer;
	public GUIStyle bt_game_next_correct;
	public GUIStyle bt_game_next_wrong;
	public GUIStyle bt_game_back;
	public GUIStyle lb_game_num_pergunta;
	public GUIStyle lb_game_dif;
	public Texture2D img_game_popup_background;
	public Texture2D img_game_popup_shadow2;
	public Texture2D img_game_popup_icon_correct;
	public Texture2D img_game_popup_icon_wrong;
	public Texture2D img_game_nivel_C;
	public Texture2D img_game_nivel_C_PT;
	public Texture2D img_game_nivel_C_ES;
	public Texture2D img_game_nivel_B;
	public Texture2D img_game_nivel_B_PT;
	public Texture2D img_game_nivel_B_ES;
	public Texture2D img_game_nivel_A;
	public Texture2D img_game_nivel_A_PT;
	public Texture2D img_game_nivel_A_ES;
	public Texture2D img_game_nivel_S;
	public Texture2D img_game_nivel_S_PT;
	public Texture2D img_game_nivel_S_ES;
	public Texture2D img_game_num_pergunta_C;
	public Texture2D img_game_num_pergunta_B;
	public Texture2D img_game_num_pergunta_A;
	public Texture2D img_game_num_pergunta_S;
	public Texture2D bt_answer_C;
	public Texture2D bt_answer_B;
	public Texture2D bt_answer_A;
	public Texture2D bt_answer_S;
	/// <summary>
	/// Source of game_state, the current level, user data and highscores; every state change here
	/// is requested from it through SwitchState.
	/// </summary>
	public s_controlador_qna manager;
	public Texture2D img_end_points;
	/// <summary>
	/// Picks the text, colour, icon and next-button style of the Answered pop-up.
	/// </summary>
	public bool answered_correct;

	/// <summary>
	/// Rects that LeanTween fades, moves and scales; drawing reads their .rect in each pass, so the
	/// tweened position and size show up.
	/// </summary>
	private LTRect backRect;
	
	private LTRect menu_logo_Rect;
	private LTRect loading_menu_back_Rect;
	private LTRect loading_menu_icon_Rect;
	private LTRect loading_game_back_Rect;
	private LTRect loading_game_icon_Rect;
	private LTRect menu_bt1_Rect;
	private LTRect menu_bt2_Rect;
	private LTRect menu_bt3_Rect;
	private LTRect menu_bt4_Rect;
	private LTRect game_bt_next;
	private LTRect loading_game_dif1_Rect;
	private LTRect end_shadow_Rect;

	private LTRect answer_Rect;
	private LTRect answer_icon_Rect;

	private GameObject background_Parent;
	public GameObject back_tile_prefab;

	/// <summary>
	/// Set on the first press of a tweened button, so further presses during the 0.25 s press tween
	/// are ignored; Reset_Menu_Buttons and each pop-up clear it.
	/// </summary>
	private bool buttonFlag = false;
	public Color color_back;
	public Color colortest;
	
	/// <summary>
	/// Rotation in degrees of the end-screen shadow, advanced by Animate_Victory and kept between 0
	/// and 360.
	/// </summary>
	private float animRot = 0f;

	private bool showLogin = false;
	private bool showScores = false;
	private bool showWarning = false;
	public bool showLoading = false;
	/// <summary>
	/// Difficulty held while the not-logged-in warning is open, so that the warning's OK button can
	/// load it.
	/// </summary>
	private Nivel_QnA level_to_load;
	private bool showFinalScores = false;
	/// <summary>
	/// True from the moment an ad is shown until waitForAd or a resume from pause finishes the
	/// round; whichever runs first clears it, which turns the other into a no-op.
	/// </summary>
	private bool adShowing = false;
	private string username = string.Empty;
	private string email = string.Empty;
	public GUIStyle bt_login;
	public GUIStyle bt_score;
	public GUIStyle bt_menu_cancel;
	public GUIStyle bt_menu_ok;
	private LTRect buttonLoginRect;
	private LTRect buttonScoreRect;
	public Texture2D img_pop_back;
	public GUIStyle lb_pop_text;
	public GUIStyle lb_text_input;

	/// <summary>
	/// Seconds shown by the question timer through Parse_Time; OnGUI sets it to zero on every pass
	/// through the difficulty menu.
	/// </summary>
	public float counter_clock;
	public GUIStyle lb_timer;



	/// <summary>
	/// Copies the Portuguese textures over the defaults. The splash icon also replaces the four
	/// in-game logos and both pop-up icons, so all of those show the same image.
	/// </summary>
	public void setPortuguese()
	{
		bt_menu_difficulty_C = bt_menu_difficulty_C_PT;
		bt_menu_difficulty_B = bt_menu_difficulty_B_PT;
		bt_menu_difficulty_A = bt_menu_difficulty_A_PT;
		bt_menu_difficulty_S = bt_menu_difficulty_S_PT;
		
		img_game_nivel_C = img_game_nivel_C_PT;
		img_splash_difficulty_C = img_game_nivel_C_PT;
		img_game_nivel_B = img_game_nivel_B_PT;
		img_splash_difficulty_B = img_game_nivel_B_PT;
		img_game_nivel_A = img_game_nivel_A_PT;
		img_splash_difficulty_A = img_game_nivel_A_PT;
		img_game_nivel_S = img_game_nivel_S_PT;
		img_splash_difficulty_S = img_game_nivel_S_PT;
		
		splash_icon = splash_icon_PT;
		img_logo_menu = splash_icon_PT;
		
		img_logo_game_C = splash_icon;
		img_logo_game_B = splash_icon;
		img_logo_game_A = splash_icon;
		img_logo_game_S = splash_icon;
		
		img_game_popup_icon_correct = splash_icon;
		img_game_popup_icon_wrong = splash_icon;
	}
	
	/// <summary>
	/// Same mapping as setPortuguese, using the Spanish textures.
	/// </summary>
	public void setSpanish()
	{
		bt_menu_difficulty_C = bt_menu_difficulty_C_ES;
		bt_menu_difficulty_B = bt_menu_difficulty_B_ES;
		bt_menu_difficulty_A = bt_menu_difficulty_A_ES;
		bt_menu_difficulty_S = bt_menu_difficulty_S_ES;
		
		img_game_nivel_C = img_game_nivel_C_ES;
		img_splash_difficulty_C = img_game_nivel_C_ES;
		img_game_nivel_B = img_game_nivel_B_ES;
		img_splash_difficulty_B = img_game_nivel_B_ES;
		img_game_nivel_A = img_game_nivel_A_ES;
		img_splash_difficulty_A = img_game_nivel_A_ES;
		img_game_nivel_S = img_game_nivel_S_ES;
		img_splash_difficulty_S = img_game_nivel_S_ES;
		
		splash_icon = splash_icon_ES;
		img_logo_menu = splash_icon;
		
		img_logo_game_C = splash_icon;
		img_logo_game_B = splash_icon;
		img_logo_game_A = splash_icon;
		img_logo_game_S = splash_icon;
		
		img_game_popup_icon_correct = splash_icon;
		img_game_popup_icon_wrong = splash_icon;
	}

	/// <summary>
	/// Awake runs before Start, so the localized splash_icon is already in place when Start sizes
	/// loading_menu_icon_Rect from it. A stored "languageChanged" of 1 or 2 forces Portuguese or
	/// Spanish. Below 1, which includes a missing key because GetInt then returns 0, the system
	/// language decides. Any other value keeps the default textures.
	/// </summary>
	public void Awake()
	{
		if(PlayerPrefs.GetInt("languageChanged") < 1)
		{
			if(Application.systemLanguage == SystemLanguage.Portuguese)
			{
				setPortuguese();
			}
			else if(Application.systemLanguage == SystemLanguage.Spanish)
			{
				setSpanish();
			}
		}
		else if(PlayerPrefs.GetInt("languageChanged") == 1)
		{
			setPortuguese();
		}
		else if(PlayerPrefs.GetInt("languageChanged") == 2)
		{
			setSpanish();
		}
	}
	/// <summary>
	/// All coordinates are in the virtual GUI space that OnGUI scales by ratioScale and offsets by
	/// aspectCorrect.
	/// </summary>
	void Start ()
	{
		backRect = new LTRect(18, 652, 128, 128);

		answer_Rect = new LTRect(125, 139, img_game_popup_background.width, img_game_popup_background.height);
		answer_icon_Rect = new LTRect(301, 78, 728, 291);
		
		loading_menu_back_Rect = new LTRect(388, 560, splash_back.width, splash_back.height);
		// The icon is drawn at 1.25 times its texture size, with its left edge at x 0.
		loading_menu_icon_Rect = new LTRect(0, 100, splash_icon.width * 1.25f, splash_icon.height * 1.25f);

		loading_game_back_Rect = new LTRect(388, 560, splash_back.width, splash_back.height);
		loading_game_icon_Rect = new LTRect(894, 18, 385, 157);
		loading_game_dif1_Rect = new LTRect(128, 272, 1024, 256);

		menu_logo_Rect = new LTRect(172, -19, 860, 345);
		
		// Starting transparent lets the tweens below fade the splash in from nothing.
		loading_menu_back_Rect.alpha = 0;
		loading_menu_icon_Rect.alpha = 0;

		menu_bt1_Rect = new LTRect(83, 351, 256, 256);
		menu_bt2_Rect = new LTRect(369, 351, 256, 256);
		menu_bt3_Rect = new LTRect(653, 351, 256, 256);
		menu_bt4_Rect = new LTRect(940, 351, 256, 256);
		game_bt_next = new LTRect(854, 468, 256, 256);

		buttonLoginRect = new LTRect(889, 652, 256, 128);
		buttonScoreRect = new LTRect(1152, 652, 128, 128);

		
		// Fades in over 0.5 s; the second pair waits 1.5 s, so the splash is fully visible from
		// 0.5 s to 1.5 s and gone at 2 s.
		LeanTween.alpha(loading_menu_back_Rect, 1, 0.5f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(loading_menu_icon_Rect, 1, 0.5f).setEase(LeanTweenType.easeInOutQuad);
		
		LeanTween.alpha(loading_menu_back_Rect, 0, 0.5f).setDelay(1.5f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(loading_menu_icon_Rect, 0, 0.5f).setDelay(1.5f).setEase(LeanTweenType.easeInOutQuad);

		
		Camera.main.backgroundColor = new Color(203 / 255f, 209 / 255f, 147 / 255f);
		
		// Shadow behind the end pop-up; Draw_PopUp spins it about its centre.
		end_shadow_Rect = new LTRect(-286, -526, img_game_popup_shadow2.width, img_game_popup_shadow2.height);
		Build_Background();
	}

	/// <summary>
	/// Fades the answer pop-up and its icon from 0 to 1 over 0.5 s.
	/// </summary>
	public void Animate_Pop_Up()
	{
		answer_Rect.alpha = 0;
		
		answer_icon_Rect.alpha = 0;
		
		LeanTween.alpha(answer_Rect, 1, 0.5f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(answer_icon_Rect, 1, 0.5f).setEase(LeanTweenType.easeInOutQuad);
	}

	/// <summary>
	/// The logo fades in over 1 s, and each difficulty button gets its own random delay of 0 to 1
	/// s, so the four appear in a random order.
	/// </summary>
	public void Animate_Menu()
	{
		menu_logo_Rect.alpha = 0;
		
		menu_bt1_Rect.alpha = 0;
		menu_bt2_Rect.alpha = 0;
		menu_bt3_Rect.alpha = 0;
		menu_bt4_Rect.alpha = 0;
		
		LeanTween.alpha(menu_logo_Rect, 1, 1f).setDelay(0.01f).setEase(LeanTweenType.easeInOutQuad);

		LeanTween.alpha(menu_bt1_Rect, 1, 1f).setDelay(UnityEngine.Random.Range(0f,1f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(menu_bt2_Rect, 1, 1f).setDelay(UnityEngine.Random.Range(0f,1f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(menu_bt3_Rect, 1, 1f).setDelay(UnityEngine.Random.Range(0f,1f)).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(menu_bt4_Rect, 1, 1f).setDelay(UnityEngine.Random.Range(0f,1f)).setEase(LeanTweenType.easeInOutQuad);
	}

	/// <summary>
	/// Creates one background tile under a new parent object, scaled to the screen ratio with a 15%
	/// margin and tinted color_back, then scrolls its texture through Animate_Background.
	/// </summary>
	private void Build_Background()
	{
		background_Parent = new GameObject("Back_Parent");
		
		GameObject new_back = Instantiate(back_tile_prefab) as GameObject;
		// The factor multiplies the prefab's own scale: a prefab scale of 1 at ratioScale 0.8
		// becomes 0.92.
		new_back.transform.localScale = new Vector3(s_controlador_qna.ratioScale * new_back.transform.localScale.x * 1.15f, s_controlador_qna.ratioScale * new_back.transform.localScale.y * 1.15f, 1);
		new_back.transform.position = Vector3.zero;
		new_back.transform.position = new Vector3(new_back.transform.position.x, new_back.transform.position.y, 0);
		new_back.transform.parent = background_Parent.transform;
		new_back.renderer.material.color = color_back;
		StartCoroutine(Animate_Background(new_back.renderer.material));
	}

	/// <summary>
	/// Advances animRot by 3 degrees per second while the manager stays in End, yielding once per
	/// frame and wrapping past 360. It then resets animRot to 0, so the next end screen starts
	/// upright.
	/// </summary>
	public IEnumerator Animate_Victory()
	{
		while(manager.game_state == Estado_de_Jogo_QnA.End)
		{
			animRot += Time.deltaTime * 3;
			if(animRot > 360)
			{
				animRot -= 360;
			}
			yield return 0;
		}
		animRot = 0f;
	}

	/// <summary>
	/// Moves the texture diagonally by deltaTime/35 per axis each frame, so one full texture width
	/// takes 35 seconds. Both axes grow equally, so resetting when x reaches 1 also resets y. The
	/// loop has no exit.
	/// </summary>
	IEnumerator Animate_Background(Material material)
	{
		while (true)
		{
			material.mainTextureOffset += new Vector2(Time.deltaTime / 35, Time.deltaTime / 35);
			if(material.mainTextureOffset.x >= 1)
			{
				material.mainTextureOffset = Vector2.zero;
			}
			yield return 0;
		}
	}

	/// <summary>
	/// Same pattern as the start splash (0.5 s in, 1.5 s delay, 0.5 s out), applied to the
	/// level-loading backdrop, icon and difficulty banner drawn in Loading_Playing.
	/// </summary>
	public void Animate_Loading()
	{
		loading_game_back_Rect.alpha = 0;
		loading_game_icon_Rect.alpha = 0;
		loading_game_dif1_Rect.alpha = 0;

		LeanTween.alpha(loading_game_back_Rect, 1, 0.5f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(loading_game_icon_Rect, 1, 0.5f).setEase(LeanTweenType.easeInOutQuad);

		LeanTween.alpha(loading_game_back_Rect, 0, 0.5f).setDelay(1.5f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(loading_game_icon_Rect, 0, 0.5f).setDelay(1.5f).setEase(LeanTweenType.easeInOutQuad);

		LeanTween.alpha(loading_game_dif1_Rect, 1, 0.5f).setEase(LeanTweenType.easeInOutQuad);
		LeanTween.alpha(loading_game_dif1_Rect, 0, 0.5f).setDelay(1.5f).setEase(LeanTweenType.easeInOutQuad);
	}

	/// <summary>
	/// A player who has not logged in is warned first; the warning's OK loads level_to_load.
	/// </summary>
	private void Choose_Level(object param)
	{
		level_to_load = (Nivel_QnA)param;
		// A userID of -1 is the not-logged-in case. The buttons are reset before the warning
		// opens, so the pressed button sits at full size behind it.
		if(manager.userID == -1)
		{
			Reset_Menu_Buttons();
			showWarning = true;
		}
		else
		{
			Load_Game_Level(param);
		}
	}

	/// <summary>
	/// Asks the manager to enter Loading_Playing with the chosen difficulty as the argument, then
	/// restores the pressed button's rect.
	/// </summary>
	private void Load_Game_Level(object param)
	{
		StartCoroutine(manager.SwitchState(Estado_de_Jogo_QnA.Loading_Playing, param));
		Reset_Menu_Buttons();
	}

	/// <summary>
	/// Rebuilds the rects that the press tweens shrink and move, restoring their full size and
	/// position, and re-arms buttonFlag. The login and score rects are never tweened, so they are
	/// not listed here.
	/// </summary>
	private void Reset_Menu_Buttons()
	{
		buttonFlag = false;

		backRect = new LTRect(18, 652, 128, 128);

		menu_bt1_Rect = new LTRect(83, 351, 256, 256);
		menu_bt2_Rect = new LTRect(369, 351, 256, 256);
		menu_bt3_Rect = new LTRect(653, 351, 256, 256);
		menu_bt4_Rect = new LTRect(940, 351, 256, 256);
		game_bt_next = new LTRect(854, 468, 256, 256);
	}

	private void Update()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			// While the Home key is held on Android, the ad counter is cleared, so the next end
			// screen starts the ad sequence from the beginning.
			if(Input.GetKey(KeyCode.Home))
			{
				PlayerPrefs.SetInt("ad", 0);

			}
		}
	}

	/// <summary>
	/// Unity can call this several times per frame, once per GUI event, so the drawing and button
	/// checks below may run more than once per frame. Each block tests game_state on its own.
	/// </summary>
	private void OnGUI()
	{		
		// Everything below uses fixed virtual coordinates; this matrix scales them uniformly by
		// ratioScale and shifts them by aspectCorrect to fit the screen.
		GUI.matrix = Matrix4x4.TRS(s_controlador_qna.aspectCorrect, Quaternion.identity, new Vector3(s_controlador_qna.ratioScale, s_controlador_qna.ratioScale, 1));
		
		if(manager.game_state == Estado_de_Jogo_QnA.Loading_Start)
		{
			GUI.DrawTexture(loading_menu_back_Rect.rect, splash_back);
			GUI.DrawTexture(loading_menu_icon_Rect.rect, splash_icon);
			GUI.DrawTexture(new Rect(1000, 7, 282, 140), img_valtabex_logo);
		}
		
		if(manager.game_state == Estado_de_Jogo_QnA.Loading_Playing)
		{

			// The difficulty banner is drawn before the backdrop, so splash_back paints over it
			// where they overlap.
			switch(manager.nivel.dificuldade)
			{
			case(Nivel_QnA.C):
				GUI.DrawTexture(loading_game_dif1_Rect.rect, img_splash_difficulty_C);
				break;
			case(Nivel_QnA.B):
				GUI.DrawTexture(loading_game_dif1_Rect.rect, img_splash_difficulty_B);
				break;
			case(Nivel_QnA.A):
				GUI.DrawTexture(loading_game_dif1_Rect.rect, img_splash_difficulty_A);
				break;
			case(Nivel_QnA.S):
				GUI.DrawTexture(loading_game_dif1_Rect.rect, img_splash_difficulty_S);
				break;
			}

			GUI.DrawTexture(loading_game_back_Rect.rect, splash_back);
			GUI.DrawTexture(new Rect(1000, 7, 282, 140), img_valtabex_logo);
		}
		
		if(manager.game_state == Estado_de_Jogo_QnA.Difficulty)
		{
			counter_clock = 0f;


			// Any open pop-up disables the menu underneath; each pop-up method turns GUI.enabled
			// back on for its own controls.
			if(showLogin || showScores || showFinalScores || showWarning || showLoading)
			{
				GUI.enabled = false;
			}
			else
			{
				GUI.enabled = true;
			}

			GUI.DrawTexture(menu_logo_Rect.rect, img_logo_menu);
			GUI.DrawTexture(new Rect(1000, 7, 282, 140), img_valtabex_logo);

			lb_progress_menu.fontSize = (int)(menu_progress_font_size * s_controlador_qna.DPIRATIO);
			
			// All four buttons share one style, so its background is swapped to the right texture
			// just before each Button call.
			bt_menu_difficulty.normal.background = bt_menu_difficulty_C;
			if(GUI.Button(menu_bt1_Rect.rect, string.Empty, bt_menu_difficulty))
			{
				if(!buttonFlag)
				{
					manager.Play_Bt_Menu();
					// The chosen difficulty also fixes the answer-button texture that Draw_Game
					// uses later.
					bt_game_answer.normal.background = bt_answer_C;
					buttonFlag = true;
					// Shrinking to 75% while moving the origin by 12.5% of the size keeps the
					// button centred: 83,351,256,256 ends as 115,383,192,192. Choose_Level runs
					// with the difficulty when the move finishes.
					LeanTween.scale(menu_bt1_Rect, new Vector2(menu_bt1_Rect.width, menu_bt1_Rect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
					LeanTween.move(menu_bt1_Rect, new Vector2(menu_bt1_Rect.rect.x  + menu_bt1_Rect.rect.width * 0.125f, menu_bt1_Rect.rect.y + menu_bt1_Rect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(Choose_Level, Nivel_QnA.C);
				}
			}

			bt_menu_difficulty.normal.background = bt_menu_difficulty_B;
			if(GUI.Button(menu_bt2_Rect.rect, string.Empty, bt_menu_difficulty))
			{
				if(!buttonFlag)
				{
					manager.Play_Bt_Menu();
					bt_game_answer.normal.background = bt_answer_B;
					buttonFlag = true;
					LeanTween.scale(menu_bt2_Rect, new Vector2(menu_bt2_Rect.width, menu_bt2_Rect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
					LeanTween.move(menu_bt2_Rect, new Vector2(menu_bt2_Rect.rect.x  + menu_bt2_Rect.rect.width * 0.125f, menu_bt2_Rect.rect.y + menu_bt2_Rect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(Choose_Level, Nivel_QnA.B);
				}
			}

			bt_menu_difficulty.normal.background = bt_menu_difficulty_A;
			if(GUI.Button(menu_bt3_Rect.rect, string.Empty, bt_menu_difficulty))
			{
				if(!buttonFlag)
				{
					manager.Play_Bt_Menu();
					bt_game_answer.normal.background = bt_answer_A;
					buttonFlag = true;
					LeanTween.scale(menu_bt3_Rect, new Vector2(menu_bt3_Rect.width, menu_bt3_Rect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
					LeanTween.move(menu_bt3_Rect, new Vector2(menu_bt3_Rect.rect.x  + menu_bt3_Rect.rect.width * 0.125f, menu_bt3_Rect.rect.y + menu_bt3_Rect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(Choose_Level, Nivel_QnA.A);
				}
			}

			bt_menu_difficulty.normal.background = bt_menu_difficulty_S;
			if(GUI.Button(menu_bt4_Rect.rect, string.Empty, bt_menu_difficulty))
			{
				if(!buttonFlag)
				{
					manager.Play_Bt_Menu();
					bt_game_answer.normal.background = bt_answer_S;
					buttonFlag = true;
					LeanTween.scale(menu_bt4_Rect, new Vector2(menu_bt4_Rect.width, menu_bt4_Rect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
					LeanTween.move(menu_bt4_Rect, new Vector2(menu_bt4_Rect.rect.x  + menu_bt4_Rect.rect.width * 0.125f, menu_bt4_Rect.rect.y + menu_bt4_Rect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(Choose_Level, Nivel_QnA.S);
				}
			}

			if(GUI.Button(backRect.rect, string.Empty, bt_game_back))
			{
				manager.Play_Bt_Back();
				LeanTween.scale(backRect, new Vector2(backRect.width, backRect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
				PlayerPrefs.SetInt("InGame", 1);
				// The PlayerPrefs flag is written immediately, but the scene switch waits for the
				// press tween to finish.
				LeanTween.move(backRect, new Vector2(backRect.rect.x  + backRect.rect.width * 0.125f, backRect.rect.y + backRect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(OnComplete_LoadLevel,"cena_menu_minijogos");
			}
			if(GUI.Button(buttonLoginRect.rect, string.Empty, bt_login))
			{
				manager.Play_Bt_Menu();
				showLogin = true;
			}
			// The score button is enabled only when the manager holds a non-empty username; this
			// assignment replaces whatever the pop-up check above set.
			GUI.enabled = manager.username != string.Empty;
			if(GUI.Button(buttonScoreRect.rect, string.Empty, bt_score))
			{
				manager.Play_Bt_Menu();
				showScores = true;
				// Requests the top 5 scores for this quiz. ShowScore draws whatever
				// manager.highscores holds on each pass.
				StartCoroutine(manager.Get_Highscores(manager.quiz_name, 5));
			}

			if(showLogin || showScores || showWarning)
			{
				GUI.enabled = false;
			}
			else
			{
				GUI.enabled = true;
			}

			// Pop-ups are drawn after the menu so they sit on top of it.
			if(showLogin) ShowLogin();
			if(showScores) ShowScore();
			if(showWarning) ShowWarning();
			if(showFinalScores) ShowFinalScores();
			if(showLoading) ShowLoading();
		}
		
		if(manager.game_state == Estado_de_Jogo_QnA.Playing)
		{
			Draw_Game();
		}
		
		if(manager.game_state == Estado_de_Jogo_QnA.Answered)
		{
			// The question screen is drawn behind the pop-up with GUI disabled, so its answer and
			// back buttons cannot be pressed.
			GUI.enabled = false;
			GUI.color = new Color(1,1,1,2);
			Draw_Game();
			GUI.enabled = true;

			Draw_PopUp();
			
			lb_dino_font.fontSize = (int)(correct_font_size * s_controlador_qna.DPIRATIO);
			
			string textToDisplay = string.Empty;
			Color textColor;
			// The text follows only the stored choice (1 Portuguese, 2 Spanish, otherwise
			// English), even when Awake picked the textures from the system language.
			if(answered_correct)
			{
				textColor = new Color(0, 0.4f, 0.2f, 1f);
				if(PlayerPrefs.GetInt("languageChanged") == 1)
				{
					textToDisplay = "Correto!";
				}
				else if(PlayerPrefs.GetInt("languageChanged") == 2)
				{
					textToDisplay = "¡Correcto!";
				}
				else
				{
					textToDisplay = "Correct!";
				}
			}
			else
			{
				textColor = new Color(1, 0, 0, 1);
				if(PlayerPrefs.GetInt("languageChanged") == 1)
				{
					textToDisplay = "Errado!";
				}
				else if(PlayerPrefs.GetInt("languageChanged") == 2)
				{
					textToDisplay = "¡Errado!";
				}
				else
				{
					textToDisplay = "Wrong!";
				}
			}
			lb_dino_font.normal.textColor = textColor;
			GUI.Label(new Rect(390 + 15, 351 + 15, 500, 100), textToDisplay, lb_dino_font);
			
			// Both branches tween the next button and then return to Playing with a null argument;
			// they differ only in the button style.
			if(answered_correct)
			{
				if(GUI.Button(game_bt_next.rect, string.Empty, bt_game_next_correct))
				{
					if(!buttonFlag)
					{
						manager.Play_Bt_Next();
						buttonFlag = true;
						LeanTween.scale(game_bt_next, new Vector2(game_bt_next.width, game_bt_next.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
						LeanTween.move(game_bt_next, new Vector2(game_bt_next.rect.x  + game_bt_next.rect.width * 0.125f, game_bt_next.rect.y + game_bt_next.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(OnComplete_SwitchState, new object[]{Estado_de_Jogo_QnA.Playing, null});
					}
				}
			}
			else
			{
				if(GUI.Button(game_bt_next.rect, string.Empty, bt_game_next_wrong))
				{
					if(!buttonFlag)
					{
						manager.Play_Bt_Next();
						buttonFlag = true;
						LeanTween.scale(game_bt_next, new Vector2(game_bt_next.width, game_bt_next.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
						LeanTween.move(game_bt_next, new Vector2(game_bt_next.rect.x + game_bt_next.rect.width * 0.125f, game_bt_next.rect.y + game_bt_next.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(OnComplete_SwitchState, new object[]{Estado_de_Jogo_QnA.Playing, null});
					}
				}
			}
		}
		
		if(manager.game_state == Estado_de_Jogo_QnA.End)
		{
			GUI.enabled = false;
			GUI.color = new Color(1,1,1,2);
			Draw_Game();

			// GUI stays disabled under an open pop-up; otherwise it is re-enabled for the next
			// button.
			if(showLogin || showScores || showFinalScores)
			{
				GUI.enabled = false;
			}
			else
			{
				GUI.enabled = true;
			}

			Draw_PopUp();
			
			GUI.DrawTexture(new Rect(535, 466, 256, 128), img_end_points);
			GUI.color = Color.white;
			
			lb_end_points.fontSize = (int)(end_num_respostas_font_size * s_controlador_qna.DPIRATIO);
			lb_end_points.normal.textColor = new Color((153/255f), (203/255f), (51/255f), 1);
			
			// Correct answers are shown out of a fixed 10.
			GUI.Label(new Rect(566, 462, 200, 100), manager.nivel.total_certas + "/10", lb_end_points);
			// The points line appears only when the level scored points, and it shows
			// manager.total_pontos.
			if(manager.nivel.pontos != 0)
			{
				GUI.Label(new Rect(566, 512, 200, 100), manager.total_pontos + " points", lb_end_points);
			}
			
			// The title font is 25 smaller than the result text, so 40 gives 15 before DPI
			// scaling.
			lb_dino_font.fontSize = (int)((correct_font_size - 25) * s_controlador_qna.DPIRATIO);
			lb_dino_font.normal.textColor = new Color(0, 0.4f, 0.2f, 1f);
			if(PlayerPrefs.GetInt("languageChanged") == 1)
			{
				GUI.Label(new Rect(400, 351, 500, 100), "Parabéns!", lb_dino_font);
			}
			else if(PlayerPrefs.GetInt("languageChanged") == 2)
			{
				GUI.Label(new Rect(400, 351, 500, 100), "¡Felicitaciones!", lb_dino_font);
			}
			else
			{
				GUI.Label(new Rect(400, 351, 500, 100), "Congratulations!", lb_dino_font);
			}
			if(GUI.Button(game_bt_next.rect, string.Empty, bt_game_next_correct))
			{				
				if(!buttonFlag)
				{
					LeanTween.scale(game_bt_next, new Vector2(game_bt_next.width, game_bt_next.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
					LeanTween.move(game_bt_next, new Vector2(game_bt_next.rect.x + game_bt_next.rect.width * 0.125f, game_bt_next.rect.y + game_bt_next.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic);
				
 
					
					// Outside Android and iPhone no ad is considered: the game returns straight to
					// the difficulty menu, and return ends this OnGUI pass.
					if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
					{
						OnComplete_SwitchState(new object[]{Estado_de_Jogo_QnA.Difficulty, null});
						return;
					}
					
					
					// The "ad" value counts finished rounds: a missing key starts at 0, and the
					// stored value is the read value plus one. Rounds 1 to 3 store 1, 2 and 3 and
					// may show an ad; round 4 stores 4 and shows none. After that, 4 or more is
					// replaced by Random.Range(1, 9), which gives 1 to 8, so an ad shows only on a
					// draw of 1 or 2, and counting resumes from 2 or 3.
					int number;
					if(PlayerPrefs.HasKey("ad"))
					{
						number = PlayerPrefs.GetInt("ad");

						if(number >= 4)
						{
							number = UnityEngine.Random.Range(1, 9);
						}
					}
					else
					{
						number = 0;
					}
					
					PlayerPrefs.SetInt("ad", ++number);
					
					// An ad needs a local-area connection, which Unity reports for Wi-Fi, and a
					// counter below 4. waitForAd finishes the round after 3 seconds unless a
					// resume from pause does it first.
					if(Application.internetReachability.Equals(NetworkReachability.ReachableViaLocalAreaNetwork) && number < 4)
					{
						adShowing = true;
						AdBuddizBinding.ShowAd();
						StartCoroutine(waitForAd(3));
					}
					else
					{
						// Without an ad the round ends at once: a logged-in player sees the final
						// scores, and anyone else returns to the difficulty menu.
						adShowing = false;
						manager.Play_Bt_Next();
						buttonFlag = true;
						
						if(manager.userID != -1)
						{
							showFinalScores = true;
						}
						else
						{
							OnComplete_SwitchState(new object[]{Estado_de_Jogo_QnA.Difficulty, null});
						}
					}
				}
			}
			
			if(showFinalScores)
			{
				ShowFinalScores();
			}
			if(showLoading) ShowLoading();
		}
	}
	
	private void OnApplicationQuit()
	{
		// Clears the ad counter and stores a "quited" flag of 1.
		PlayerPrefs.SetInt("ad", 0);
		PlayerPrefs.SetInt("quited", 1);
	}
	
	/// <summary>
	/// On resume, if an ad was showing, finishes the round the same way waitForAd does; clearing
	/// adShowing first keeps waitForAd from repeating it. The pause itself does nothing.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
		}
		else
		{
			if(adShowing)
			{
				adShowing = false;
				manager.Play_Bt_Next();
				buttonFlag = true;
				
				if(manager.userID != -1)
				{
					showFinalScores = true;
				}
				else
				{
					OnComplete_SwitchState(new object[]{Estado_de_Jogo_QnA.Difficulty, null});
				}
			}
		}
	}
	
	/// <summary>
	/// Ends the ad wait after the given number of seconds, in case no pause-and-resume occurs
	/// around the ad.
	/// </summary>
	IEnumerator waitForAd(float time)
	{
		yield return new WaitForSeconds(time);
		// A resume after the ad has already finished the round.
		if(!adShowing) yield break;
		
		adShowing = false;
		manager.Play_Bt_Next();
		buttonFlag = true;
		
		if(manager.userID != -1)
		{
			showFinalScores = true;
		}
		else
		{
			OnComplete_SwitchState(new object[]{Estado_de_Jogo_QnA.Difficulty, null});
		}
	}

	/// <summary>
	/// Login form drawn while showLogin is set, over a dimmed full-screen overlay; the name is
	/// capped at 14 characters and the e-mail at 30. OK passes both strings to manager.Save_User as
	/// a coroutine. Cancel only closes the form and keeps what was typed.
	/// </summary>
	private void ShowLogin()
	{
		GUI.enabled = true;
		buttonFlag = false;

		GUI.color = new Color(1,1,1,0.85f);
		GUI.DrawTexture(new Rect(-160, -100, 1600, 1035), black);
		GUI.color = new Color(1,1,1,1f);

		GUI.DrawTexture(new Rect(133, 114, 1024, 512), img_pop_back);

		GUI.DrawTexture(new Rect(220, 162, 256, 128), bt_login.normal.background);

		GUI.Label(new Rect(342, 300, 300, 100), "Nome:", lb_pop_text);
		// lb_text_input is shared, so its font size is set just before each field: 30 for the
		// name, 23 for the e-mail.
		lb_text_input.fontSize = 30;
		username = GUI.TextField(new Rect(513, 290, 512, 64), username, 14, lb_text_input);

		GUI.Label(new Rect(342, 365, 300, 100), "E-mail:", lb_pop_text);
		lb_text_input.fontSize = 23;
		email = GUI.TextField(new Rect(513, 366, 512, 64), email, 30, lb_text_input);

		if(GUI.Button(new Rect(954, 496, 128, 128), string.Empty, bt_menu_ok))
		{
			showLogin = false;
			manager.Play_Bt_Menu();
			StartCoroutine(manager.Save_User(username, email));
		}
		
		if(GUI.Button(new Rect(165, 496, 128, 128), string.Empty, bt_menu_cancel))
		{
			showLogin = false;
			manager.Play_Bt_No();

		}
	}

	/// <summary>
	/// Loading notice over the dimmed screen; its cancel button is the only thing here that clears
	/// showLoading.
	/// </summary>
	private void ShowLoading()
	{
		GUI.enabled = true;
		buttonFlag = false;
		
		GUI.color = new Color(1,1,1,0.85f);
		GUI.DrawTexture(new Rect(-160, -50, 1600, 900), black);
		GUI.color = new Color(1,1,1,1f);
		
		GUI.DrawTexture(new Rect(133, 114, 1024, 512), img_pop_back);

		GUI.Label(new Rect(248, 292, 500, 200), "A carregar. Por favor aguarde...", lb_pop_text);

		if(GUI.Button(new Rect(954, 496, 128, 128), string.Empty, bt_menu_cancel))
		{
			showLoading = false;
			manager.Play_Bt_No();		
		}
	}

	/// <summary>
	/// Lists up to five entries from manager.highscores, each split on ';' into name and points.
	/// Rows sit 64 units apart from y 239, and rows past the end of the list stay blank. Each entry
	/// must contain a ';', or reading index 1 throws.
	/// </summary>
	private void ShowScore()
	{
		GUI.enabled = true;
		buttonFlag = false;
		
		GUI.color = new Color(1,1,1,0.85f);
		GUI.DrawTexture(new Rect(-160, -50, 1600, 900), black);
		GUI.color = new Color(1,1,1,1f);
		
		GUI.DrawTexture(new Rect(133, 114, 1024, 512), img_pop_back);

		GUI.DrawTexture(new Rect(246, 162, 128, 128), bt_score.normal.background);

		GUI.Label(new Rect(487, 162, 300, 60), "Nome", lb_pop_text);
		GUI.Label(new Rect(724, 162, 300, 60), "Pontos", lb_pop_text);
		for(int index = 0; index < 5; index++)
		{
			GUI.Label(new Rect(397, 239 + 64 * index, 300, 64), string.Empty + (manager.highscores.Count > index ?  manager.highscores[index].Split(';')[0] : string.Empty), lb_text_input);
			GUI.Label(new Rect(634, 239 + 64 * index, 300, 64), string.Empty + (manager.highscores.Count > index ?  manager.highscores[index].Split(';')[1] : string.Empty), lb_text_input);
		}
		
		// OK also clears showFinalScores, closing both score pop-ups.
		if(GUI.Button(new Rect(954, 496, 128, 128), string.Empty, bt_menu_ok))
		{
			showScores = false;
			manager.Play_Bt_No();
			showFinalScores = false;
		}
	}
	
	/// <summary>
	/// Warning opened by Choose_Level. OK loads level_to_load anyway; Cancel returns to the menu,
	/// whose buttons are already reset.
	/// </summary>
	private void ShowWarning()
	{
		GUI.enabled = true;
		buttonFlag = false;
		
		GUI.color = new Color(1,1,1,0.85f);
		GUI.DrawTexture(new Rect(-160, -50, 1600, 900), black);
		GUI.color = new Color(1,1,1,1f);
		
		GUI.DrawTexture(new Rect(133, 114, 1024, 512), img_pop_back);
		
		GUI.Label(new Rect(248, 292, 500, 200), "Não fez login.\r\nA sua pontuação não será registada.", lb_pop_text);
		
		if(GUI.Button(new Rect(954, 496, 128, 128), string.Empty, bt_menu_ok))
		{
			showWarning = false;
			manager.Play_Bt_Menu();
			Load_Game_Level(level_to_load);
		}
		
		if(GUI.Button(new Rect(165, 496, 128, 128), string.Empty, bt_menu_cancel))
		{
			showWarning = false;
			manager.Play_Bt_No();		
		}
	}

	/// <summary>
	/// Same table as ShowScore, shown after a round to a logged-in player; OK closes it and returns
	/// to the difficulty menu.
	/// </summary>
	private void ShowFinalScores()
	{
		GUI.enabled = true;
		buttonFlag = false;
		
		GUI.color = new Color(1,1,1,0.85f);
		GUI.DrawTexture(new Rect(-160, -50, 1600, 900), black);
		GUI.color = new Color(1,1,1,1f);
		
		GUI.DrawTexture(new Rect(133, 114, 1024, 512), img_pop_back);
		
		GUI.DrawTexture(new Rect(246, 162, 128, 128), bt_score.normal.background);
		
		GUI.Label(new Rect(487, 162, 300, 60), "Nome", lb_pop_text);
		GUI.Label(new Rect(724, 162, 300, 60), "Pontos", lb_pop_text);
		for(int index = 0; index < 5; index++)
		{
			GUI.Label(new Rect(397, 239 + 64 * index, 300, 64), string.Empty + (manager.highscores.Count > index ?  manager.highscores[index].Split(';')[0] : string.Empty), lb_text_input);
			GUI.Label(new Rect(634, 239 + 64 * index, 300, 64), string.Empty + (manager.highscores.Count > index ?  manager.highscores[index].Split(';')[1] : string.Empty), lb_text_input);
		}
		
		if(GUI.Button(new Rect(954, 496, 128, 128), string.Empty, bt_menu_ok))
		{
			showScores = false;
			manager.Play_Bt_No();
			showFinalScores = false;
			OnComplete_SwitchState(new object[]{Estado_de_Jogo_QnA.Difficulty, null});
		}
	}

	/// <summary>
	/// Tween callbacks carry a single object, so the target state and the manager's argument travel
	/// as a two-element array: index 0 is the Estado_de_Jogo_QnA and index 1 the argument. Buttons
	/// are reset before the switch so the next screen shows them at full size.
	/// </summary>
	private void OnComplete_SwitchState(object param)
	{
		object[] values = (object[])param;
		
		Reset_Menu_Buttons();
		

		StartCoroutine(manager.SwitchState((Estado_de_Jogo_QnA)values[0], values[1]));
	}
	
	private void OnComplete_LoadLevel(object param)
	{
		// The scene name arrives as the tween's callback argument.
		Application.LoadLevel((string)param);
	}

	/// <summary>
	/// Dims the screen at half opacity, then draws the pop-up panel and its icon; on the end screen
	/// a rotating shadow tinted colortest goes behind the panel.
	/// </summary>
	private void Draw_PopUp()
	{
		GUI.color = new Color(1,1,1,0.5f);
		GUI.DrawTexture(new Rect(-160, -100, 1600, 1035), black);
		GUI.color = Color.white;
		
		if(manager.game_state == Estado_de_Jogo_QnA.End)
		{
			GUI.color = colortest;
			// RotateAroundPivot takes a screen-space pivot, so the shadow's centre in virtual
			// coordinates is scaled by the matrix diagonal and shifted by its translation. It
			// rotates GUI.matrix for all later drawing.
			GUIUtility.RotateAroundPivot(animRot, new Vector2((end_shadow_Rect.x + end_shadow_Rect.width * 0.5f) * GUI.matrix[0,0] + GUI.matrix[0,3],(end_shadow_Rect.y + end_shadow_Rect.height * 0.5f) * GUI.matrix[1,1] + GUI.matrix[1,3]));
			GUI.DrawTexture(end_shadow_Rect.rect, img_game_popup_shadow2);
			
			// Restores the unrotated matrix from OnGUI so the panel and everything after it are
			// drawn upright.
			GUI.matrix = Matrix4x4.TRS(s_controlador_qna.aspectCorrect, Quaternion.identity, new Vector3(s_controlador_qna.ratioScale, s_controlador_qna.ratioScale, 1));
			
			GUI.color = Color.white;
			GUI.DrawTexture(answer_Rect.rect, img_game_popup_background);
		}
		else
		{
			GUI.DrawTexture(answer_Rect.rect, img_game_popup_background);
		}
		
		// The end screen always shows the correct icon.
		if(answered_correct || manager.game_state == Estado_de_Jogo_QnA.End)
		{
			GUI.DrawTexture(answer_icon_Rect.rect, img_game_popup_icon_correct);
		}
		else
		{
			GUI.DrawTexture(answer_icon_Rect.rect, img_game_popup_icon_wrong);
		}
	}

	/// <summary>
	/// Draws the question screen from manager.nivel: logo, difficulty name, timer, question text,
	/// question number and one button per answer. Clicking an answer passes its text to
	/// manager.Escolheu_Resposta. The layout depends on both the difficulty and the answer count.
	/// </summary>
	private void Draw_Game()
	{
		string textToDisplay = string.Empty;
		
		// For each difficulty, picks the logo, the localized level name and the question-number
		// background; A and S also give the pressed answer style the look of its hover style.
		switch(manager.nivel.dificuldade)
		{
		case(Nivel_QnA.C):
			img_logo_game_aux = img_logo_game_C;
			if(PlayerPrefs.GetInt("languageChanged") == 1)
			{
				textToDisplay = "Básico";
			}
			else if(PlayerPrefs.GetInt("languageChanged") == 2)
			{
				textToDisplay = "Básico";
			}
			else
			{
				textToDisplay = "Basic";
			}
			img_game_nivel_aux = img_game_nivel_C;
			lb_game_num_pergunta.normal.background = img_game_num_pergunta_C;
			break;
		case(Nivel_QnA.B):
			img_logo_game_aux = img_logo_game_B;
			if(PlayerPrefs.GetInt("languageChanged") == 1)
			{
				textToDisplay = "Elementar";
			}
			else if(PlayerPrefs.GetInt("languageChanged") == 2)
			{
				textToDisplay = "Elemental";
			}
			else
			{
				textToDisplay = "Elementary";
			}
			img_game_nivel_aux = img_game_nivel_B;
			lb_game_num_pergunta.normal.background = img_game_num_pergunta_B;
			break;
		case(Nivel_QnA.A):
			img_logo_game_aux = img_logo_game_A;
			if(PlayerPrefs.GetInt("languageChanged") == 1)
			{
				textToDisplay = "Avançado";
			}
			else if(PlayerPrefs.GetInt("languageChanged") == 2)
			{
				textToDisplay = "Avanzado";
			}
			else
			{
				textToDisplay = "Advanced";
			}
			img_game_nivel_aux = img_game_nivel_A;
			lb_game_num_pergunta.normal.background = img_game_num_pergunta_A;
			bt_game_answer.active = bt_game_answer.hover;
			break;
		case(Nivel_QnA.S):
			img_logo_game_aux = img_logo_game_S;
			if(PlayerPrefs.GetInt("languageChanged") == 1)
			{
				textToDisplay = "Pro";
			}
			else if(PlayerPrefs.GetInt("languageChanged") == 2)
			{
				textToDisplay = "Pro";
			}
			else
			{
				textToDisplay = "Pro";
			}
			img_game_nivel_aux = img_game_nivel_S;
			lb_game_num_pergunta.normal.background = img_game_num_pergunta_S;
			bt_game_answer.active = bt_game_answer.hover;
			break;
		}

		lb_game_num_pergunta.fontSize = (int)(game_num_pergunta_font_size * s_controlador_qna.DPIRATIO);
		
		GUI.DrawTexture(new Rect(53, 9, 567, 226), img_logo_game_aux);
		GUI.Label(new Rect(596, 118, 500, 100), textToDisplay, lb_game_dif);
		
		// The timer label is 15 units narrower than its background texture.
		GUI.Label(new Rect(900, 14, lb_timer.normal.background.width - 15, lb_timer.normal.background.height), string.Empty + Parse_Time(counter_clock), lb_timer);

		lb_game_question.fontSize = (int)(game_pergunta_font_size * s_controlador_qna.DPIRATIO);
		GUI.Label(new Rect(108, 210, lb_game_question.normal.background.width, lb_game_question.normal.background.height + 40), manager.nivel.lista_perguntas[manager.nivel.pergunta_activa].texto, lb_game_question);
		// pergunta_activa is zero-based, so the label shows it plus one.
		GUI.Label(new Rect(984, 210, lb_game_num_pergunta.normal.background.width + 40, lb_game_num_pergunta.normal.background.height + 40), (manager.nivel.pergunta_activa + 1) + string.Empty, lb_game_num_pergunta);
		
		int skip_horiz = 0;
		int spacement = 0;

		// Back returns to the difficulty menu once the press tween ends. Reset_Menu_Buttons runs
		// first, so the tween shrinks the freshly rebuilt rect.
		if(GUI.Button(backRect.rect, string.Empty, bt_game_back))
		{
			manager.Play_Bt_Back();
			Reset_Menu_Buttons();
			LeanTween.scale(backRect, new Vector2(backRect.width, backRect.height) * 0.75f, 0.25f).setEase(LeanTweenType.easeOutElastic);
			
			LeanTween.move(backRect, new Vector2(backRect.rect.x  + backRect.rect.width * 0.125f, backRect.rect.y + backRect.rect.height * 0.125f), 0.25f).setEase(LeanTweenType.easeOutElastic).setOnComplete(OnComplete_SwitchState, new object[]{Estado_de_Jogo_QnA.Difficulty, null});
		}
		
		// Above C, the first column moves from x 384 to 119, making room for a second column at x
		// 646.
		if(manager.nivel.dificuldade > Nivel_QnA.C)
		{
			skip_horiz = -265;
		}
		
		
		bt_game_answer.fontSize = (int)(game_resposta_font_size * s_controlador_qna.DPIRATIO);
		
		if(GUI.Button(new Rect(384 + skip_horiz, 415, bt_game_answer.normal.background.width, bt_game_answer.normal.background.height), 
		              manager.nivel.lista_perguntas[manager.nivel.pergunta_activa].respostas[0], bt_game_answer))
		{
			manager.Escolheu_Resposta(manager.nivel.lista_perguntas[manager.nivel.pergunta_activa].respostas[0]);
		}
		if(GUI.Button(new Rect(384 + skip_horiz, 496, bt_game_answer.normal.background.width, bt_game_answer.normal.background.height), 
		              manager.nivel.lista_perguntas[manager.nivel.pergunta_activa].respostas[1], bt_game_answer))
		{
			manager.Escolheu_Resposta(manager.nivel.lista_perguntas[manager.nivel.pergunta_activa].respostas[1]);
		}
		// Each further answer is drawn only if the list is long enough; these early returns stop
		// at the answer count.
		if(manager.nivel.lista_perguntas[manager.nivel.pergunta_activa].respostas.Count < 3)
		{
			return;
		}
		
		// For B the third answer moves to the top of the second column, at 646 and 578 - 163 =
		// 415, forming a 2 by 2 grid with the fourth answer at 415 + 81 = 496.
		if(manager.nivel.dificuldade == Nivel_QnA.B)
		{
			skip_horiz = 262;
			spacement = -163;
		}
		else if(manager.nivel.dificuldade == Nivel_QnA.A)
		{
			skip_horiz = 0;
			
		}
		if(GUI.Button(new Rect(384 + skip_horiz, 578 + spacement, bt_game_answer.normal.background.width, bt_game_answer.normal.background.height), 
		              manager.nivel.lista_perguntas[manager.nivel.pergunta_activa].respostas[2], bt_game_answer))
		{
			manager.Escolheu_Resposta(manager.nivel.lista_perguntas[manager.nivel.pergunta_activa].respostas[2]);
		}
		if(manager.nivel.lista_perguntas[manager.nivel.pergunta_activa].respostas.Count < 4)
		{
			return;
		}
		
		if(manager.nivel.dificuldade == Nivel_QnA.B)
		{
			spacement = 81;
		}
		// These comparisons order the levels C, B, A, S: C never shows a fourth answer, B and
		// above do, A and S show a fifth, and only S shows a sixth.
		if(manager.nivel.dificuldade > Nivel_QnA.C)
		{
			if(GUI.Button(new Rect(646, 415 + spacement, bt_game_answer.normal.background.width, bt_game_answer.normal.background.height), 
			              manager.nivel.lista_perguntas[manager.nivel.pergunta_activa].respostas[3], bt_game_answer))
			{
				manager.Escolheu_Resposta(manager.nivel.lista_perguntas[manager.nivel.pergunta_activa].respostas[3]);
			}
		}
		if(manager.nivel.lista_perguntas[manager.nivel.pergunta_activa].respostas.Count < 5)
		{
			return;
		}
		
		if(manager.nivel.dificuldade > Nivel_QnA.B)
		{
			if(GUI.Button(new Rect(646, 496, bt_game_answer.normal.background.width, bt_game_answer.normal.background.height), 
			              manager.nivel.lista_perguntas[manager.nivel.pergunta_activa].respostas[4], bt_game_answer))
			{
				manager.Escolheu_Resposta(manager.nivel.lista_perguntas[manager.nivel.pergunta_activa].respostas[4]);
			}
		}
		if(manager.nivel.lista_perguntas[manager.nivel.pergunta_activa].respostas.Count < 6)
		{
			return;
		}
		
		if(manager.nivel.dificuldade > Nivel_QnA.A)
		{
			if(GUI.Button(new Rect(646, 578, bt_game_answer.normal.background.width, bt_game_answer.normal.background.height), 
			              manager.nivel.lista_perguntas[manager.nivel.pergunta_activa].respostas[5], bt_game_answer))
			{
				manager.Escolheu_Resposta(manager.nivel.lista_perguntas[manager.nivel.pergunta_activa].respostas[5]);
			}
		}
	}

	/// <summary>
	/// Formats seconds as mm:ss, dropping fractions and zero-padding each part to two digits: 125.7
	/// gives minutes 2 and seconds 5.7, so "02:05". Minutes above 99 print with more digits.
	/// </summary>
	private string Parse_Time(float total_seconds)
	{
		float minutes = total_seconds/60f;
		float seconds = total_seconds - (int)minutes * 60;
		return string.Empty + ((int)minutes > 9 ? (string.Empty + (int)minutes) : ("0" + (int)minutes)) + ":" + ((int)seconds > 9 ? (string.Empty + (int)seconds) : ("0" + (int)seconds));
	}
}
