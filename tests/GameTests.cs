/*
 * Xunit tests that build scenes piece by piece on the stub engine, send the messages by hand and
 * check the scripts' effects on wheels, PlayerPrefs, static flags and printed GUI output. Each
 * test gets a fresh instance whose console output goes to a StringWriter that Count searches.
 * Dispose destroys the objects Make created and resets input, PlayerPrefs and three flags. Frame
 * sends the named messages in order to every object, and Race wires a bus with four wheels and
 * tyres, then sends Start. Touches sets Input.touches for one Update-and-FixedUpdate frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests : IDisposable {
	List<GameObject> scene = new List<GameObject>();
	StringWriter output = new StringWriter();
	BusControllerScript controller;
	WheelCollider[] wheels = new WheelCollider[4];
	GameObject[] tyres = new GameObject[4];

	/// <summary>
	/// Each test gets a fresh instance, so output holds only that test's prints from the stub GUI,
	/// print and ad calls.
	/// </summary>
	public GameTests () { Console.SetOut(output); }

	/// <summary>
	/// Xunit calls this after each test; the engine state is static, so the objects, input,
	/// PlayerPrefs and these flags would otherwise leak into the next test.
	/// </summary>
	public void Dispose () {
		foreach (GameObject obj in scene)
			UnityEngine.Object.Destroy(obj);
		PlayerPrefs.DeleteAll();
		Input.keys.Clear();
		Input.keysUp.Clear();
		Input.touches = new Touch[0];
		Timer.success = Timer.failed = Admob.intertialshow = false;
	}

	GameObject Make (string name, string tag = "Untagged") {
		GameObject obj = new GameObject(name) { tag = tag };
		scene.Add(obj);
		return obj;
	}

	// Sends a message to every object, as the engine does each frame.
	void Frame (params string[] messages) {
		foreach (string message in messages)
			foreach (GameObject obj in scene.ToArray())
				obj.SendMessage(message);
	}

	/// <summary>
	/// Each call makes a new tagged trigger object and adds it to scene, so Dispose destroys it
	/// too.
	/// </summary>
	void Enter (GameObject obj, string tag) { obj.SendMessage("OnTriggerEnter", Make("Trigger", tag).AddComponent<Collider>()); }

	/// <summary>
	/// Counts occurrences by splitting: two "BannerView shows" in the output split it into three
	/// parts, giving 2.
	/// </summary>
	int Count (string text) { return output.ToString().Split(text).Length - 1; }

	void Race () {
		controller = Make("Camera").AddComponent<BusControllerScript>();
		foreach (FieldInfo field in typeof(BusControllerScript).GetFields())
			if (field.FieldType == typeof(Texture2D))
				field.SetValue(controller, new Texture2D(1, 1) { name = field.Name });
		InputHandling bus = Make("Bus").AddComponent<InputHandling>();
		bus.Speed = 100;
		// Indexes 0 to 3 are front left, front right, back left and back right, as assigned below.
		for (int i = 0; i < 4; i++) {
			wheels[i] = Make("Wheel" + i).AddComponent<WheelCollider>();
			tyres[i] = Make("Tyre" + i);
		}
		bus.FrontLeftWheelCollider = wheels[0];
		bus.FrontRightWheelCollider = wheels[1];
		bus.BackLeftWheelCollider = wheels[2];
		bus.BackRightWheelCollider = wheels[3];
		bus.FrontLeftTyre = tyres[0];
		bus.FrontRightTyre = tyres[1];
		bus.BackLeftTyre = tyres[2];
		bus.BackRightTyre = tyres[3];
		Frame("Start");
	}

	// One frame with these touches, bottom-origin as Unity's.
	void Touches (params Touch[] touches) {
		Input.touches = touches;
		Frame("Update", "FixedUpdate");
	}

	Touch At (float x, float y, TouchPhase phase = TouchPhase.Began, int fingerId = 1) { return new Touch { fingerId = fingerId, position = new Vector2(x, y), phase = phase }; }

	[Fact]
	public void GameEndRecordsAWinInEachRace () {
		GameObject bus = Make("Bus");
		bus.AddComponent<GameEnd>();
		Application.LoadLevel("MainMenu");
		// Neither the MainMenu win nor the endPoint tag sets success; the tag compare is
		// case-sensitive.
		Enter(bus, "endpoint");
		Application.LoadLevel("CarRace");
		Enter(bus, "endPoint");
		Assert.False(Timer.success);
		Enter(bus, "endpoint");
		Assert.True(Timer.success);
		Assert.Equal(1, PlayerPrefs.GetInt("b2"));
		Assert.Equal(0, PlayerPrefs.GetInt("b3"));
		Application.LoadLevel("CarRace2");
		Enter(bus, "endpoint");
		Assert.Equal(1, PlayerPrefs.GetInt("b3"));
	}

	[Fact]
	public void GameFailedTriggerFailsOnEndPoint () {
		GameObject rival = Make("Rival");
		rival.AddComponent<GameFailedTrigger>();
		Enter(rival, "endpoint");
		Assert.False(Timer.failed);
		// The rival is the reverse of GameEnd: endPoint fails the race, endpoint doesn't.
		Enter(rival, "endPoint");
		Assert.True(Timer.failed);
	}

	[Fact]
	public void InputHandlingDrivesBrakesAndSteers () {
		Race();
		controller.AcceleratorPressed = true;
		Frame("FixedUpdate");
		// Back left gets -100, minus Speed, in drive; back right gets +100 in reverse.
		Assert.Equal(-100, wheels[2].motorTorque);
		Assert.Equal(0, wheels[3].brakeTorque);
		controller.TransmissionDrive = false;
		Frame("FixedUpdate");
		Assert.Equal(100, wheels[3].motorTorque);
		controller.AcceleratorPressed = false;
		Frame("FixedUpdate");
		Assert.Equal(0, wheels[3].motorTorque);
		controller.BrakePressed = true;
		Frame("FixedUpdate");
		Assert.Equal(0, wheels[2].motorTorque);
		Assert.Equal(10, wheels[3].brakeTorque);
		controller.BrakePressed = false;
		Frame("FixedUpdate");
		Assert.Equal(2, wheels[2].brakeTorque);
		wheels[0].rpm = 60;
		Input.keys.Add(KeyCode.LeftArrow);
		Frame("Update");
		Assert.Equal(-4.5f, wheels[1].steerAngle);
		// 7.2 is 60 rpm, one turn a second, over a 0.02 s frame: 360 × 0.02.
		Assert.Equal(7.2f, tyres[0].transform.localRotation.eulerAngles.x, 3);
		Assert.Equal(-4.5f, tyres[0].transform.localRotation.eulerAngles.y);
		Input.keysUp.Add(KeyCode.LeftArrow);
		Input.keys.Clear();
		Frame("Update");
		Assert.Equal(0, wheels[1].steerAngle);
	}

	[Fact]
	public void LevelsLockAndLoadLevels () {
		Levels levels = Make("Levels").AddComponent<Levels>();
		levels.lockImg = new Sprite { name = "lock" };
		levels.Loading = Make("Loading");
		levels.Levelsbutton = new Button[6];
		for (int i = 0; i < 6; i++) {
			GameObject button = Make("Button" + i);
			button.AddComponent<Image>().sprite = new Sprite { name = "level" + (i + 1) };
			levels.Levelsbutton[i] = button.AddComponent<Button>();
		}
		PlayerPrefs.SetInt("b3", 1);
		Application.LoadLevel("LevelSelect");
		Frame("Start", "Update");
		Assert.Equal(new[] { "lock", "level2", "lock", "lock", "lock", "lock" }, levels.Levelsbutton.Select(b => b.image.sprite.name));
		Assert.False(levels.Loading.activeSelf);
		Assert.True(StartScene.shoulPlay);
		levels.gameObject.SendMessage("playLevel2");
		// Without b2 the playLevel2 call loads nothing but sets intertialshow; once b2 is set it
		// loads CarRace2.
		Assert.Equal("LevelSelect", Application.loadedLevelName);
		Assert.True(Admob.intertialshow);
		Assert.False(levels.Loading.activeSelf);
		PlayerPrefs.SetInt("b2", 1);
		levels.gameObject.SendMessage("playLevel2");
		Assert.Equal("CarRace2", Application.loadedLevelName);
		levels.gameObject.SendMessage("playLevel1");
		Assert.Equal("CarRace", Application.loadedLevelName);
		Assert.True(levels.Loading.activeSelf);
		Input.keys.Add(KeyCode.Escape);
		Frame("Update");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void AdmobShowsTheBannerAndInterstitials () {
		Admob admob = Make("Admob").AddComponent<Admob>();
		// Start with default settings shows no banner; the second Start, with both flags on, shows
		// one of each.
		Frame("Start");
		Assert.Equal(0, Count("BannerView shows"));
		admob.showBanner = admob.showIntetital = true;
		admob.admob_banner_key = admob.admob_Intertial_key = "mine";
		Frame("Start", "Update");
		Assert.Equal(1, Count("BannerView shows mine"));
		Assert.Equal(1, Count("InterstitialAd shows mine"));
		Assert.False(admob.addCount);
		Admob.intertialshow = true;
		Frame("Update");
		Assert.Equal(2, Count("InterstitialAd shows"));
		Assert.False(Admob.intertialshow);
		// No fresh interstitial is requested on this path, so the next request waits.
		Admob.intertialshow = true;
		Frame("Update");
		Assert.Equal(2, Count("InterstitialAd shows"));
		Assert.True(Admob.intertialshow);
		// Escape in MainMenu clears onGuie and sets bannershow to 1; loading StartScene turns
		// onGuie back on at the next Update.
		PlayerPrefs.SetInt("bannershow", 0);
		Application.LoadLevel("MainMenu");
		Input.keys.Add(KeyCode.Escape);
		Frame("Update");
		Assert.False(Admob.onGuie);
		Assert.Equal(1, PlayerPrefs.GetInt("bannershow"));
		Application.LoadLevel("StartScene");
		Frame("Update");
		Assert.True(Admob.onGuie);
	}

	[Fact]
	public void PedalsArePressedWhileTouched () {
		Race();
		// On the 1280×720 screen, (1230, 30) is on the accelerator and (1100, 30) on the brake,
		// both near the bottom right. The second touch uses finger 2 so the two are held apart.
		Touches(At(1230, 30), At(1100, 30, TouchPhase.Began, 2));
		Assert.True(controller.AcceleratorPressed);
		Assert.True(controller.BrakePressed);
		Frame("OnGUI");
		Assert.Equal(1, Count("Area AcceleratorTexturePressed"));
		Touches(At(1230, 30, TouchPhase.Ended), At(1100, 30, TouchPhase.Moved, 2));
		Assert.False(controller.AcceleratorPressed);
		Assert.Equal(10, wheels[2].brakeTorque);
		Frame("OnGUI");
		Assert.Equal(1, Count("Area AcceleratorTextureReleased"));
		// Count covers the whole output, so 2 includes the first OnGUI's BrakeTexturePressed.
		Assert.Equal(2, Count("Area BrakeTexturePressed"));
	}

	[Fact]
	public void TransmissionTapTogglesOnce () {
		Race();
		Touches(At(1200, 170));
		// The Moved frame doesn't toggle again; only a new Began after the Ended one toggles back
		// to drive.
		Touches(At(1200, 170, TouchPhase.Moved));
		Assert.False(controller.TransmissionDrive);
		Frame("OnGUI");
		Assert.Equal(1, Count("Area TransmissionReverseTexture"));
		Touches(At(1200, 170, TouchPhase.Ended));
		Touches(At(1200, 170));
		Assert.True(controller.TransmissionDrive);
	}

	[Fact]
	public void WheelTurnsStopsAndSwingsBack () {
		Race();
		controller.maximumAngle = 120;
		// The wheel is drawn at (0, 474.3333) at 256×256, so its center is GUI (128, 602.3333), or
		// (128, 117.66667) bottom-origin. This touch is 100 to its right and the next is 100
		// above, a 90 degree turn.
		Touches(At(228, 117.66667f));
		Touches(At(128, 217.66667f, TouchPhase.Moved));
		Assert.Equal(90, controller.SteeringAngle, 2);
		Assert.Equal(-4.5f, wheels[0].steerAngle, 2);
		Frame("OnGUI");
		Assert.Contains("DrawTexture wheelTexture (x 0, y 474.3333, 256x256) rotated -90 ", output.ToString());
		Assert.Equal(3, Count("Box "));
		Touches(At(28, 117.66667f, TouchPhase.Moved));
		// A touch straight left of the center is held at maximumAngle, 120.
		Assert.Equal(120, controller.SteeringAngle);
		Touches(At(28, 117.66667f, TouchPhase.Ended));
		Assert.Equal(116, controller.SteeringAngle, 2);
		// After release the angle goes from 120 to 116 in one frame, and 29 frames of 4 reach 0.
		for (int i = 0; i < 29; i++)
			Touches();
		Assert.Equal(0, controller.SteeringAngle);
		Assert.Equal(0, wheels[1].steerAngle);
	}
}
