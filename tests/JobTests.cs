/*
 * xUnit tests that drive the example's scenes through typed commands, then check what the scripts
 * logged, drew, stored in PlayerPrefs and switched on or off. xUnit builds a new instance for each
 * test, so the constructor's Example.Start resets the static Host world and loads the title scene
 * before every test. Because Host, PlayerPrefs and Time are static, the assembly attribute turns
 * off parallel runs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One short test for each thing the scripts do, through the example's scenes, then the branches they rest on.
public class JobTests
{
	public JobTests() => Example.Start();

	static void Do(params string[] commands) { foreach (string c in commands) Example.Do(c); }
	static bool Logged(string text) => Host.Log.Any(l => l.Contains(text));
	/// <summary>
	/// Drawn is cleared each frame, so this sees only the latest frame's OnGUI and gives null for
	/// anything that frame left out.
	/// </summary>
	static Drawn Drew(string name) => Host.Drawn.LastOrDefault(d => d.Name == name);
	static GameObject Obj(string name) => Host.Objects.First(g => g.name == name);
	static int Pref(string key) => PlayerPrefs.GetInt(key);
	static AdsControl Ads => Object.FindObjectOfType<AdsControl>();

	static void Level(int level)
	{
		Host.Load(level);
		// At 60 frames a second, 0.1 s is six frames, enough for Start and the first coroutine
		// steps.
		Do("wait 0.1");
	}

	[Fact]
	public void TitleMenu()
	{
		MainMenu menu = Object.FindObjectOfType<MainMenu>();
		Assert.Equal("0,0 1024x768", Drew("MainMenu.BGtexture").Rect.ToString());
		Assert.NotNull(Drew("MainMenu.titletexture"));
		// Each pair of clicks is expected to toggle the title sound; while it is off, no button
		// click sound is logged.
		Do("click 100 650", "click 700 650");
		Assert.False(menu.sound || menu.GetComponent<AudioSource>().isPlaying);
		Assert.NotNull(Drew("MainMenu.SoundBtnstyle2"));
		Assert.False(Logged("PlayClipAtPoint"));
		Do("click 100 650", "click 700 650");
		Assert.True(menu.GetComponent<AudioSource>().isPlaying);
		Assert.True(Logged("PlayClipAtPoint MainMenu.Buttonclicksound"));
		Do("key Escape");
		// Host.Quit only stops Main's input loop, so later commands here still run frames.
		Assert.True(Host.Quit);
		Assert.Null(Drew("MainMenu.BGtexture"));
		Do("click 700 500");
		// The click asks for a load, which Frame carries out at the end of that same frame.
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void PromoBannersAndOneAdsControl()
	{
		AdsControl first = Ads;
		Do("click 250 100", "click 420 100");
		Assert.True(Logged("OpenURL https://apps.example/app/first-promo"));
		Assert.True(Logged("OpenURL https://apps.example/app/second-promo"));
		Assert.True(PlayerPrefs.HasKey("userrated"));
		Level(1);
		Assert.Null(Drew("AdsControl.p1"));
		Level(0);
		// TitleScene adds another AdsControl each time it is built, yet the first instance is
		// expected to outlive both loads and be the only one left.
		Assert.Same(first, Assert.Single(Object.FindObjectsOfType<AdsControl>()));
	}

	[Fact]
	public void GameOverPanelRateUs()
	{
		Do("set AdsControl.gameover true", "wait 0.1");
		Rect rate = Drew("AdsControl.rateus").Rect;
		// Ranges, not exact values, leave a few pixels of slack for the rect the stub's GUI matrix
		// produces.
		Assert.InRange(rate.x, 107, 112);
		Assert.InRange(rate.y, 249, 253);
		Do("click 200 350");
		Assert.Equal((1, 3), (Pref("userrated"), Pref("powerupgradedone")));
		Assert.True(Logged("OpenURL https://apps.example/app/rate-ios"));
	}

	[Fact]
	public void OfferPanelRateThenBackCongratulates()
	{
		Do("set AdsControl.gameover true", "set AdsControl.showoffer true", "click 550 420");
		Assert.Equal((1, 3), (Pref("userrated"), Pref("powerupgradedone")));
		Assert.True(Logged("OpenURL https://apps.example/app/rate-android"));
		// Only the Android rating link opens from the offer panel; the title's Play Store link
		// must not.
		Assert.False(Logged("play.google.com"));
		Do("click 50 700", "wait 0.1");
		Assert.False(Ads.showoffer);
		Assert.Equal("Congratulations", Drew("AdsControl.textstyle").Text);
		Do("wait 2");
		Assert.Null(Drew("AdsControl.textstyle"));
	}

	[Fact]
	public void OfferPanelHealthShareAndBackWithoutFlags()
	{
		Do("set AdsControl.gameover true", "set AdsControl.showoffer true", "click 50 700", "wait 0.1");
		Assert.Null(Drew("AdsControl.textstyle"));
		Do("set AdsControl.showoffer true", "click 120 450");
		Assert.Equal((0, 3), (Pref("userrated"), Pref("powerupgradedone")));
		Do("click 350 450");
		Assert.Equal(1, Pref("userrated"));
	}

	[Fact]
	public void CongratulationsHeldWhileTimeScaleIsZero()
	{
		Do("set AdsControl.gameover true", "set AdsControl.showoffer true", "click 550 420");
		// With timeScale 0, Frame's deltaTime is 0 / 60 = 0 and Time.time stands still, so a
		// WaitForSeconds never runs out and the message stays after 3 s of frames.
		Time.timeScale = 0;
		Do("click 50 700", "wait 3");
		Assert.NotNull(Drew("AdsControl.textstyle"));
	}

	[Fact]
	public void SecondOfferPanel()
	{
		Do("set AdsControl.showoffer2 true", "wait 0.1");
		// showoffer2 alone draws nothing; the second panel also needs gameover.
		Assert.Null(Drew("AdsControl.BGtexture2"));
		Do("set AdsControl.gameover true", "click 660 260");
		Assert.Equal(85, Pref("zombcount"));
		Assert.True(Logged("OpenURL https://apps.example/app/rate-android"));
		Do("set AdsControl.showoffer true", "click 200 700");
		Assert.False(Ads.showoffer2 || Ads.showoffer);
	}

	[Fact]
	public void RateButtonOpensStorePage()
	{
		Do("click 500 440");
		Assert.True(Logged("OpenURL https://play.google.com/store/apps/details"));
	}

	[Fact]
	public void GarageMenu()
	{
		// Set before loading so the garage reads a muted volume when it starts.
		PlayerPrefs.SetInt("PlayerVolume", 0);
		Level(1);
		MenuHandlerMainMenu menu = MenuHandlerMainMenu.Instance;
		Assert.Equal((0f, "MenuHandlerMainMenu.soundsOFFSprite", "0"), (AudioListener.volume, menu.soundSprite.sprite.name, menu.coinsLabel.text));
		Do("press EnableMenu optionsMenu");
		Assert.True(menu.optionsMenu.activeSelf && menu.backgroundMenu.activeSelf && !menu.entranceMenu.activeSelf);
		Do("press GraphicsMenu");
		Assert.True(menu.graphicsMenu.activeSelf && !menu.optionsMenu.activeSelf);
		Do("press OptionsMenu");
		Assert.True(menu.optionsMenu.activeSelf && !menu.graphicsMenu.activeSelf);
		Do("press OptionsMenu", "press DisableBackground");
		Assert.False(menu.optionsMenu.activeSelf || menu.backgroundMenu.activeSelf);
		Do("press EnableBackground", "press EnableSound", "press MedGraphics");
		Assert.True(menu.backgroundMenu.activeSelf);
		// MedGraphics is expected to set quality level 3 and HighGraphics level 5.
		Assert.Equal((1, 1f, "MenuHandlerMainMenu.soundsONSprite", 3), (Pref("PlayerVolume"), AudioListener.volume, menu.soundSprite.sprite.name, QualitySettings.GetQualityLevel()));
		Do("press HighGraphics");
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		Do("press Exit");
		Assert.True(Host.Quit);
	}

	[Fact]
	public void ShowroomShowsPickedCar()
	{
		Level(1);
		Do("press SelectCar 1", "press ShowroomMenu");
		Assert.True(Obj("showroom").activeSelf && Obj("car1").activeSelf && !Obj("car0").activeSelf);
		Do("press ShowroomMenu");
		Assert.False(Obj("showroom").activeSelf);
	}

	[Fact]
	public void StageChoice()
	{
		Level(1);
		// An unknown stage name logs the stub's scene error and leaves level 1 in place; Parking
		// is registered fourth, so it loads as 3.
		Do("press SelectScene Nowhere", "press StartScene", "wait 0.1");
		Assert.True(Logged("Error: scene 'Nowhere'"));
		Assert.Equal(1, Application.loadedLevel);
		Do("press SelectScene Parking", "press StartScene");
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void CoinPacksFromTheStore()
	{
		Level(1);
		Assert.Equal((0, 1, 0), (Pref("PlayerCoins"), Pref("PlayerVolume"), Pref("EC")));
		int coins = 0;
		// Each store code in EC pays its pack, checked after six frames: the coins add up, EC goes
		// back to 0 and the label shows the sum.
		foreach ((int ec, int pack) in new[] { (1, 50000), (2, 250000), (3, 500000), (4, 1500000) })
		{
			PlayerPrefs.SetInt("EC", ec);
			Do("wait 0.1");
			coins += pack;
			Assert.Equal((coins, 0, coins.ToString()), (Pref("PlayerCoins"), Pref("EC"), MenuHandlerMainMenu.Instance.coinsLabel.text));
		}
		MenuHandlerMainMenu.Instance.EarnVirtualItem(true);
		MenuHandlerMainMenu.Instance.EarnVirtualItem(false);
		Assert.Equal(coins + 1500, Pref("PlayerCoins"));
	}

	[Fact]
	public void GameplayMenu()
	{
		PlayerPrefs.SetInt("PlayerVolume", 0);
		Level(2);
		MenuHandlerGameplay menu = MenuHandlerGameplay.Instance;
		// The stage is expected to run at timeScale 1.2 and to restore it when the options close.
		Assert.Equal((1.2f, 0f, "MenuHandlerGameplay.soundsOFFSprite"), (Time.timeScale, AudioListener.volume, menu.soundSprite.sprite.name));
		Do("press OptionsMenu");
		Assert.True(Time.timeScale == 0 && menu.optionsMenu.activeSelf);
		// Pausing keeps the music source, the one marked with Soundtracks, enabled while the
		// engine sound is turned off.
		Assert.True(Obj("music").GetComponent<AudioSource>().enabled && !Obj("engine").GetComponent<AudioSource>().enabled);
		Do("press OptionsMenu");
		Assert.True(Time.timeScale == 1.2f && !menu.optionsMenu.activeSelf && Obj("engine").GetComponent<AudioSource>().enabled);
		Do("press EnableSound");
		Assert.Equal((1, 1f), (Pref("PlayerVolume"), AudioListener.volume));
		GameObject.FindGameObjectWithTag("Player").transform.position = Vector3.zero;
		Do("press ResetCar");
		Assert.Equal("(10, 0, 5)", GameObject.FindGameObjectWithTag("Player").transform.position.ToString());
		Do("press RestartScene");
		Assert.Equal(2, Host.Log.Count(l => l.StartsWith("Loaded level 2")));
		Do("press MainMenu");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void VehicleSpawnsPickedCar()
	{
		Level(1);
		Do("press SelectCar 1", "press SelectScene FreeRide", "press StartScene", "wait 0.1");
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		// Euler(0, 90, 0) reads back through eulerAngles as (0, 90, 0), and the spawner's position
		// carries over.
		Assert.Equal(("car1", "(10, 0, 5)", "(0, 90, 0)"), (player.name, player.transform.position.ToString(), player.transform.eulerAngles.ToString()));
		Assert.False(Obj("car0").activeSelf);
	}

	[Fact]
	public void OilSlickSpinsVehicleForTwoSeconds()
	{
		Level(2);
		// CarIndex is unset, so GetInt gives 0 and car0 is the player.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		WheelCollider[] wheels = player.GetComponentsInChildren<WheelCollider>();
		// The cone is no vehicle, so entering the oil leaves the car's spin at zero.
		Do("enter cone");
		Assert.Equal("(0, 0, 0)", player.GetComponent<Rigidbody>().angularVelocity.ToString());
		Do("enter car0");
		Assert.Equal("(0, 2000, 0)", player.GetComponent<Rigidbody>().angularVelocity.ToString());
		Do("wait 1.5");
		// At 1.5 s into the slick every wheel has a quarter of its grip and oil marks; by 2 s all
		// are back to 1 and plain.
		Assert.Equal(4, wheels.Count(w => w.sidewaysFriction.stiffness == 0.25f && w.GetComponent<RCCWheelSkidmarks>().oilMarks));
		Do("wait 0.5");
		Assert.Equal(4, wheels.Count(w => w.sidewaysFriction.stiffness == 1 && !w.GetComponent<RCCWheelSkidmarks>().oilMarks));
		// Entering again one second in must restart the timer: 2.5 s after the first entry the
		// wheels are still slick.
		Do("enter car0", "wait 1", "enter car0", "wait 1.5");
		Assert.Equal(4, wheels.Count(w => w.sidewaysFriction.stiffness == 0.25f));
		Do("wait 0.5");
		Assert.Equal(4, wheels.Count(w => w.sidewaysFriction.stiffness == 1 && !w.GetComponent<RCCWheelSkidmarks>().oilMarks));
	}

	[Fact]
	public void OrbitCameraCirclesTarget()
	{
		Level(1);
		OrbitCamera cam = Object.FindObjectOfType<OrbitCamera>();
		Do("wait 1");
		Vector3 p = cam.transform.position;
		Assert.True(cam.x > 0 && cam.y >= cam.yMinLimit && cam.y <= cam.yMaxLimit);
		// The camera is expected to stay 10 units from the origin, where the showroom stands, to
		// three decimals.
		Assert.Equal(10, Math.Sqrt(p.x * p.x + p.y * p.y + p.z * p.z), 3);
		cam.target = null;
		Do("wait 1");
		Assert.Equal(p.ToString(), cam.transform.position.ToString());
	}
}
