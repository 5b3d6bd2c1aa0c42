// Plays the engine's part: builds the objects that the scripts look up, then runs frames of input
using System;
using UnityEngine;

public static class Example
{
	/// <summary>
	/// Length of each frame that these helpers step, in seconds; 300 frames make the 6 s that Main
	/// waits.
	/// </summary>
	public const float dt = 0.02f;

	public static void Build()
	{
		// Every object not kept with DontDestroyOnLoad is removed, so each Build, which every test
		// constructor runs, starts a fresh scene.
		Engine.Clear();
		GameObject postolje = new GameObject("Postolje");
		postolje.transform.position = new Vector3(-6.5f, 26f, 10f);
		GameObject holder = Child("DevojkaHolder", postolje);
		// The box spans x -7.5 to -5.5 about (-6.5, 26, 10); the camera maps screen centre (320,
		// 568) to its own place and casts along +z, so a press there hits this box.
		holder.AddComponent<Collider>().size = new Vector3(2, 4, 1);
		new GameObject("holder kamere").transform.position = new Vector3(0, 26.9478f, 0);
		new GameObject("HolderPozadine").transform.position = new Vector3(0, 27.19028f, 5);
		GameObject kamera = new GameObject("Main Camera");
		kamera.transform.position = new Vector3(-6.5f, 26f, 0);
		Camera.main = kamera.AddComponent<Camera>();
		Camera.main.fieldOfView = 18;
		kamera.AddComponent<RotateGirl>().thisCamera = Camera.main;
		// Renderer.bounds here is the object's localScale, so each button is 2 by 0.5; each button
		// has a Price text of size 0.3 as child 0.
		for (int i = 0; i < 3; i++)
		{
			GameObject dugme = new GameObject("InAppGet_Button" + i);
			dugme.AddComponent<Renderer>();
			dugme.transform.localScale = new Vector3(2, 0.5f, 1);
			GameObject tekst = Child("Price", dugme);
			tekst.AddComponent<Renderer>();
			tekst.AddComponent<TextMesh>().characterSize = 0.3f;
		}
		new GameObject("Plusici").AddComponent<ParticleSystem>();
		new GameObject("Camera intro").AddComponent<Intro>();
		GameObject zvuk = new GameObject("SoundManager");
		zvuk.AddComponent<AudioSource>();
		zvuk.AddComponent<SoundManager>();
		// Main finds it as ZenvirixManager, not Native; the tests expect it to outlive Clear, and
		// Find takes the last match, so after repeated Builds the newest one is found.
		new GameObject("Native").AddComponent<ZenvirixManager>();
		GameObject item = new GameObject("Item");
		// BuyTests buys this item with 2000, leaving 500, and fails to buy it with 1000.
		item.AddComponent<QuadItem>().price = 1500;
		GameObject quad = Child("Buy", item);
		quad.AddComponent<Renderer>();
		quad.AddComponent<Buy>();
		Child("Buy text", quad).AddComponent<Renderer>();
	}

