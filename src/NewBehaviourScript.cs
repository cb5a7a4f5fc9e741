/*
 * Draws a single rate-us button in the same 2048x1536 design space, scaled to the screen each
 * frame, that opens a store page in the browser when clicked, then restores the previous GUI
 * matrix.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
	public GUIStyle rateus;

	public int x1;

	public int y1;

	public int x2;

	public int y2;

	private Vector3 scale;

	public float originalWidth = 2048f;

	public float originalHeight = 1536f;

	private void OnGUI()
	{
		this.scale.x = Screen.width / this.originalWidth;
		this.scale.y = Screen.height / this.originalHeight;
		this.scale.z = 1f;
		Matrix4x4 matrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, this.scale);
		if (GUI.Button(new Rect(825f, 809f, 390f, 145f), string.Empty, this.rateus))
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.heli.racing");
		}
		GUI.matrix = matrix;
	}
}
