/*
 * Draws a medal over a glow image that keeps spinning: Start restarts a two-second, 360-degree
 * LeanTween rotation of the glow rect forever, and OnGUI draws the glow, then resets GUI.matrix so
 * the medal is drawn with no transform.
 */
using UnityEngine;
using System.Collections;

public class S_Test : MonoBehaviour 
{
    public Texture2D img_medal_G;
    public Texture2D img_medal_Glow;

    LTRect medalGlow;

    IEnumerator Start()
    {
        medalGlow = new LTRect(432,456,128,128);

        while(true)
        {
            LeanTween.rotate(medalGlow,360,2);
            yield return new WaitForSeconds(2f);
        }
    }
	
    void OnGUI()
    {
        
        GUI.DrawTexture(medalGlow.rect,img_medal_Glow);


        GUI.matrix = Matrix4x4.identity;
        GUI.DrawTexture(new Rect(432, 456, img_medal_G.width, img_medal_G.height), img_medal_G);
    }

	void Update () {
	
	}
}
