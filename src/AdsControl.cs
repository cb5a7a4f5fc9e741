/*
 * Persists one scene-spanning object that draws a fixed-layout promotion and rating overlay with
 * the immediate-mode GUI and records button presses in PlayerPrefs. Awake keeps a single instance
 * alive across scene loads, and Start loads the rated flag. Each OnGUI pass scales a 2048 by 1536
 * reference layout to the current screen. It then draws the first scene's promo panel and, while
 * gameover is set, either the promo panel with a rate button or the offer screen. The showoffer,
 * showoffer2 and showtext flags pick what is drawn. ShowMessage drives showtext for a timed
 * "Congratulations" label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class AdsControl : MonoBehaviour
{
    private static AdsControl _instance;
    public GUIStyle specilaoffer;
    public GUIStyle specilaoffer2;
    public GUIStyle backbutton;
    public GUIStyle backbutton2;
    public GUIStyle showvideo;
    public GUIStyle p1;
    public GUIStyle p2;
    public GUIStyle rateus;
    public GUIStyle shareus;
    public GUIStyle textstyle;
    public GUIStyle healthstyle;
	public float originalWid = 2048;
	public float originalHeig = 1536;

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
    public bool showoffer;

    public Texture2D Titletexture;
    public bool adavaialble;
    public bool gameover;
    public bool userrated;
    public bool usershared;
    public bool showtext;
    public Texture2D BGtexture;
    public Texture2D BGtexture2;
    public bool showoffer2;
    float xShake;
    float yShake;
    protected AdsControl() { }
    public static AdsControl Instance
    {
        get
        {
            return _instance;
        }
    }
    /// <summary>
    /// If another AdsControl already exists, this newer copy destroys itself. Otherwise it becomes
    /// the shared Instance and survives scene loads.
    /// </summary>
    void Awake()
    {
        if (FindObjectsOfType(typeof(AdsControl)).Length > 1)
        {
            Destroy(gameObject);
            // Destroy only takes effect at the end of the frame, so returning here stops the
            // duplicate from overwriting _instance.
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);

    }
	public void showAds()
	{
		
	}
    void Start()
    {      
        adavaialble = false;
        gameover = false;
        showtext = false;
        showoffer2 = false;
        // A missing "userrated" key is written as 0, so later GetInt calls on it find a stored
        // value. Button presses write the key directly and do not update the userrated field.
        if (PlayerPrefs.HasKey("userrated"))
        {
            if (PlayerPrefs.GetInt("userrated") == 0)
            {
                userrated = false;

            }
            else
            {
                userrated = true;
            }
        }
		else
		{
			PlayerPrefs.SetInt("userrated", 0);
			userrated = false;
		}


    }


    /// <summary>
    /// A completed view stores 3 under "powerupgradedone", the same value the rate and share
    /// buttons write. An incomplete view changes nothing.
    /// </summary>
    void onMediaFinished(bool viewCompleted)
    {
           
        if (viewCompleted)
        {
            PlayerPrefs.SetInt("powerupgradedone", 3);
        }
        else
        {
        }
    }
   
    void OnGUI()
    {

		// All rects below are in 2048 by 1536 reference units. For example, a 1024 by 768 screen
		// gives a scale of 0.5 on both axes, so a rect at x 1007 lands at pixel 503.5.
		scale.x = Screen.width/originalWid; // calculate hor scale
		scale.y = Screen.height/originalHeig; // calculate vert scale
		scale.z = 1;
		
		var svMat = GUI.matrix; // save current matrix
		// substitute matrix - only scale is altered from standard
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

         
		
        
        // A lower depth draws this GUI above OnGUI output from scripts with higher depth.
        GUI.depth = -1;
		
               
        // Build index 0 always shows the promo panel, whether or not gameover is set.
        if (Application.loadedLevel == 0)
        {
            GUI.DrawTexture(new Rect(8, 12, 1089, 441), BGtexture);

            if (GUI.Button(new Rect(375, 50, 317, 347), "", p1))
            {
                Application.OpenURL("https://apps.example/app/first-promo");
            }
            if (GUI.Button(new Rect(725, 51, 317, 347), "", p2))
            {
                Application.OpenURL("https://apps.example/app/second-promo");
            }
        }



        // The showoffer2 screen and the "Congratulations" label are nested in this block, so they
        // appear only while gameover is true.
        if (gameover)
        {
            if (!showoffer)
            {

                GUI.DrawTexture(new Rect(8, 12, 1089, 441), BGtexture);

                if (GUI.Button(new Rect(375, 50, 317, 347), "", p1))
                {
                    Application.OpenURL("https://apps.example/app/first-promo");
                }
                if (GUI.Button(new Rect(725, 51, 317, 347), "", p2))
                {
                    Application.OpenURL("https://apps.example/app/second-promo");
                }
                // The rate button is placed at a new random spot every GUI pass, which makes it
                // jitter. With the default 2048 by 1536 layout, x falls between 214 and 224 and y
                // between 498 and 506.
                xShake = UnityEngine.Random.Range(originalWid/2-800.0f, originalWid/2-810.0f);
                yShake = UnityEngine.Random.Range(originalHeig - 1038.0f, originalHeig  - 1030.0f);
              
                if (GUI.Button(new Rect(xShake, yShake, 450, 450), "", rateus))
                {
                    PlayerPrefs.SetInt("userrated", 1);
                    PlayerPrefs.SetInt("powerupgradedone", 3);
                    Application.OpenURL("https://apps.example/app/rate-ios");
                }
             

            }


            else
            {

               
                    GUI.DrawTexture(new Rect(-10, -10, 2081, 1558), Titletexture);
                    if (GUI.Button(new Rect(25, 1293, 203, 230), "", backbutton))
                {
                    showoffer = false;                   
                    // Each matching condition starts its own two-second ShowMessage, so up to
                    // three may run at once. All of them set and clear the same flag.
                    if (PlayerPrefs.GetInt("powerupgradedone") == 1)
                    {
						StartCoroutine(ShowMessage(2F));

                    }
                    if (PlayerPrefs.GetInt("powerupgradedone") == 3)
                    {
						StartCoroutine(ShowMessage(2F));
                    }


                    if (PlayerPrefs.GetInt("userrated") == 1)
                    {
						StartCoroutine(ShowMessage(2F));
                    }



                }                  

                if (GUI.Button(new Rect(1007, 739, 328, 297), "", rateus))
                    {
                    PlayerPrefs.SetInt("userrated", 1);
                    PlayerPrefs.SetInt("powerupgradedone", 3);
                    Application.OpenURL("https://apps.example/app/rate-android");
                    }
                    if (GUI.Button(new Rect(593, 791, 269, 261), "", shareus))
                    {
                    PlayerPrefs.SetInt("userrated", 1);
                    PlayerPrefs.SetInt("powerupgradedone", 3);
                    Application.OpenURL("https://apps.example/app/rate-android");
                }
                    if (GUI.Button(new Rect(134, 791, 269, 261), "", healthstyle))
                    {
                        PlayerPrefs.SetInt("powerupgradedone", 3);
                        Application.OpenURL("https://apps.example/app/rate-android");
                    }
                                
            }

        // Both close buttons on this screen clear showoffer as well as showoffer2. The next pass
        // therefore falls back to the promo panel rather than the offer screen.
        if (showoffer2)
        { 

                GUI.DrawTexture(new Rect(-10, -10, 2081, 1558), BGtexture2);

                 if (GUI.Button(new Rect(325, 1293, 203, 230), "", backbutton2))
                 {
                     showoffer2 = false;
                     showoffer = false;
                 }

                if (GUI.Button(new Rect(940, 234, 229, 237), "", rateus))
                {
                    // Each of these three buttons stores 85 under "zombcount" before opening the
                    // store page.
                    PlayerPrefs.SetInt("zombcount", 85);
                    Application.OpenURL("https://apps.example/app/rate-android");
                }
                  if (GUI.Button(new Rect(1227, 426, 213, 196), "", shareus))
                {
                    PlayerPrefs.SetInt("zombcount", 85);
                        Application.OpenURL("https://apps.example/app/rate-android");
                }
                       if (GUI.Button(new Rect(1529, 583, 210, 232), "", healthstyle))
                       { 
                           PlayerPrefs.SetInt("zombcount", 85);
                           Application.OpenURL("https://apps.example/app/rate-android");
                    }
                
        }

            if (showtext)
            {
                GUI.Label(new Rect(371, 615, 233, 203), "Congratulations", textstyle);
            } 
        }

		
		// Restoring the saved matrix keeps the scaling from affecting GUI code that runs later.
		GUI.matrix = svMat;
	
	}
					
			


   /// <summary>
   /// Shows the label for delay seconds of scaled game time. If one run ends while a later run is
   /// still waiting, the label is cleared early.
   /// </summary>
   System.Collections.IEnumerator ShowMessage(float delay) {
		showtext = true;
		yield return new WaitForSeconds(delay);
		showtext = false;
	}
}
