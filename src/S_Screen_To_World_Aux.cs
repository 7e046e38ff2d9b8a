/*
 * Places and scales an object from a rectangle given in design pixels with a top-left origin.
 * SetPosition turns the rectangle's centre into screen coordinates, flipping y because screen y
 * grows upward, then into world space. It then sets z to the background or static layer.
 */
using UnityEngine;

public class S_Screen_To_World_Aux : MonoBehaviour {

    public int pixel_X;
    public int pixel_Y;
    public int size_X;
    public int size_Y;
    public bool initialSetup;
    public bool isBackground;

    public void SetPosition()
    {
        transform.localScale = new Vector3(S_Controlador_BuildDinos.ratioScale, S_Controlador_BuildDinos.ratioScale, 1);

        // With ratioScale 1, no offset, pixel_X 100 and size_X 200, the screen x is 200.
        transform.position =
            Camera.main.ScreenToWorldPoint(new Vector3(S_Controlador_BuildDinos.ratioScale * pixel_X + S_Controlador_BuildDinos.aspectCorrect.x + (size_X / 2f) * S_Controlador_BuildDinos.ratioScale,
                Screen.height - (S_Controlador_BuildDinos.ratioScale * pixel_Y + S_Controlador_BuildDinos.aspectCorrect.y + (size_Y / 2f) * S_Controlador_BuildDinos.ratioScale), 1));

        Vector3 posTmp = transform.position;
        posTmp.z = isBackground ? S_Controlador_BuildDinos.BACK_LAYER : S_Controlador_BuildDinos.STATIC_LAYER;
        transform.position = posTmp;
    }
    // Use this for initialization
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {

	}
}
