// The example plays the engine's part: it builds the scenes from the scripts in src/ on the engine
// stand-in, runs frames and takes typed commands, one a line (see README.md). Art is blank placeholders.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Example
{
	public static void Main()
	{
		// So int parsing, Convert in Set and every number Show prints use the invariant culture,
		// with '.' as the decimal mark, on any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Start();
		string line;
		// Stops once a script calls Application.Quit, which sets Host.Quit, or when input ends.
		while (!Host.Quit && (line = Console.ReadLine()) != null)
		{
			// A bad command is reported and the loop goes on; reflection wraps a script's own
			// exception, so its inner message is shown.
			try { Do(line); }
			catch (Exception e) { Console.WriteLine("can't do that: " + (e.InnerException ?? e).Message); }
		}
	}

	// Registers the scenes, as the scene files would hold them, loads level 0 and runs its first frame.
	public static void Start()
	{
		// Reset goes first because Register only appends: scene indices follow this order,
		// MainMenu 0, Garage 1, FreeRide 2 and Parking 3, and both stages share one builder.
		Host.Reset();
		Host.Register("MainMenu", TitleScene);
		Host.Register("Garage", GarageScene);
		Host.Register("FreeRide", StageScene);
		Host.Register("Parking", StageScene);
		Host.Load(0);
		// Load builds the scene and sends Awake only; Start, the other per-frame messages and the
		// first OnGUI drawing need this frame.
		Host.Frame();
	}

	static void TitleScene()
	{
		MainMenu menu = Add<MainMenu>("MainMenu");
		menu.sound = true;
		menu.gameObject.AddComponent<AudioSource>().Play();
		Add<NewBehaviourScript>("RateButton");
		Add<AdsControl>("AdsControl");
	}

	static void GarageScene()
	{
		MenuHandlerMainMenu menu = Add<MenuHandlerMainMenu>("MenuHandler");
		// Every public GameObject field of the handler gets a new object named as the field; only
		// backgroundMenu and entranceMenu start active, the other menus start hidden.
		foreach (FieldInfo f in typeof(MenuHandlerMainMenu).GetFields().Where(f => f.FieldType == typeof(GameObject)))
		{
			f.SetValue(menu, Obj(f.Name, f.Name == "backgroundMenu" || f.Name == "entranceMenu"));
		}
		menu.showroom.AddComponent<Showroom>().cars = Cars(menu.showroom);
		menu.coinsLabel = Add<Text>("coinsLabel");
		menu.soundSprite = Add<Image>("soundSprite");
		menu.musicSource = Add<AudioSource>("musicSource");
		menu.musicSource.Play();
		Add<OrbitCamera>("Camera").target = menu.showroom.transform;
	}

	static void StageScene()
	{
		MenuHandlerGameplay menu = Add<MenuHandlerGameplay>("MenuHandler");
		menu.optionsMenu = Obj("optionsMenu", false);
		menu.soundSprite = Add<Image>("soundSprite");
		AudioSource music = Add<AudioSource>("music");
		music.gameObject.AddComponent<Soundtracks>();
		music.Play();
		Add<AudioSource>("engine").Play();
		SceneVehicleSpawner spawner = Add<SceneVehicleSpawner>("spawner");
		// SceneVehicleSpawner.Start copies this pose to the picked car, which the tests read back
		// as (10, 0, 5) and (0, 90, 0).
		spawner.transform.position = new Vector3(10, 0, 5);
		spawner.transform.rotation = Quaternion.Euler(0, 90, 0);
		spawner.vehicles = Cars(null);
		Add<Oil>("oil").gameObject.AddComponent<Collider>();
		// The cone is a bare collider, something that can enter the oil without being a car.
		Add<Collider>("cone");
	}

	// Two inactive cars, each a Player on layer Vehicle with a body, a collider and four wheels.
	static GameObject[] Cars(GameObject parent)
	{
		return Enumerable.Range(0, 2).Select(i =>
		{
			// Each car starts inactive while its four wheels are active, so the wheels show as
			// soon as a script turns the car on; stiffness 1 is the grip the oil test expects
			// back.
			GameObject car = Add<Rigidbody>("car" + i, false, parent).gameObject;
			car.tag = "Player";
			car.layer = LayerMask.NameToLayer("Vehicle");
			car.AddComponent<Collider>();
			for (int w = 0; w < 4; w++)
			{
				WheelCollider wheel = Add<WheelCollider>("wheel" + w, true, car);
				wheel.sidewaysFriction.stiffness = 1;
				wheel.gameObject.AddComponent<RCCWheelSkidmarks>();
			}
			return car;
		}).ToArray();
	}

	static GameObject Obj(string name, bool active = true, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	// A new object with the component; a game script's art fields get blank placeholders named Type.field.
	static T Add<T>(string name, bool active = true, GameObject parent = null) where T : Component
	{
		T c = Obj(name, active, parent).AddComponent<T>();
		// Engine components such as Rigidbody or Text come back bare; only types from the game's
		// own assembly get placeholders.
		if (typeof(T).Assembly != typeof(MainMenu).Assembly) return c;
		foreach (FieldInfo f in typeof(T).GetFields())
		{
			// For example MainMenu's BGtexture field becomes an object named MainMenu.BGtexture,
			// the name the tests look for among drawn items.
			string art = typeof(T).Name + "." + f.Name;
			if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle { name = art });
			else if (new[] { typeof(Texture2D), typeof(AudioClip), typeof(Sprite) }.Contains(f.FieldType))
			{
				Object o = (Object)Activator.CreateInstance(f.FieldType);
				o.name = art;
				f.SetValue(c, o);
			}
		}
		return c;
	}

	static GameObject Find(string name) => Host.Objects.First(g => g.name == name);

	// One command; each runs at least one frame.
	public static void Do(string line)
	{
		// A blank line yields no word: nothing happens and no frame runs.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.FirstOrDefault())
		{
			case null: return;
			case "screen": Screen.width = int.Parse(w[1]); Screen.height = int.Parse(w[2]); break;
			// The click lasts one frame: the first GUI.Button under it takes it, and the frame
			// clears any leftover.
			case "click": Host.Click = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0); break;
			case "key": Host.Key = Enum.Parse<KeyCode>(w[1]); break;
			case "press": Press(w[1], w.Length > 2 ? w[2] : ""); break;
			case "set": Set(w[1], w[2]); break;
			// Sends OnTriggerEnter to the first active Oil's object, with the named object's
			// collider as the one entering.
			case "enter": Host.Trigger(Object.FindObjectOfType<Oil>().gameObject, Find(w[1]).GetComponent<Collider>()); break;
			// wait runs its own frames and show runs one before printing, so both return without
			// the extra frame.
			case "wait": Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); return;
			case "show": Host.Frame(); Show(); return;
			default: Console.WriteLine("unknown command: " + w[0]); return;
		}
		Host.Frame();
	}

	// A uGUI button as its OnClick would be wired: a public method of the scene's menu handler that takes
	// nothing, an int, a string or a menu object. The purchase callbacks take a bool: they are no button.
	static void Press(string method, string arg)
	{
		// The Garage handler if there is one, else the stage's; the title scene has neither, so
		// the button is reported missing.
		MonoBehaviour handler = (MonoBehaviour)Object.FindObjectOfType<MenuHandlerMainMenu>() ?? Object.FindObjectOfType<MenuHandlerGameplay>();
		MethodInfo m = handler?.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
		ParameterInfo[] p = m?.GetParameters();
		if (m == null || p.Length > 1 || p.Length == 1 && p[0].ParameterType == typeof(bool))
		{
			Console.WriteLine("no button " + method + " in this scene");
			return;
		}
		// An int parameter parses the argument, a string one takes it as typed, any other gets the
		// object of that name: "press EnableMenu optionsMenu" passes the optionsMenu object.
		m.Invoke(handler, p.Length == 0 ? null : new object[] { p[0].ParameterType == typeof(int) ? int.Parse(arg) : p[0].ParameterType == typeof(string) ? arg : Find(arg) });
	}

	// TYPE.FIELD VALUE on each script of that type in the scene.
	static void Set(string target, string value)
	{
		string[] tf = target.Split('.');
		// The name is looked up without a namespace, as in "set AdsControl.gameover true"; an
		// unknown type or field throws and Main reports it.
		Type type = typeof(MainMenu).Assembly.GetType(tf[0]);
		FieldInfo f = type.GetField(tf[1]);
		// The text is converted to the field's type, so "true" becomes a bool; only scripts on
		// active objects are changed.
		foreach (Object s in Object.FindObjectsOfType(type)) f.SetValue(s, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
	}

	static void Show()
	{
		Console.WriteLine($"level {Application.loadedLevel}, timeScale {Time.timeScale}, volume {AudioListener.volume}, quality {QualitySettings.GetQualityLevel()}");
		foreach (Drawn d in Host.Drawn) Console.WriteLine($"drew {d.Kind} {d.Name} '{d.Text}' at {d.Rect}");
		Console.WriteLine("active: " + string.Join(", ", Host.Objects.Where(g => g.activeInHierarchy).Select(g => g.name)));
		foreach (Text t in Object.FindObjectsOfType<Text>()) Console.WriteLine("coins label: " + t.text);
		foreach (Image i in Object.FindObjectsOfType<Image>()) Console.WriteLine("sound icon: " + i.sprite?.name);
		foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>()) Console.WriteLine($"audio {a.gameObject.name}: playing {a.isPlaying}, enabled {a.enabled}");
		// The first active object tagged Player, which is the car a script turned on; inactive
		// cars are skipped.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player)
		{
			Console.WriteLine($"player {player.name} at {player.transform.position}, rotation {player.transform.eulerAngles}, angular velocity {player.GetComponent<Rigidbody>().angularVelocity}");
			foreach (WheelCollider w in player.GetComponentsInChildren<WheelCollider>())
			{
				Console.WriteLine($"wheel {w.gameObject.name}: stiffness {w.sidewaysFriction.stiffness}, oilMarks {w.GetComponent<RCCWheelSkidmarks>().oilMarks}");
			}
		}
		foreach (OrbitCamera c in Object.FindObjectsOfType<OrbitCamera>()) Console.WriteLine("camera at " + c.transform.position);
		Console.WriteLine("prefs: " + string.Join(", ", PlayerPrefs.entries.Select(e => e.Key + "=" + e.Value)));
	}
}
