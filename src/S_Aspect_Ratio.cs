using UnityEngine;

/// <summary>
/// Fits the 1280x800 layout to the screen: the same even scale and letterbox or pillarbox offset
/// that the game controllers work out in their Start.
/// </summary>
public static class S_Aspect_Ratio
{
	private const float originAspectRat = 1.6f;

	public static Matrix4x4 Calcula_Matriz()
	{
		float aspectRat = (float)Screen.width / (float)Screen.height;
		Vector3 aspectCorrect;
		float ratioScale;

		if (aspectRat >= originAspectRat) {
			aspectCorrect = Camera.main.ViewportToScreenPoint(new Vector3((1 - (originAspectRat / aspectRat)) / 2, 0, 0));
			ratioScale = Screen.height / 800f;
		} else {
			aspectCorrect = Camera.main.ViewportToScreenPoint(new Vector3(0, (1 - (aspectRat / originAspectRat)) / 2, 0));
			ratioScale = Screen.width / 1280f;
		}

		return Matrix4x4.TRS(aspectCorrect, Quaternion.identity, new Vector3(ratioScale, ratioScale, 1));
	}
}
