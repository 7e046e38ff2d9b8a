/*
 * Lets a puzzle piece be pressed, dragged out of the slider area, and dropped either back onto the
 * slider or onto the layout. On the layout it looks up the spot under the pointer and, when the
 * values match, snaps onto it and starts the manager's win check. The manager is the component on
 * the scene object named Controlador and also supplies the shared scale, aspect offset and z
 * layers.
 */
using UnityEngine;

public class S_Piece : MonoBehaviour {

    /// <summary>
    /// Only pieces with moveable set react to a press. It is cleared when a piece goes back to the
    /// slider.
    /// </summary>
    public bool moveable;
    /// <summary>
    /// Compared with a layout spot's value on drop. Equal values mean the right place.
    /// </summary>
    public int value;
    public int slider_pos;
    public Texture2D img_piece;

    private S_Controlador_BuildDinos manager;

    private bool moving;
    private bool touching;

    private SpriteRenderer my_SR;

    Rect logo_Rect;
    Rect back_Rect;
    Rect reset_Rect;

	// Use this for initialization
	void Start () {

        // Design-pixel rectangles scaled by ratioScale and shifted by the letterbox offset. For
        // example, ratioScale 1.5 with no offset puts back_Rect at (27, 978) with a side of 192.
        logo_Rect = new Rect(0 * S_Controlador_BuildDinos.ratioScale + S_Controlador_BuildDinos.aspectCorrect.x,
                         16 * S_Controlador_BuildDinos.ratioScale + S_Controlador_BuildDinos.aspectCorrect.y,
                         512 * S_Controlador_BuildDinos.ratioScale,
                         256 * S_Controlador_BuildDinos.ratioScale);

        back_Rect = new Rect(18 * S_Controlador_BuildDinos.ratioScale + S_Controlador_BuildDinos.aspectCorrect.x,
                             652 * S_Controlador_BuildDinos.ratioScale + S_Controlador_BuildDinos.aspectCorrect.y,
                             128 * S_Controlador_BuildDinos.ratioScale,
                             128 * S_Controlador_BuildDinos.ratioScale);

        reset_Rect = new Rect(223 * S_Controlador_BuildDinos.ratioScale + S_Controlador_BuildDinos.aspectCorrect.x,
                              666 * S_Controlador_BuildDinos.ratioScale + S_Controlador_BuildDinos.aspectCorrect.y,
                              128 * S_Controlador_BuildDinos.ratioScale,
                              128 * S_Controlador_BuildDinos.ratioScale);

        manager = GameObject.Find("Controlador").GetComponent<S_Controlador_BuildDinos>();
	}
	
	// Update is called once per frame
	void Update () {

        if (moveable && Input.GetMouseButtonDown(0))
        {
            Vector2 rayOrigin = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The press counts only if the one collider found at this point on the IncompletePiece
            // layer is this piece's own. Overlapping pieces are not grabbed together, and pieces
            // moved to CompletePiece can't be picked up again.
            if (gameObject.GetComponent<BoxCollider2D>() == Physics2D.OverlapPoint(rayOrigin, 1 << LayerMask.NameToLayer("IncompletePiece")))
            {
                touching = true;
            }
        }

        if (touching && Input.GetMouseButton(0))
        {
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            
            // Dragging starts only once the pointer leaves the slider area. The moving flag makes
            // the manager removal run once per drag.
            if (!moving && (Physics2D.OverlapPoint(mousePos, 1 << LayerMask.NameToLayer("SliderGUI")) == null))
            {
                moving = true;
                StartCoroutine(manager.Remove_From_List(this));  
            }

            if (moving)
                transform.position = new Vector3(mousePos.x, mousePos.y, S_Controlador_BuildDinos.MOVE_LAYER);      
        }

        if (touching && Input.GetMouseButtonUp(0))
        {
            if (!moving)
            {
                touching = false;
                return;
            }

            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            moving = false;
            touching = false;
           
            // A drop back on the slider hands the piece to the manager and keeps it still until
            // moveable is set again.
            if (Physics2D.OverlapPoint(mousePos, 1 << LayerMask.NameToLayer("SliderGUI")) != null)
            {
                moveable = false;
                StartCoroutine(manager.Insert_Into_List(this));

            }else
            {
                transform.position = new Vector3(mousePos.x, mousePos.y, S_Controlador_BuildDinos.STATIC_LAYER);
                Check_Piece_Pos(mousePos);
            }
        }
	}

    // Build Sprite for in-game pieces
    public void BuildSprite()
    {
        // Must run before the piece can be grabbed, because the press test compares against the
        // collider added here.
        Sprite s = Sprite.Create(img_piece,
                         new Rect(0, 0, img_piece.width, img_piece.height),
                          new Vector2(0.5f, 0.5f));
        my_SR = gameObject.AddComponent<SpriteRenderer>();
        my_SR.sprite = s;

        transform.localScale = new Vector3(S_Controlador_BuildDinos.ratioScale, S_Controlador_BuildDinos.ratioScale, 1);

        transform.position = new Vector3(transform.position.x, transform.position.y, S_Controlador_BuildDinos.MOVE_LAYER);

        gameObject.layer = LayerMask.NameToLayer("IncompletePiece");
        BoxCollider2D col = gameObject.AddComponent<BoxCollider2D>();
        col.size = new Vector2(2, 1.28f);
    }
    
    // Check if this piece is in the right place of the layout
    private void Check_Piece_Pos(Vector2 pos)
    {
        // Layout spots must carry an S_Piece with their value. Snapping copies the spot's position
        // and rotation, with z set to COMPLETE_LAYER.
        Collider2D col =  Physics2D.OverlapPoint(pos, 1 << LayerMask.NameToLayer("LayoutPiece"));
        if (col != null)
        {
            if (col.gameObject.GetComponent<S_Piece>().value == this.value)
            {
                manager.Play_Bt_Correct();
                Vector3 tmp = col.transform.position;
                tmp.z = S_Controlador_BuildDinos.COMPLETE_LAYER;
                this.transform.position = tmp;
                this.transform.rotation = col.transform.rotation;
                this.gameObject.layer = LayerMask.NameToLayer("CompletePiece");
               
                StartCoroutine(manager.CheckWinCondition());
            }
            else
            {
                manager.Play_Bt_Drop_Piece();
            }
        }else
        {
            manager.Play_Bt_Drop_Piece();
        }
    }
}