	static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		// Positions here do not follow the parent, so the child is placed by hand, and a later
		// move of the parent leaves the child behind.
		child.transform.position = parent.transform.position;
		return child;
	}

	static void Mouse(bool held, float x, float y)
	{
		Input.mouseHeld = held;
		Input.mousePosition = new Vector3(x, y, 0);
		Engine.Step(dt);
	}

	// One finger pressed at x, dragged 100 pixels to the right and let go
	public static void Turn(float x)
	{
		// Seven frames: a press, five moves of 20 px each, then a release at x + 100; y 568 is the
		// screen's middle row.
		Mouse(true, x, 568);
		for (int i = 1; i <= 5; i++)
			Mouse(true, x + 20 * i, 568);
		Mouse(false, x + 100, 568);
	}

	public static void Tap()
	{
		Mouse(true, 320, 568);
		Mouse(false, 320, 568);
	}

	static Touch Finger(TouchPhase phase, float x, float y, float dx, float dy)
	{
		return new Touch { phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy), deltaTime = dt };
	}

	static void Fingers(params Touch[] touches)
	{
		// The touches stay set until the next call; calling Fingers() with no touches sets
		// touchCount back to 0.
		Input.touches = touches;
		Engine.Step(dt);
	}

	// Two fingers 600 pixels apart come 240 pixels closer
	public static void Pinch()
	{
		// The fingers start 600 px apart; twelve frames of 10 px each way leave 360 px between
		// them.
		Fingers(Finger(TouchPhase.Began, 320, 268, 0, 0), Finger(TouchPhase.Began, 320, 868, 0, 0));
		for (int i = 1; i <= 12; i++)
			Fingers(Finger(TouchPhase.Moved, 320, 268 + 10 * i, 0, 10), Finger(TouchPhase.Moved, 320, 868 - 10 * i, 0, -10));
		Fingers();
	}

	// Two fingers 200 pixels apart move 300 pixels to the right together
	public static void MoveTogether()
	{
		// Ten frames of 30 px move both fingers by 300 px, while the gap between them stays 200
		// px.
		Fingers(Finger(TouchPhase.Began, 220, 568, 0, 0), Finger(TouchPhase.Began, 420, 568, 0, 0));
		for (int i = 1; i <= 10; i++)
			Fingers(Finger(TouchPhase.Moved, 220 + 30 * i, 568, 30, 0), Finger(TouchPhase.Moved, 420 + 30 * i, 568, 30, 0));
		Fingers();
	}

	static void Show(string what)
	{
		Transform doll = GameObject.Find("Postolje").transform;
		Console.WriteLine("== " + what);
		Console.WriteLine("doll turn " + doll.eulerAngles.z + ", place " + doll.position + ", field of view " + Camera.main.fieldOfView);
		Console.WriteLine("holder kamere " + GameObject.Find("holder kamere").transform.position + ", HolderPozadine " + GameObject.Find("HolderPozadine").transform.position);
		string dugmad = "buttons";
		for (int i = 0; i < 3; i++)
		{
			TextMesh tekst = GameObject.Find("InAppGet_Button" + i).transform.GetChild(0).gameObject.GetComponent<TextMesh>();
			dugmad += " '" + tekst.text + "' size " + tekst.characterSize;
		}
		Console.WriteLine(dugmad);
		GameObject quad = GameObject.Find("Buy");
		Console.WriteLine("money " + MyPlayer.money + ", item bought " + GameObject.Find("Item").GetComponent<QuadItem>().bought + ", Plusici playing " + GameObject.Find("Plusici").particleSystem.isPlaying
			+ ", points sound playing " + GameObject.Find("SoundManager").GetComponent<AudioSource>().isPlaying + ", buy quad renders " + quad.renderer.enabled + ", its child " + quad.transform.GetChild(0).renderer.enabled);
	}

	public static void Main()
	{
		Build();
		Show("start");

		Turn(320);
		Show("one finger on the doll, dragged 100 pixels to the right");

		// the game's photo mode: the camera holder glides down to kameraHolderOn and two fingers work
		MyPlayer.isInPhotoMode = true;
		GameObject.Find("Main Camera").GetComponent<RotateGirl>().Target = new Vector3(0, 26.36067f, 0);
		// 300 frames of 0.02 s give the glide 6 s.
		for (int i = 0; i < 300; i++)
			Engine.Step(dt);
		Show("Target set lower, 6 s of frames");
		Pinch();
		Show("two fingers pinched 240 pixels together");
		MoveTogether();
		Show("two fingers moved 300 pixels to the right together");

		// Two taps form a double tap, which the tests expect to restore the doll, its field of
		// view and the holder's Target.
		Tap();
		Tap();
		for (int i = 0; i < 300; i++)
			Engine.Step(dt);
		Show("double tap on the doll, then 6 s of frames");

		Buy buy = GameObject.Find("Buy").GetComponent<Buy>();
		buy.KliknutAnimacijaGotova();
		buy.SklanjaSeAnimacijaGotova();
		Engine.Step(dt);
		Show("Buy's click and hide animations are over, one frame later");
		// BuyTests expects the quad to still be drawn 0.04 s after the hide call and to be hidden
		// by 0.06 s.
		Engine.Step(0.04f);
		Show("0.06 s after the hide animation");

		ZenvirixManager native = GameObject.Find("ZenvirixManager").GetComponent<ZenvirixManager>();
		// Messages of the form key#price fill buttons 0 to 2; the tests show that a key with no
		// button changes nothing.
		native.PriceInApp("medium#$0.99");
		native.PriceInApp("large#$2.99");
		native.PriceInApp("mega#US$ 19.99");
		// The tests expect faceOK#name to log the name, faceError to log a note, and a bare faceOK
		// to log nothing.
		native.FacebookPosted("faceOK#Ana");
		native.FacebookPosted("faceError");
		Show("the native side sent the store's prices and two Facebook results");
	}
}
