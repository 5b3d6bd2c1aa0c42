/*
 * Runs the game's scripts under xUnit against this program's UnityEngine classes. Each class's
 * constructor calls Example.Build, which clears the one shared scene, and the RotateGirl and
 * ZenvirixManager classes also reset the MyPlayer field they rely on, so every fact starts from
 * the same objects. Facts then drive frames through Example's input helpers or Engine.Step and
 * read positions, text, flags and money back. Scene, input and MyPlayer fields are all static, so
 * parallel runs are turned off.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts share the engine's one scene: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RotateGirlTests
{
	RotateGirl girl;
	Transform doll, holder;

	public RotateGirlTests()
	{
		Example.Build();
		MyPlayer.isInPhotoMode = false;
		girl = GameObject.Find("Main Camera").GetComponent<RotateGirl>();
		doll = GameObject.Find("Postolje").transform;
		holder = GameObject.Find("holder kamere").transform;
	}

	[Fact]
	public void OneFingerOnTheDollTurnsIt()
	{
		Example.Turn(320);
		// The drag is 100 px on a 640 by 1136 screen: 100 / 0.5634 = 177.5, and 177.5 times
		// -0.70710677 times 0.75 gives about -94.13 degrees.
		Assert.Equal(100 / Camera.main.aspect * -0.70710677f * 0.75f, doll.eulerAngles.z, 3);
	}

	[Fact]
	public void APressBesideTheDollTurnsNothing()
	{
		// Screen x 40 is 2.8 units left of the camera, at world x -9.3, outside the holder box's
		// -7.5 to -5.5, so the press hits nothing.
		Example.Turn(40);
		Assert.Equal(0, doll.eulerAngles.z);
	}

	[Fact]
	public void DoubleTapBringsTheDollBack()
	{
		Vector3 start = doll.position, holderStart = holder.position;
		doll.position = new Vector3(-6, 26.2f, 10);
		holder.position = new Vector3(0, 26.5f, 0);
		Camera.main.fieldOfView = 12;
		Example.Tap();
		Assert.Equal(12, Camera.main.fieldOfView);
		Example.Tap();
		// The second tap must restore the doll's place, the field of view of 18 and a Target equal
		// to the holder's starting place.
		Assert.Equal(start, doll.position);
		Assert.Equal(18, Camera.main.fieldOfView);
		Assert.Equal(holderStart, girl.Target);
	}

	[Fact]
	public void ASecondTapAMinuteLaterIsNoDoubleTap()
	{
		doll.position = new Vector3(-6, 26.2f, 10);
		Example.Tap();
		// Moves the first tap's recorded time back 60.2 s by reflection, so the second tap counts
		// as a minute later without any waiting.
		var first = typeof(RotateGirl).GetField("startTimeDouble", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		first.SetValue(girl, ((DateTime)first.GetValue(girl)).AddSeconds(-60.2));
		Example.Tap();
		Assert.Equal(new Vector3(-6, 26.2f, 10), doll.position);
	}

	[Fact]
	public void TargetGlidesTheCameraHolderThereAndTheBackgroundWithIt()
	{
		Vector3 target = new Vector3(0, 26.36067f, 0);
		girl.Target = target;
		for (int i = 0; i < 300; i++)
			Engine.Step(Example.dt);
		Vector3 end = holder.position;
		Engine.Step(Example.dt);
		Assert.Equal(end, holder.position);
		Assert.True(Vector3.Distance(end, target) <= 0.05f);
		// The holder drops 26.9478 - 26.36067 = 0.58713, and 27.19028 - 26.99893 = 0.19135, so the
		// ratio is about 3.068; the background must fall by the holder's drop divided by this
		// ratio.
		float koeficijentPomeraj = (26.9478f - 26.36067f) / (27.19028f - 26.99893f);
		Assert.Equal(27.19028f - (26.9478f - end.y) / koeficijentPomeraj, GameObject.Find("HolderPozadine").transform.position.y, 4);
	}

	[Fact]
	public void PinchZoomsOnlyInPhotoModeAndUnder21()
	{
		Example.Pinch();
		// The first pinch is outside photo mode and must leave 18; in photo mode the field of view
		// must end between 20 and just under 21.
		Assert.Equal(18, Camera.main.fieldOfView);
		MyPlayer.isInPhotoMode = true;
		Example.Pinch();
		Assert.InRange(Camera.main.fieldOfView, 20, 20.99f);
	}

	[Fact]
	public void TwoFingersMoveTheDollInsideItsBox()
	{
		MyPlayer.isInPhotoMode = true;
		Example.MoveTogether();
		// 300 px is 3 units at 100 px per unit, yet x must end only between -6 and -5.7, up from
		// -6.5, with y untouched.
		Assert.InRange(doll.position.x, -6, -5.7f);
		Assert.Equal(26, doll.position.y);
	}
}

public class ZenvirixManagerTests
{
	ZenvirixManager native;

	public ZenvirixManagerTests()
	{
		Example.Build();
		MyPlayer.money = 0;
		native = GameObject.Find("ZenvirixManager").GetComponent<ZenvirixManager>();
	}

	static TextMesh Price(int button) => GameObject.Find("InAppGet_Button" + button).transform.GetChild(0).gameObject.GetComponent<TextMesh>();

	static string Log(Action messages)
	{
		// Debug.Log writes to the console here, so the console is swapped for a StringWriter while
		// the messages run and is put back afterwards.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		messages();
		Console.SetOut(console);
		return log.ToString();
	}

	[Fact]
	public void AwakeNamesItForTheNativeSideAndKeepsItAcrossSceneLoads()
	{
		GameObject manager = native.gameObject;
		// Clear acts as a scene load: the manager must remain as the very same object, while
		// Plusici goes.
		Engine.Clear();
		Assert.Same(manager, GameObject.Find("ZenvirixManager"));
		Assert.Null(GameObject.Find("Plusici"));
	}

	[Fact]
	public void PricesGoOntoTheirButtonsAndFit()
	{
		native.PriceInApp("medium#$0.99");
		native.PriceInApp("large#$2.99");
		native.PriceInApp("mega#US$ 19.99");
		Assert.Equal(new[] { "$0.99", "$2.99", "US$ 19.99" }, new[] { Price(0).text, Price(1).text, Price(2).text });
		Assert.Equal(0.3f, Price(0).characterSize);
		// 'US$ 19.99' has 9 letters, so at size 0.3 it is 2.7 wide, over the button's 2; three
		// shrinks by 0.9 reach size 0.2187 and width 1.968, which is in range, while '$0.99' is
		// 1.5 wide and fits as it is.
		Assert.InRange(Price(2).renderer.bounds.size.x, 1.8f, 2);
	}

	[Fact]
	public void PurchasesAddMoneyWithParticlesAndSoundOrRemoveAds()
	{
		native.InAppPurchased("medium");
		Assert.Equal(2500, MyPlayer.money);
		Assert.True(GameObject.Find("Plusici").particleSystem.isPlaying);
		Assert.True(GameObject.Find("SoundManager").GetComponent<AudioSource>().isPlaying);
		native.InAppPurchased("large");
		native.InAppPurchased("mega");
		Assert.Equal(22500, MyPlayer.money);
		native.InAppPurchased("RemoveAds");
		Assert.True(GameObject.Find("Camera intro").GetComponent<Intro>().adsRemoved);
	}

	[Fact]
	public void FacebookResultsAreLogged()
	{
		string log = Log(() => { native.FacebookPosted("faceOK#Ana"); native.FacebookPosted("faceError"); });
		Assert.Contains("sa imenom: Ana", log);
		Assert.Contains("TODO: obraditi gresku", log);
	}

	[Fact]
	public void OtherMessagesChangeNothing()
	{
		string log = Log(() => { native.PriceInApp("small#$9.99"); native.InAppPurchased("small"); native.FacebookPosted("faceOK"); });
		// Joining the log and all three texts checks in one step that nothing was logged and no
		// price was set.
		Assert.Equal("", log + Price(0).text + Price(1).text + Price(2).text);
		Assert.Equal(0, MyPlayer.money);
		Assert.False(GameObject.Find("Plusici").particleSystem.isPlaying);
		Assert.False(GameObject.Find("Camera intro").GetComponent<Intro>().adsRemoved);
	}
}

public class BuyTests
{
	Buy buy;
	QuadItem item;

	public BuyTests()
	{
		Example.Build();
		buy = GameObject.Find("Buy").GetComponent<Buy>();
		item = GameObject.Find("Item").GetComponent<QuadItem>();
	}

	[Fact]
	public void ClickBuysTheItemWithThePlayersMoney()
	{
		MyPlayer.money = 2000;
		buy.KliknutAnimacijaGotova();
		Assert.Equal(500, MyPlayer.money);
		Assert.True(item.bought);
	}

	[Fact]
	public void AnItemThatCostsMoreThanTheMoneyIsNotBought()
	{
		MyPlayer.money = 1000;
		buy.KliknutAnimacijaGotova();
		Assert.Equal(1000, MyPlayer.money);
		Assert.False(item.bought);
	}

	[Fact]
	public void HideAnimationStopsRenderingTheQuadAfter005s()
	{
		buy.SklanjaSeAnimacijaGotova();
		Engine.Step(0.04f);
		Assert.True(buy.renderer.enabled);
		Engine.Step(0.02f);
		Assert.False(buy.renderer.enabled);
		Assert.False(buy.transform.GetChild(0).renderer.enabled);
	}
}
