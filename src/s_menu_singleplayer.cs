/*
 * Draws three skinned buttons in a 1280×800 layout that OnGUI rescales to the real screen each
 * frame; only the first loads a scene, the other two do nothing when clicked.
 */
using UnityEngine;

public class s_menu_singleplayer : MonoBehaviour 
{

    public GUISkin bt_tutorial;
    public GUISkin bt_historia;
    public GUISkin bt_mini_jogos;

    public static float RATIOX;
    public static float RATIOY;

	void Start () 
    {
	}
	
	void Update ()
    {
	
	}

    void OnGUI()
    {
        RATIOX = Screen.width / 1280f;
        RATIOY = Screen.height / 800f;

        // The scaled GUI matrix keeps the fixed Rects in 1280×800 units; on 1920×1080 each unit is
        // 1.5 px across and 1.35 px down.
        GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(RATIOX, RATIOY, 1));

        GUI.skin = bt_tutorial;
        if(GUI.Button(new Rect(0,0,200,50),"tutorial"))
        {
            Application.LoadLevel("cena_tutorial");
        }
        GUI.skin = null;


        GUI.skin = bt_historia;
        if (GUI.Button(new Rect(0, 100, 200, 50), ""))
        {

        }
        GUI.skin = null;


        GUI.skin = bt_mini_jogos;
        if (GUI.Button(new Rect(0, 200, 200, 50), ""))
        {

        }
        GUI.skin = null;

    }

}
