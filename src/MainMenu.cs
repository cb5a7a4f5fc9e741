/*
 * Draws the main menu with immediate-mode GUI in a fixed 2048x1536 design space that is stretched
 * to the real screen every frame. The play button loads scene index 1, and the second button calls
 * showAds, as Start does. The sound toggle flips the sound flag, which also gates the click sound,
 * and pauses or resumes this object's AudioSource.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	public Texture2D BGtexture;

	public Texture2D titletexture;

	public GUIStyle plybtnstyle;

	public GUIStyle MoreGamebtnstyle;

	public GUIStyle SoundBtnstyle;

	public GUIStyle SoundBtnstyle2;

	public AudioClip Buttonclicksound;

	public bool sound;

	private Vector3 scale;

	public int x1;

	public int y1;

	public int x2;

	public int y2;

	public int x3;

	public int y3;

	public int x4;

	public int y4;

	public int x5;

	public int y5;

	public int x6;

	public int y6;

	public int x7;

	public int y7;

	public int x8;

	public int y8;

	public bool PaidVersion;

	public float originalWid = 2048f;

	public float originalHeig = 1536f;

	private void Awake()
	{
		Application.targetFrameRate = 60;
	}

	private void Start()
	{
		this.showAds();
	}

	private void OnGUI()
	{
		// Escape is polled before any drawing, so the early return leaves GUI.matrix untouched and
		// needs no restore.
		if (Input.GetKey(KeyCode.Escape))
		{
			Application.Quit();
			return;
		}
		// For example, on a 1024x768 screen both scales are 0.5, so the 452-wide play button draws
		// 226 pixels wide; other aspect ratios stretch the layout unevenly.
		this.scale.x = Screen.width / this.originalWid;
		this.scale.y = Screen.height / this.originalHeig;
		this.scale.z = 1f;
		Matrix4x4 matrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, this.scale);
		GUI.DrawTexture(new Rect(0f, 0f, this.originalWid, this.originalHeig), this.BGtexture);
		GUI.DrawTexture(new Rect(this.originalWid - 1779f, this.originalHeig - 1475f, 1536f, 330f), this.titletexture);
		if (GUI.Button(new Rect(this.originalWid - 721f, this.originalHeig - 640f, 452f, 238f), string.Empty, this.plybtnstyle))
		{
			Application.LoadLevel(1);
		}
		if (GUI.Button(new Rect(this.originalWid - 910f, this.originalHeig - 317f, 831f, 238f), string.Empty, this.MoreGamebtnstyle))
		{
			this.showAds();
			if (this.sound)
			{
				AudioSource.PlayClipAtPoint(this.Buttonclicksound, base.transform.position);
			}
		}
		if (this.sound)
		{
			if (GUI.Button(new Rect(140f, this.originalHeig - 300f, 192f, 216f), string.Empty, this.SoundBtnstyle))
			{
				this.sound = false;
				base.GetComponent<AudioSource>().Pause();
			}
		}
		else if (GUI.Button(new Rect(140f, this.originalHeig - 300f, 192f, 216f), string.Empty, this.SoundBtnstyle2))
		{
			this.sound = true;
			base.GetComponent<AudioSource>().Play();
		}
		// Puts back the saved matrix so later GUI code in the frame is not drawn with this scale.
		GUI.matrix = matrix;
	}

	private IEnumerator delay()
	{
		yield return new WaitForSeconds(2f);
		this.showAds();
	}

	private void showAds()
	{
	}
}
