/*
 * Drives the in-game HUD and pause panel. It runs the game clock at 1.2x, and sets it to 0 while
 * the options panel is open. During that pause it silences every AudioSource that has no
 * Soundtracks component. The sound on/off choice is stored under the PlayerVolume key, which the
 * main menu also reads and writes, so it carries between scenes. The other buttons move the
 * Player-tagged object back to the vehicle spawner or reload scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuHandlerGameplay : MonoBehaviour
{
	static MenuHandlerGameplay _Instance;
	
	public static MenuHandlerGameplay Instance
	{
		get
		{
			// Found lazily on first access and then cached; once the cached object is destroyed,
			// Unity's null check fails and the next access searches the scene again.
			if(_Instance == null)
			{
				_Instance = FindObjectOfType<MenuHandlerGameplay>();
			}
			return _Instance;
		}
	}
	
	public Slider totalEnergyBar;
	public Text totalPointsLabel;
	
	public Animator overSpeedBar;
		
    public GameObject gameplayCanvas;
	public GameObject gameoverCanvas;
	public GameObject gameoversharing;
    public AudioClip batterySFX;
    public AudioClip coinsSFX;
    public AudioClip lowBatterySFX;
	public GameObject optionsMenu;

	public Image soundSprite;
	public Sprite soundsONSprite;
	public Sprite soundsOFFSprite;

	public bool optionsMenuOn;
	public bool soundsOn;

	void Start() {

		Time.timeScale = 1.2f;

		// On first run only the key is written; the listener volume and the sprite keep whatever
		// they already were.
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

	}

	public void EnableMenu(GameObject activeMenu) {

		if(activeMenu == null) {
			optionsMenu.SetActive(false);
		}
		else {
			optionsMenu.SetActive(false);
			activeMenu.SetActive(true);
		}
	}

	public void OptionsMenu() {

		AudioSource[] speakers = FindObjectsOfType<AudioSource>();

		// Pausing disables non-music sources rather than stopping them, so the second call resumes
		// them; sources with Soundtracks keep playing throughout.
		if(optionsMenuOn == false) {
			EnableMenu(optionsMenu);
			Time.timeScale = 0;
			optionsMenuOn = true;

			foreach(AudioSource speaker in speakers)
			{
    			if (speaker.GetComponent<Soundtracks>() == null) {
					speaker.enabled = false;
				}
			}
		}
		else {
			EnableMenu(null);
			// Restores the same 1.2 speed that Start sets, not 1.
			Time.timeScale = 1.2f;
			optionsMenu.SetActive(false);
			optionsMenuOn = false;

			foreach(AudioSource speaker in speakers)
			{
    			 if (speaker.GetComponent<Soundtracks>() == null) {
					speaker.enabled = true;
				}
			}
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

	public void ResetCar() {
		SceneVehicleSpawner resetSpawn = GameObject.FindObjectOfType<SceneVehicleSpawner>();
		GameObject.FindGameObjectWithTag("Player").transform.position = resetSpawn.transform.position;
		GameObject.FindGameObjectWithTag("Player").transform.rotation = resetSpawn.transform.rotation;
	}

	public void RestartScene() {
		Application.LoadLevel(Application.loadedLevel);
	}

	public void MainMenu() {
		Application.LoadLevel(0);
	}
}
