/*
 * Runs the puzzle-building scene. Awake derives screen ratios and a letterbox offset, sets up an
 * orthographic camera and, two seconds later, enters Start through Switch_State, which builds and
 * tears down puzzles. Built pieces are shuffled into a vertical slider under possible_pos_parent,
 * where only the piece at current_selectable_piece is moveable, and swipes on the SliderGUI layer
 * scroll it. Insert_Into_List and Remove_From_List keep that list, its positions and the index in
 * step, while CheckWinCondition counts placed pieces up to the End state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

public class S_Controlador_BuildDinos : MonoBehaviour 
{
	//RATIOS for adaptation on tablet ALL FILES USE THE SAME RATIOX AND RATIOY
	public static float RATIOX =  (float)Screen.width / 1280f;
	public static float RATIOY = (float)Screen.height / 800f;
	public static float DPIRATIO = 1.0f;
	/// <summary>
	/// Awake sets this to RATIOY on screens at least 16:10 wide and to RATIOX on narrower ones.
	/// </summary>
	public static float ratioScale = 0f;
	
	//PUZZLE PIECES & PUZZLE COMPLETE LAYERS
	public static int MOVE_LAYER = 0;
	public static int SELECTOR_LAYER = 2;
	public static int STATIC_LAYER = 1;
	public static int GUI_LAYER1= 5;
	public static int GUI_LAYER2 = 6;
	public static int GUI_LAYER3 = 7;
	public static int COMPLETE_LAYER = 3;
	public static int BACK_LAYER = 4;
	//Total puzzles
	public string[] total_puzzles;
	
	
	//Check win condition
	private int total_completed;
	private int total_pieces;
	
	public Estado_De_Jogo_BuildDinos game_state; 
    public Transform possible_pos_parent;
	
	private List<S_Piece> slider_pieces = new List<S_Piece>();
	//PIECE SLIDER
	
	private int current_selectable_piece;
	
	/// <summary>
	/// Vector3.zero means no press is being tracked.
	/// </summary>
	private Vector3 inside_slider = Vector2.zero;
	/// <summary>
	/// y holds the world gap between slots, negative because later slots sit lower.
	/// </summary>
	private Vector3 size_slider_anim = Vector3.zero;
	public bool slider_anim =  false;
	
	//CONTROLA GUI
	public S_Controlador_GUI_BuidDinos gui_manager;

	//Aspect Calculation
	public float aspectRat = (float)Screen.width / (float)Screen.height;
	public float originAspectRat = 1.6f;
	/// <summary>
	/// Pixel width of the letterbox margin on x or y, added to hand-placed screen coordinates.
	/// </summary>
	[HideInInspector]
	public static Vector3 aspectCorrect;	
	
	public S_Controlador_Audio audio_manager;
	
	//Puzzle Level
	private int level = -1;
	public string[] puzzles_complete;
	
	//Destroy remnants of puzzle
	void OnDestroy()
	{
		Debug.Log("Unloading...");
		Resources.UnloadUnusedAssets();
		
		Debug.Log("Collecting...");
		System.GC.Collect();
	}
	
	//Load Prefab
	private GameObject LoadPrefab(string name)
	{
		return Resources.Load("Prefabs/build/"+name, typeof(GameObject)) as GameObject;
	}
	
	private Texture2D LoadTexture(string name)
	{
		return Resources.Load("Prefabs/build/"+name, typeof(Texture2D)) as Texture2D;
	}
	
	//Inicialize camera and others
	void Awake () 
	{
		//Back at main menu
		
		PlayerPrefs.SetInt("InGame",0);
		
		//Aggressive Memory Cleaner
		Debug.Log("Unloading...");
		Resources.UnloadUnusedAssets();
		
		Debug.Log("Collecting...");
		System.GC.Collect();
		
		//No sleeping.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		//Ratios recalculations
		RATIOX =  (float)Screen.width / 1280f;
		// Refreshed here because the static initialisers ran only once.
		RATIOY = (float)Screen.height / 800f;
		aspectRat = (float)Screen.width / (float)Screen.height;
		
		//Control aspect
		float pressedPercentage = 0;
		
		// At 1920x1080: pressedPercentage = 1 - 1.6/1.778 = 0.1, aspectCorrect.x = 0.05 * 1920 =
		// 96 pixels, ratioScale = 1080/800 = 1.35.
		if(aspectRat >= originAspectRat)
		{
			pressedPercentage = 1 - (originAspectRat / aspectRat);
			aspectCorrect = Camera.main.ViewportToScreenPoint(new Vector3(pressedPercentage/ 2f, 0f, 0f));
			ratioScale = RATIOY;

		}
		
		else if(aspectRat < originAspectRat)
		{
			// At 1024x768: pressedPercentage = 1 - 1.333/1.6 = 0.167, aspectCorrect.y = 64 pixels,
			// ratioScale = 0.8.
			pressedPercentage = 1 - (aspectRat/originAspectRat);
			aspectCorrect = Camera.main.ViewportToScreenPoint(new Vector3(0, pressedPercentage/2f, 0f));
			ratioScale = RATIOX;
		}

		//Aspect adjustment for widescreen displays
		Camera.main.orthographic = true;
		// One world unit spans 100 pixels, matching the default pixels-per-unit of Sprite.Create.
		Camera.main.orthographicSize =  Screen.height / 200f;
		// ScreenToWorldPoint with depth 10 then lands on world z = 0.
		Camera.main.transform.position = Vector3.zero + new Vector3(0,0,-10);
		Camera.main.transform.rotation = Quaternion.identity;
		
		
		//Show initial menu
		StartCoroutine(Load_Playing(Estado_De_Jogo_BuildDinos.Start,2f));
	}

	public void Start()
	{
		if(S_Controlador_Audio.current_music == null)
			audio_manager.Play_Main_Menu_Music();
	}

	/// <summary>
	/// Only runs through StartCoroutine. Each call counts one finished piece; the last one plays
	/// the win, resets the counter, shows the completed image and moves to End after 1.5 seconds.
	/// </summary>
	public IEnumerator CheckWinCondition()
	{
		total_completed++;
		if(total_pieces == total_completed)
		{

			Play_Win();
			total_completed = 0;
			Show_Puzzle_Completed();
			yield return new WaitForSeconds(1.5f);
			Switch_State(Estado_De_Jogo_BuildDinos.End,null);
		}
	}
	

	
	private void Show_Puzzle_Completed()
	{
		GameObject completed = new GameObject("Completed");
		
		SpriteRenderer sRender = completed.AddComponent<SpriteRenderer>();
		
		// Pivot (0,1) is the top-left corner, so the position below places that corner; the
		// texture must be at least 1024 pixels square.
		sRender.sprite = Sprite.Create(LoadTexture(puzzles_complete[level]),new Rect(0,0,1024,1024),new Vector2(0,1f));
		completed.transform.localScale = new Vector3(ratioScale,ratioScale,1f);
		
		// At 1920x1080 this is screen (110.85, 1163.7), 62 scaled pixels above the top edge.
		completed.transform.position = Camera.main.ScreenToWorldPoint( new Vector3(ratioScale * 11 +  aspectCorrect.x, Screen.height - (ratioScale * -62 + aspectCorrect.y), 1f));
	}
	//All delays at game manager == LOADING STATE DELAYS TIME
	//Loading state and before playing state transitions to prevent bugs and from errors during loading
	private IEnumerator Load_Playing(Estado_De_Jogo_BuildDinos state, float time_to_load)
	{
		yield return new WaitForSeconds(time_to_load);
		
		Switch_State(state, null);
	}
	
	/// <summary>
	/// Separate ifs on new_state, so only the matching branch runs, and where a branch reads
	/// game_state it does so before overwriting it. param must be a boxed int level for
	/// Loading_Playing, and for Playing when already Playing.
	/// </summary>
	public void Switch_State(Estado_De_Jogo_BuildDinos new_state, object param)
	{
		if(new_state == Estado_De_Jogo_BuildDinos.Loading_Start)
		{
			game_state = Estado_De_Jogo_BuildDinos.Loading_Start;
		}
		
		//Start first state
		if(new_state == Estado_De_Jogo_BuildDinos.Start)
		{
			if(game_state != Estado_De_Jogo_BuildDinos.Loading_Start)
			{
				audio_manager.Play_Main_Menu_Music();
			}
			//Portanto se existe frame ativo &  completed
			
			if(GameObject.Find("Frame_GUI") != null)
				Destroy(GameObject.Find("Frame_GUI"));
			if(GameObject.Find("Completed") != null)
				Destroy(GameObject.Find("Completed"));
			gui_manager.Reset_Menu_Buttons();
			DestroyPuzzle();
			gui_manager.DestroyGUISprites();
			gui_manager.Animate_Menu();
			    
			game_state = Estado_De_Jogo_BuildDinos.Start;
		}
		
		if(new_state == Estado_De_Jogo_BuildDinos.Loading_Playing)
		{
			gui_manager.Animate_Loading();
			game_state = Estado_De_Jogo_BuildDinos.Loading_Playing;
			// Set before BuildPuzzle, which reads it for the piece scale.
			level = (int)param;
			BuildPuzzle(LoadPrefab(total_puzzles[(int)param]));
			// When this fires, game_state is Loading_Playing, so the Playing branch only records
			// the state.
			StartCoroutine(Load_Playing(Estado_De_Jogo_BuildDinos.Playing,2f));
			audio_manager.Play_Ingame_Music();

		}
		
		if(new_state == Estado_De_Jogo_BuildDinos.Playing)
		{
			// Playing requested while already Playing rebuilds the puzzle given by param.
			if(game_state == Estado_De_Jogo_BuildDinos.Playing)
			{
				level = (int)param;
				DestroyPuzzle();
				BuildPuzzle(LoadPrefab(total_puzzles[(int)param]));
				
			}
			game_state = Estado_De_Jogo_BuildDinos.Playing;
			
		}
		
		if(new_state == Estado_De_Jogo_BuildDinos.End)
		{
			gui_manager.Reset_Menu_Buttons();
			game_state = Estado_De_Jogo_BuildDinos.End;
			StartCoroutine(gui_manager.Animate_Victory());
		}
	}
	
	
	/// <summary>
	/// Slider pieces go back under Main_Parent and the container is detached, so destroying
	/// Main_Parent removes every piece and the puzzle but keeps possible_pos_parent.
	/// </summary>
	private void DestroyPuzzle()
	{
		foreach(S_Piece p in slider_pieces)
			p.gameObject.transform.parent = possible_pos_parent.parent;
		
		possible_pos_parent.parent = null;
		
		Destroy(GameObject.Find("Main_Parent"));
		slider_pieces.Clear();
		current_selectable_piece = 0;
		
	}
	
    private void BuildPuzzle(GameObject puzzle_prefab)
	{
		total_completed = 0;
		total_pieces = 0;
		GameObject main_parent;
		main_parent = new GameObject("Main_Parent");
		// Resets any scroll left from the last puzzle.
		possible_pos_parent.transform.position = Vector3.zero;
		possible_pos_parent.parent = main_parent.transform;
		
		
    	GameObject new_puzzle = Instantiate(puzzle_prefab) as GameObject;
		new_puzzle.transform.parent = main_parent.transform;
		
		S_Piece[] pieces = new_puzzle.transform.Find("PuzzlePieces").GetComponentsInChildren<S_Piece>();
		total_pieces = pieces.Length;
		
    	foreach(S_Piece p in pieces)
    	{
			p.BuildSprite();
			p.gameObject.transform.position = new Vector3(1000f,1000f,1000f);
			
			// Levels 0 and 1 shrink pieces by 1.5 while in the slider; Remove_From_List undoes
			// this and Insert_Into_List reapplies it.
			if(level < 2) // Caso seja os dinos aumentar um pouco mais
				p.transform.localScale = p.transform.localScale / 1.5f;
		}
		
    	
		
		
		slider_pieces.Clear();
		slider_pieces.AddRange(pieces);
    	Randomize(slider_pieces);
    	
    	//Posiciona as peças no Slider dos pontos correctos
    	for(int i = 0; i < slider_pieces.Count; i++)
		{
			// Slot i is 400 + 250 * i scaled pixels below the top; at 1920x1080 slot 0 is near
			// screen y 539.3 and slot 1 near 201.8. Parenting afterwards keeps world positions.
			slider_pieces[i].transform.position = Camera.main.ScreenToWorldPoint(new Vector3(ratioScale * 1100 + aspectCorrect.x + 0.5f*ratioScale,Screen.height - ratioScale * (400 + i * 250) -  aspectCorrect.y - 0.5f*ratioScale,10f));
			
			slider_pieces[i].transform.parent = possible_pos_parent;
		}
    	
    	
    	// Reads slider_pieces[1], so a puzzle needs two or more pieces; at 1920x1080 the step is
    	// -3.375 world units.
    	size_slider_anim = new Vector3(slider_pieces[0].transform.position.x, slider_pieces[1].transform.position.y -  slider_pieces[0].transform.position.y, slider_pieces[0].transform.position.z);
    	
    	current_selectable_piece = 0;
    	
    	slider_pieces[0].moveable = true;
    	
    	new_puzzle.BroadcastMessage("SetPosition",SendMessageOptions.DontRequireReceiver);
	}
    
    /// <summary>
    /// Fisher–Yates shuffle in place: for n from Count-1 down to 1, item n swaps with a random
    /// index from 0 to n.
    /// </summary>
    private void Randomize(List<S_Piece> lista_peças)
    {
    	System.Random random = new System.Random();
	    int n = lista_peças.Count;
		
	    while (n > 1) 
	    {
	        n--;
	        int k = random.Next(n + 1);
	        S_Piece value = lista_peças[k];
	        lista_peças[k] = lista_peças[n];
	        lista_peças[n] = value;
	    }
    }
    
    /// <summary>
    /// A piece already listed is ignored. Otherwise it goes to slot Count, taken before the Add, so
    /// with three listed it lands in slot 3 within about one frame; it is only moveable when it is
    /// the sole entry.
    /// </summary>
    public IEnumerator Insert_Into_List(S_Piece piece)
    {
    	if(slider_pieces.IndexOf(piece) != -1)
    		yield break;
    	
    	piece.moveable = false;
		
		//Scalling
		if(level < 2) // Caso seja os dinos aumentar um pouco mais
			piece.transform.localScale = piece.transform.localScale / 1.5f;
    	
    	//Posiciona 
    	Vector3 destination = new Vector3(size_slider_anim.x,possible_pos_parent.transform.position.y + size_slider_anim.y * slider_pieces.Count,size_slider_anim.z);
    	
    	Debug.Log(destination);
    	
    	StartCoroutine(Move_Object(piece.transform, destination, 1000f));
		
    	slider_pieces.Add(piece);

    	if(slider_pieces.Count == 1)
    		piece.moveable = true;
    	
    	piece.transform.parent = possible_pos_parent;
		
		Play_Swipe();
		yield return 0;
    }
    
    /// <summary>
    /// Only the selected piece can be removed; any other call leaves everything unchanged.
    /// </summary>
    public IEnumerator Remove_From_List(S_Piece piece)
	{
	
    	if(slider_pieces.IndexOf(piece) != current_selectable_piece)
    		yield break;
		
		if(current_selectable_piece < 0)
    		yield break;
    	
    	slider_pieces.RemoveAt(current_selectable_piece);
    	
    	piece.transform.parent = piece.transform.parent.parent;
		
		//De volta escala
		
		if(level < 2) // Caso seja os dinos aumentar um pouco mais
			piece.transform.localScale = piece.transform.localScale * 1.5f;
		
		
    	//Reposicionar as restantes
    	if(slider_pieces.Count > 0)
		{
			// If pieces remain after the index, each moves up one step; if the last was taken, the
			// container moves down one step and the index drops. Example: [A,B,C] with C selected,
			// removing C brings B down and makes it selectable.
			if(current_selectable_piece < slider_pieces.Count)
			{
		    	for(int i = current_selectable_piece; i < slider_pieces.Count; i++)
		    		StartCoroutine(Move_Object(slider_pieces[i].transform, slider_pieces[i].transform.position - new Vector3(0, size_slider_anim.y,0), 6f));
			}
			else
			{
				StartCoroutine(Move_Object(possible_pos_parent, possible_pos_parent.position + new Vector3(0, size_slider_anim.y,0), 6f));
				current_selectable_piece--;
			}
			
			slider_pieces[current_selectable_piece].moveable = true;
		}
		else
		{
			// Empty slider: the container goes back to y = 0.
			possible_pos_parent.transform.position = new Vector3(possible_pos_parent.transform.position.x, 0f, possible_pos_parent.transform.position.z);
		}
		Play_Bt_Grab_Piece();
		yield return 0;
	}
	

	public void Play_Bt_Back(){
		audio_manager.Play_Bt_Back();
	}
	
	public void Play_Bt_Next(){
		audio_manager.Play_Bt_Next();
	}

	public void Play_Bt_Yes(){
		audio_manager.Play_Bt_Yes();
	}

	public void Play_Bt_No(){
		audio_manager.Play_Bt_No();
	}

	public void Play_Swipe(){
		audio_manager.Play_Swipe();
	}

	public void Play_Bt_Reset(){
		audio_manager.Play_Bt_No();
	}


	
	public void Play_Bt_Menu(){
		audio_manager.Play_Bt_Menu();
	}

	public void Play_Bt_Grab_Piece(){
		audio_manager.Play_Bt_Grab_Piece();
	}

	public void Play_Bt_Drop_Piece(){
		audio_manager.Play_Bt_Drop_Piece();
	}

	public void Play_Bt_Correct(){
		audio_manager.Play_Bt_Correct();
	}

	public void Play_Win(){
		StartCoroutine(audio_manager.Play_Win());
	}
	
	void Update () 
	{
		if(Input.GetKey(KeyCode.Home))
			PlayerPrefs.SetInt("ad", 0);
		if(Input.GetKey(KeyCode.Menu))
			PlayerPrefs.SetInt("ad", 0);
		//Controle das Track Slider Pieces
		if(Input.GetMouseButtonDown(0))
		{
			if(!slider_anim)
				if(Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint (Input.mousePosition), 1 << LayerMask.NameToLayer("SliderGUI")))
						inside_slider = Input.mousePosition;
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			// Screen y grows upward: press at y 300 and release at 420 gives 120, so the next
			// piece is selected; 100 or more downward selects the previous one. The swipe sound
			// plays on any release over the slider.
			if(!slider_anim && inside_slider != Vector3.zero)
				if(Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint (Input.mousePosition), 1 << LayerMask.NameToLayer("SliderGUI")))
				{
					Vector3 dif = Input.mousePosition - inside_slider;
					Play_Swipe();
					if(dif.y >= 100)
					{
						Debug.Log("go up");
						Move_Slider(true);
					}
					else if(dif.y <= -100)
					{
						Debug.Log("go down");
						Move_Slider(false);
					}

				}
			inside_slider = Vector2.zero;
		}
	

	
		// During loading states Escape does nothing.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(game_state == Estado_De_Jogo_BuildDinos.Start)
			{
				PlayerPrefs.SetInt("InGame",1);
				Application.LoadLevel(0);
			}
			else if(game_state == Estado_De_Jogo_BuildDinos.Playing || game_state == Estado_De_Jogo_BuildDinos.End){
				Switch_State(Estado_De_Jogo_BuildDinos.Start,null);
			}
		}
	}
	
	/// <summary>
	/// Lasts about 1/speed seconds (speed 6 is about 0.17 s); Vector3.Lerp clamps t, so it ends
	/// exactly on destination.
	/// </summary>
	private IEnumerator Move_Object(Transform obj, Vector3 destination, float speed)
	{
		float i = 0f;
		Vector3 startPos = obj.transform.position;
		while(i < 1f)
		{
			
			i += Time.deltaTime * speed;
			obj.transform.position = Vector3.Lerp(startPos,destination,i);
			yield return 0;
		}
	}
	
	/// <summary>
	/// Up selects the next piece and slides the container up one step to bring it to the selection
	/// slot; down reverses this. At either end the index clamps and nothing moves.
	/// </summary>
	private void Move_Slider(bool up)
	{
		if(slider_pieces.Count == 0)
			return;
		
		if(up)
		{
			slider_pieces[current_selectable_piece].moveable = false;
			current_selectable_piece++;
			if(current_selectable_piece > slider_pieces.Count - 1)
			{
				current_selectable_piece = slider_pieces.Count - 1;
			}
			else
			{
				StartCoroutine(Move_Object(possible_pos_parent, possible_pos_parent.transform.position - new Vector3(0, size_slider_anim.y,0), 6f));
			}
			slider_pieces[current_selectable_piece].moveable = true;
			
		}
		else
		{
			slider_pieces[current_selectable_piece].moveable = false;
			current_selectable_piece--;
			if(current_selectable_piece < 0)
			{
				current_selectable_piece = 0;
			}
			else
			{
				StartCoroutine(Move_Object(possible_pos_parent, possible_pos_parent.transform.position + new Vector3(0, size_slider_anim.y,0), 6f));
			}
			slider_pieces[current_selectable_piece].moveable = true;
		}
	}
	
	

	/// <summary>
	/// Speed -1 jumps at once; z keeps its start value during the move and becomes MOVE_LAYER at
	/// the end.
	/// </summary>
	private IEnumerator Move_Piece(S_Piece piece, Vector3 new_pos, float speed)
	{
		float i = 0f;
		Vector3 start_pos = piece.transform.position;
		while(i < 1f)
		{
			if(speed == -1)
				i = 1;
			else
				i += Time.deltaTime * speed;
			piece.transform.position = Vector3.Lerp(start_pos,new_pos,i);
			piece.transform.position = new Vector3(piece.transform.position.x,piece.transform.position.y, start_pos.z);
			yield return 0;			

		}
		piece.transform.position = new Vector3(piece.transform.position.x,piece.transform.position.y, MOVE_LAYER);
	}
   
}
