/*
 * Runs the main menu. It switches between panels, toggles sound and graphics quality, and keeps
 * the coin label in step with the saved PlayerCoins value. It stores the chosen car and scene in
 * PlayerPrefs for the next scene to read. Start seeds the PlayerCoins, PlayerVolume and EC keys so
 * later reads find them. FixedUpdate polls EC and turns values 1 to 4 into coin grants, so
 * anything that writes EC adds coins on the next physics step. StartScene relies on SelectScene
 * having run first, since it loads whatever name is stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuHandlerMainMenu : MonoBehaviour
{
    static MenuHandlerMainMenu _Instance;
	
	public static MenuHandlerMainMenu Instance
	{
		get
		{
			// Cached after the first scene search; a destroyed instance compares equal to null, so
			// the next access searches again.
			if(_Instance == null)
			{
				_Instance = FindObjectOfType<MenuHandlerMainMenu>();
			}
			return _Instance;
		}
	}
	
	public Text coinsLabel;
    public GameObject backgroundMenu;
    public GameObject entranceMenu;
    public GameObject optionsMenu;
    public GameObject graphicsMenu;
    public GameObject gameTypeMenu;
    public GameObject selectVehicleMenu;
    public GameObject showroom;
    public GameObject freeRideStagesMenu;
    public GameObject parkingStagesMenu;
    public GameObject getCoinsMenu;
    public GameObject loadingMenu;
    public bool optionsMenuOn;
    public bool graphicsMenuOn;
	public bool showroomMenuOn;
    public bool soundsOn;

	public Image soundSprite;
	public Sprite soundsONSprite;
	public Sprite soundsOFFSprite;

	public AudioSource musicSource;
    
    /// <summary>
    /// Read from PlayerPrefs on every access, so it reflects grants made anywhere; it gives 0 if
    /// the key is missing.
    /// </summary>
    public int playerCoins { 
		get { 
			return PlayerPrefs.GetInt("PlayerCoins");
        }
    }
    void Start() {

		Time.timeScale = 1;
		Application.targetFrameRate = 50;

		if(!PlayerPrefs.HasKey("PlayerCoins")) {
			PlayerPrefs.SetInt("PlayerCoins", 0);
		}

		if(!PlayerPrefs.HasKey("PlayerVolume")) {
			PlayerPrefs.SetInt("PlayerVolume", 1);
			soundsOn = true;
		}
		else if(PlayerPrefs.GetInt("PlayerVolume") == 0) {
			AudioListener.volume = 0;
			soundSprite.sprite = soundsOFFSprite;
			soundsOn = false;
		}
		else {
			AudioListener.volume = 1;
			soundSprite.sprite = soundsONSprite;
			soundsOn = true;
		}

		 if (!PlayerPrefs.HasKey("EC")) {
    	   PlayerPrefs.SetInt("EC", 0); // creates an EC key with the value 0
	     }

    }

    void Update() {
	      DisplayingGUI();
    }

    void FixedUpdate() {

        // Each branch sets EC back to 0 before granting, so a value pays out once and the later
        // checks in the same call read 0. For example, EC = 3 adds 500000 coins and no other
        // branch fires.
        if (PlayerPrefs.GetInt("EC") == 1) {
            PlayerPrefs.SetInt("EC", 0);
            EarnVirtualItem2(true);
        }

        if (PlayerPrefs.GetInt("EC") == 2)
        {
            PlayerPrefs.SetInt("EC", 0);
            EarnVirtualItem3(true);
        }

        if (PlayerPrefs.GetInt("EC") == 3)
        {
            PlayerPrefs.SetInt("EC", 0);
            EarnVirtualItem4(true);
        }

        if (PlayerPrefs.GetInt("EC") == 4)
        {
            PlayerPrefs.SetInt("EC", 0);
            EarnVirtualItem5(true);
        }
    }

    /// <summary>
    /// Hides every listed panel, then shows the one passed in; backgroundMenu and showroom are not
    /// in the list and keep their state. A null argument throws after the others are already
    /// hidden.
    /// </summary>
    public void EnableMenu(GameObject activeMenu) {
        entranceMenu.SetActive(false);
        optionsMenu.SetActive(false);
        graphicsMenu.SetActive(false);
        gameTypeMenu.SetActive(false);
        selectVehicleMenu.SetActive(false);
        freeRideStagesMenu.SetActive(false);
		parkingStagesMenu.SetActive(false);
        getCoinsMenu.SetActive(false);
		loadingMenu.SetActive(false);
        activeMenu.SetActive(true);
    }

    public void OptionsMenu() {
        // Opening options closes graphics, and GraphicsMenu does the reverse, so at most one of
        // the two is shown; closing one leaves the other untouched.
        if(optionsMenuOn == false) {
            optionsMenu.SetActive(true);
            optionsMenuOn = true;
            graphicsMenu.SetActive(false);
            graphicsMenuOn = false;
        }
        else {
            optionsMenu.SetActive(false);
            optionsMenuOn = false;
        }
    }

    public void GraphicsMenu() {
        if(graphicsMenuOn == false) {
            graphicsMenu.SetActive(true);
            graphicsMenuOn = true;
            optionsMenu.SetActive(false);
            optionsMenuOn = false;
        }
        else {
            graphicsMenu.SetActive(false);
            graphicsMenuOn = false;
        }
    }

	public void EnableSound() {
        
        if(PlayerPrefs.GetInt("PlayerVolume") == 0) {
			PlayerPrefs.SetInt("PlayerVolume", 1);
			AudioListener.volume = 1;
			soundSprite.sprite = soundsONSprite;
			soundsOn = true;
		}
		else {
			PlayerPrefs.SetInt("PlayerVolume", 0);
			AudioListener.volume = 0;
			soundSprite.sprite = soundsOFFSprite;
			soundsOn = false;
		}
    }


    public void EnableBackground() {
        backgroundMenu.SetActive(true);
    }

    public void DisableBackground() {
        backgroundMenu.SetActive(false);
    }

    public void ShowroomMenu() {
		if(showroomMenuOn == false) {
			showroom.SetActive(true);
			showroomMenuOn = true;
            // A car is spawned on each open, not on close.
            Showroom.Instance.SpawnCar();
        }
		else {
			showroom.SetActive(false);
            showroomMenuOn = false;
        }
    }

    public void SelectCar(int carIndex) {
        PlayerPrefs.SetInt("CarIndex", carIndex);
    }	

    public void SelectScene(string selectedLevelIndex) {
        PlayerPrefs.SetString("SceneIndex", selectedLevelIndex);
    }

	public void StartScene() {
        // Loaded by scene name, as SelectScene stores it.
        string selectedScene = PlayerPrefs.GetString("SceneIndex");
		Debug.Log(selectedScene);
        Application.LoadLevel(selectedScene);
    }

    public void DisplayingGUI() {
		// Compares the text first so the label is rewritten only when the coin total changes.
		if(coinsLabel.text != playerCoins.ToString()) {
			coinsLabel.text = playerCoins.ToString();
		}
    }
    public void LowGraphics() {
        // Index into the project's list of quality levels, so the meaning of 0, 3 and 5 depends on
        // how many levels it defines.
        QualitySettings.SetQualityLevel(0);
    }

    public void MedGraphics() {
        QualitySettings.SetQualityLevel(3);
    }

    public void HighGraphics() {
        QualitySettings.SetQualityLevel(5);
    }

    /// <summary>
    /// Adds 1500 coins; unlike the four methods below, it is not reached through the EC poll in
    /// FixedUpdate.
    /// </summary>
    public void EarnVirtualItem(bool successful) {
        if (successful) {
            PlayerPrefs.SetInt("PlayerCoins", playerCoins + 1500);
        } else {
            
        }
    }

    public void EarnVirtualItem2(bool successful) {
        if (successful) {
            PlayerPrefs.SetInt("PlayerCoins", playerCoins + 50000);
        } else {
            
        }
    }

    public void EarnVirtualItem3(bool successful) {
        if (successful) {
            PlayerPrefs.SetInt("PlayerCoins", playerCoins + 250000);
        } else {
            
        }
    }

    public void EarnVirtualItem4(bool successful) {
        if (successful) {
            PlayerPrefs.SetInt("PlayerCoins", playerCoins + 500000);
        } else {
            
        }
    }

    public void EarnVirtualItem5(bool successful) {
        if (successful) {
            PlayerPrefs.SetInt("PlayerCoins", playerCoins + 1500000);
        } else {
            
        }
    }

    public void Exit() {
        Application.Quit();
    }
}
