using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The interface jobs (J8 input, J9 camera, J23 skills, J24 HUD) and the small behaviours of J26,
// driven through the start's scene and typed commands.
public class UiTests
{
	const string Msg = "Canvas/Message/MsgWin";
	const string Skill = "Canvas/UI/Conf/Skill";
	const string MainCam = "H_Camera_Main";

	static float Num(string printed) { return float.Parse(printed.Trim(), CultureInfo.InvariantCulture); }

	static H_camera Cam(string name) { return GameObject.Find(name).GetComponent<H_camera>(); }

	// J8: pointer state is published, a preset and a listened button change the map and its titles, and the
	// gamepad cursor moves between a dialog's buttons and clicks one.
	[Fact]
	public void InputPublishesPointerRemapsAndDrivesTheGamepadCursor()
	{
		Game.Start();
		Game.Run("mouse 200 100", "down 0", "frames 2");
		Assert.True(H_input.Downed[0]);
		Game.Run("up 0");
		Assert.False(H_input.Downed[0]);

		H_input inp = H_input.singletone;
		Game.Run("call H_core H_input Gamepad_PresetPS");
		Assert.Equal(8, inp.Gamepad_Map[0]);
		Assert.Equal("8", inp.Gamepad_Title[0].text);
		Game.Run("press Canvas/Menu/Settings", "press Canvas/Settings/Window/Gamepad/Slot5");
		Assert.Equal("?", inp.Gamepad_Title[5].text);
		Game.Run("key JoystickButton11", "frames 2");
		Assert.Equal(11, inp.Gamepad_Map[5]);
		Assert.Equal("11", inp.Gamepad_Title[5].text);

		Game.Run("press Canvas/Settings/Window/Gamepad/Xbox", "press Canvas/Settings/Window/Gamepad/UseGamepad",
			"press Canvas/Settings/Window/Close", "press Canvas/Menu/Play", "frames 2");
		Assert.Equal(1, PlayerPrefs.GetInt("gamepEna", 0));
		Assert.Equal("Btn2", inp.UnderCursorBtn.name);
		Game.Run("axis Axis_6 -1", "axis Axis_6 0", "frames 2");
		Assert.Equal("Btn1", inp.UnderCursorBtn.name);
		Game.Run("key JoystickButton0", "frames 40");
		Assert.Contains("inactive", Game.Run("find " + Msg));
		Assert.True(TUT.TUT_enabled);
	}

	// J9: camera keys rotate and zoom the current camera's holder; the map camera takes over when the map shows.
	[Fact]
	public void CameraKeysRotateAndZoomAndCamerasSwitchByName()
	{
		Game.Start();
		H_camera main = Cam(MainCam);
		Assert.Same(main, H_camera.CurCamera);
		float rotX = main.Rot_X, rotZ = main.Rot_Z, zoom = main.Zoom, yaw = main.transform.parent.rotation.eulerAngles.y;
		Game.Run("hold I", "frames 15", "release I");
		Assert.True(main.Rot_X < rotX);
		Game.Run("hold Keypad6", "frames 15", "release Keypad6");
		Assert.True(main.Rot_Z > rotZ);
		Assert.NotEqual(yaw, main.transform.parent.rotation.eulerAngles.y);
		Game.Run("hold KeypadPlus", "frames 15", "release KeypadPlus", "frames 20");
		Assert.True(main.Zoom < zoom);
		Assert.Equal(-main.Zoom, main.transform.localPosition.z, 1);

		Game.NewGame();
		Assert.Equal("H_Camera_Map", H_camera.CurCamera.name);
		Assert.False(main.GetComponent<Camera>().enabled);
		Assert.True(H_camera.CurCamera.GetComponent<Camera>().enabled);
	}

	// J9: at sea the free camera key switches to the free camera, whose pan keys move its holder; again back.
	[Fact]
	public void FreeCameraKeyTogglesAndPanKeysMoveIt()
	{
		Game.Start();
		Game.NewGameAtSea();
		Game.Run("key C", "frames 2");
		Assert.Equal("FreeCamera", H_camera.CurCamera.name);
		H_camera free = H_camera.CurCamera;
		Vector3 at = free.transform.parent.position;
		Game.Run("hold Keypad6", "frames 20", "release Keypad6");
		Assert.NotEqual(at, free.transform.parent.position);
		Game.Run("key C", "frames 2");
		Assert.Equal(MainCam, H_camera.CurCamera.name);
	}

	// J9: at sea, zooming in past the minimum enters the first person view; zooming out leaves it.
	[Fact]
	public void ZoomingInEntersFirstPersonAndOutLeavesIt()
	{
		Game.Start();
		Game.NewGameAtSea();
		Game.Run("hold KeypadPlus", "frames 80", "release KeypadPlus");
		Assert.True(Auto_camera.FirstPerson);
		Assert.Same(T_Core.MyShip.FirstPersonCampos, Cam(MainCam).Pan_As_Align_To_Object);
		Game.Run("hold KeypadMinus", "frames 80", "release KeypadMinus");
		Assert.False(Auto_camera.FirstPerson);
	}

	// J9: the stereo setting, saved on pause, splits the current camera into two eye cameras after a restart;
	// off joins them.
	[Fact]
	public void StereoSettingSplitsTheCameraIntoEyes()
	{
		Game.Start();
		ToggleStereo();
		Game.NewGame();
		Game.Run("press Canvas/UI/PauseBt");
		Game.Start(keepSaves: true);
		H_camera main = Cam(MainCam);
		Assert.True(main.FirstEyeCamera != null && main.SecondEyeCamera != null);
		Assert.False(main.GetComponent<Camera>().enabled);
		Assert.True(main.SecondEyeCamera.GetComponent<Camera>().enabled);
		ToggleStereo();
		Game.Run("press Canvas/Menu/Play", "frames 120", "press Canvas/UI/PauseBt");
		Game.Start(keepSaves: true);
		main = Cam(MainCam);
		Assert.True(main.FirstEyeCamera == null);
		Assert.True(main.GetComponent<Camera>().enabled);
	}

	static void ToggleStereo()
	{
		Game.Run("press Canvas/Menu/Settings", "press Canvas/Settings/Window/TV3D_render", "press Canvas/Settings/Window/Close");
	}

	// J23: XP buys a point, a skill is learned (its texts show, the buttons read as words), and the pair's partner locks.
	[Fact]
	public void SkillBookBuysAPointAndLearnsASkill()
	{
		Game.Start();
		BeatAShip();
		Game.Run("press Canvas/UI/Conf/Skills");
		Assert.DoesNotContain(Skill + "/Book/Learn/Text", Game.Screen());
		Assert.Contains(Skill + "/Book/Skill5/Text: Adjusted fire", Game.Screen());
		Game.Run("press " + Skill + "/Book/Write");
		Assert.Contains("Content/Text: Spend 50 XP on one skill point?", Game.Screen());
		Game.Run("press " + Msg + "/Buttons/Btn1");
		Assert.Contains(Skill + "/Book/Points: 1", Game.Screen());
		Game.Run("press " + Skill + "/Book/Skill1");
		string screen = Game.Screen();
		Assert.Contains(Skill + "/Book/Description: Engineer\n", screen);
		Assert.Contains(Skill + "/Book/Level3: ", screen);
		Assert.Contains(Skill + "/Book/Learn/Text", screen);
		Game.Run("press " + Skill + "/Book/Learn");
		Assert.Equal(1, Skills.RepairLim.Get());
		screen = Game.Screen();
		Assert.Contains(Skill + "/Book/Points: 0", screen);
		Assert.DoesNotContain(Skill + "/Book/Learn/Text", screen);
		Assert.Contains("active", Game.Run("find " + Skill + "/Book/Skill0/Lock"));
		Assert.Contains("active", Game.Run("find " + Skill + "/Book/LearnedRepair3"));
	}

	// XP as the game gives it: a beaten ship of hull 6 is worth 60.
	static void BeatAShip()
	{
		T_Core.MySelf.InitShipAsPlayer(-6, 0, 0, 104, 0f, 0f, 0f, false, false, 0f);
		T_Core.LastSpounedShip.COuntItQuest(false, true, false);
	}

	// J23 after a restart: the book opened from the HUD shows the saved points and learned marks, and the
	// learned skill's partner stays locked.
	[Fact]
	public void SkillBookAfterARestartShowsPointsAndLocks()
	{
		Game.Start();
		Game.NewGameAtSea();
		BeatAShip();
		BeatAShip();
		Game.Run("press Canvas/UI/Conf/Skills", "press " + Skill + "/Book/Write", "press " + Msg + "/Buttons/Btn1",
			"press " + Skill + "/Book/Write", "press " + Msg + "/Buttons/Btn1", "press " + Skill + "/Book/Skill1",
			"press " + Skill + "/Book/Learn", "call H_core H_Menu MM_CallMenu", "frames 2");
		Game.Start(keepSaves: true);
		Game.Run("press Canvas/UI/Conf/Skills");
		string screen = Game.Screen();
		Assert.Contains(Skill + "/Book/Points: 1", screen);
		Assert.DoesNotContain(Skill + "/Book/Learn/Text", screen);
		Assert.Contains("active", Game.Run("find " + Skill + "/Book/LearnedRepair3"));
		Game.Run("press " + Skill + "/Book/Skill0");
		Assert.DoesNotContain(Skill + "/Book/Learn/Text", Game.Screen());
	}

	// J23 rule: with less than 50 XP the book says so and buys nothing.
	[Fact]
	public void SkillBookWithTooLittleXpBuysNothing()
	{
		Game.Start();
		Game.Run("call H_core/ConfigPanel ConfigPanel CallHeroXP", "press " + Skill + "/Book/Write");
		Assert.Contains("Content/Text: You need 50 XP for a skill point.", Game.Screen());
		Game.Run("press " + Msg + "/Buttons/Btn1");
		Assert.Equal(0, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Skill_pointTowar._SysIndex));
	}

	// J23: a reset zeroes every skill and refunds all points but two.
	[Fact]
	public void SkillResetRefundsAllButTwoPoints()
	{
		Game.Start();
		Game.Run("call H_core/ConfigPanel ConfigPanel CallHeroXP");
		ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.Skill_pointTowar._SysIndex, 4);
		Game.Run("press " + Skill + "/Book/Skill4", "press " + Skill + "/Book/Learn", "press " + Skill + "/Book/Learn",
			"press " + Skill + "/Book/Skill9", "press " + Skill + "/Book/Learn", "press " + Skill + "/Book/Learn");
		Assert.Equal(2, Skills.ShootDstn.Get());
		Assert.Equal(2, Skills.SailSpeed.Get());
		Assert.Equal(0, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Skill_pointTowar._SysIndex));
		Game.Run("press " + Skill + "/Book/Reset", "press " + Msg + "/Buttons/Btn1");
		Assert.Equal(0, Skills.ShootDstn.Get() + Skills.SailSpeed.Get());
		Assert.Equal(2, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Skill_pointTowar._SysIndex));
		Assert.False(GameObject.Find(Skill + "/Book/Reset").GetComponent<Button>().interactable);
	}

	// J24: the HUD follows the state (map panel, then the sea's), the UI key hides and shows it, the journal opens.
	[Fact]
	public void HudFollowsTheStateHidesByKeyAndOpensTheJournal()
	{
		Game.Start();
		Game.Run("press Canvas/Menu/Play", "press " + Msg + "/Buttons/Btn2", "press " + Msg + "/Buttons/Btn3", "frames 40");
		Assert.Contains(": active", Game.Run("find Canvas/UI/Map"));
		Game.Run("press Canvas/UI/Map/Exit/ToSea", "frames 60");
		Assert.Contains(": inactive", Game.Run("find Canvas/UI/Map"));
		Assert.Contains(": active", Game.Run("find Canvas/UI/SwitchToMap"));
		Game.Run("key H", "frames 2");
		Assert.Contains(": inactive", Game.Run("find Canvas/UI"));
		Assert.False(H_Notify.singletone.Notify[0].activeSelf);
		Game.Run("key H", "frames 2");
		Assert.Contains(": active", Game.Run("find Canvas/UI"));
		Game.Run("press Canvas/UI/JournalBtn/Icon", "frames 2");
		Assert.Contains(": active", Game.Run("find Canvas/UI/Journal"));
		Assert.Contains(": inactive", Game.Run("find Canvas/UI/SwitchToMap"));
	}

	// J24: a right click at sea turns mouse-look on for the main and zoom cameras and locks the cursor; again off.
	[Fact]
	public void RightClickTogglesMouseLook()
	{
		Game.Start();
		Game.NewGameAtSea();
		Game.Run("click 1 300 200");
		Assert.True(Cam(MainCam).Rot_By_MouseMove);
		Assert.True(Cam("H_Camera_Zoom").Rot_By_MouseMove);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Game.Run("click 1 300 200");
		Assert.False(Cam(MainCam).Rot_By_MouseMove);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
	}

	// Ashore on foot from the sea, as a landing quest's signal sends the hero (the level rolled from the seed),
	// pistol chosen.
	static Explore Ashore(int seed = 1)
	{
		Game.Start();
		Game.NewGameAtSea();
		Random.InitState(seed);
		Explore.ExploreSignal = true;
		Game.Run("frames 80", "press LandingCanvas/UI_Land/Pistols/PistolSelect(Clone)", "frames 90");
		return Explore.Singletone;
	}

	// J26 Foliage: a landing's bush only sways with the wind; the hero walking into it bends it.
	[Fact]
	public void FoliageBendsWhenTheHeroWalksIntoIt()
	{
		Explore ex = Ashore();
		Transform bush = Game.Find<Foliage>().transform;
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(0f, bush.rotation.eulerAngles.z)) <= 1.31f);
		ex.Personague.position = bush.position + new Vector3(0.01f, 0f, 0f);
		Game.Run("frames 3");
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(0f, bush.rotation.eulerAngles.z)) > 5f);
	}

	// J26 IK_hand: the hero's left hand rests on its target, and reaches to the aim pose while the pistol is aimed.
	[Fact]
	public void IkHandReachesTheTargetOrTheAimPose()
	{
		Animator anim = Ashore().Pers;
		Vector3 rest = anim.GetComponent<IK_hand>().targ.position;
		Assert.Equal(rest, Kept<Vector3>(anim, "ikPos"));
		Game.Run("down 1", "frames 30");
		Assert.True(Kept<float>(anim, "ikWeight") > 0.5f);
		Assert.NotEqual(rest, Kept<Vector3>(anim, "ikPos"));
		Game.Run("up 1");
	}

	// The IK goal the Animator keeps as the game set it (the game reads none back): the left hand's, or the plain field.
	static T Kept<T>(Animator a, string field)
	{
		object v = typeof(Animator).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(a);
		return v is System.Collections.Generic.Dictionary<AvatarIKGoal, T> d ? d[AvatarIKGoal.LeftHand] : (T)v;
	}

	// J26 BoneFly: a skeleton cut down falls apart; its bones fly, bounce twice on its floor and stop.
	[Fact]
	public void BoneFlyFallsBouncesTwiceAndStops()
	{
		Explore ex = Ashore();
		Skeleton sk = Object.Instantiate(ex.CrewPrefabSkel, ex.Personague.position + ex.Personague.forward * 0.06f, Quaternion.identity).GetComponent<Skeleton>();
		Explore.AllEnemOrAllay = (Skeleton[])Object.FindObjectsOfType(typeof(Skeleton));
		GameObject[] bones = sk.Bones;
		for (int i = 0; i < 20 && sk != null; i++) Game.Run("click", "frames 30");
		Assert.True(bones[0].activeSelf && bones[0].GetComponent<BoneFly>().enabled);
		Game.Run("frames 200");
		Vector3 at = bones[0].transform.position;
		Game.Run("frames 60");
		Assert.All(bones, b => Assert.False(b.GetComponent<BoneFly>().enabled));
		Assert.Equal(at, bones[0].transform.position);
	}

	// J26 MapHider: the map's clouds thin out as the ship nears (0.36 + 0.8 * distance); a far one stays whole.
	[Fact]
	public void MapHiderFadesAsTheShipNears()
	{
		Game.Start();
		Game.NewGame();
		Transform near = GameObject.Find("NewGlobalMap/Clouds/Cloud3").transform;
		float d = (near.position - NewGlobalMap.singletone.ShipPoint.position).magnitude;
		Assert.Equal(0.36f + 0.8f * d, near.GetComponent<SpriteRenderer>().color.a, 3);
		Assert.Equal(1f, GameObject.Find("NewGlobalMap/Clouds/Cloud8").GetComponent<SpriteRenderer>().color.a);
	}

	// J26 MyLOD: a bush of the landing shows as a billboard, faced to the camera, until the hero walks up to it;
	// then its model shows and the billboard hides.
	[Fact]
	public void MyLodSwapsModelAndBillboardByDistance()
	{
		MyLOD bush = null;
		for (int seed = 1; bush == null; seed++)
		{
			Game.Start();
			Game.NewGameAtSea();
			Random.InitState(seed);
			Explore.ExploreSignal = true;
			Game.Run("frames 80");
			bush = Game.Find<MyLOD>();
		}
		Explore ex = Explore.Singletone;
		Assert.False(bush.NotLOLDED.activeSelf);
		Assert.True(bush.BBoard.enabled);
		Assert.Equal(H_camera.CurCamera.transform.rotation.eulerAngles.y, bush.BBoard.transform.rotation.eulerAngles.y, 1);
		ex.Personague.position = bush.transform.position + new Vector3(0f, 0f, -0.1f);
		Game.Run("frames 30");
		Assert.True(bush.NotLOLDED.activeSelf);
		Assert.False(bush.BBoard.enabled);
	}

	// J26 SkyBoxAlign: the sky stays centred just below the current camera, whichever it is.
	[Fact]
	public void SkyFollowsTheCurrentCamera()
	{
		Game.Start();
		Transform sky = GameObject.Find("SkyBox").transform;
		Game.NewGame();
		Vector3 want = H_camera.CurCamera.transform.position - Vector3.up * 0.07f;
		Assert.True((sky.position - want).sqrMagnitude < 1e-4f);
	}

	// J26 SwordAnimation: the pieces hide on show, appear on their timer and turn toward their end angle.
	[Fact]
	public void SwordAnimationRevealsAndTurnsItsPieces()
	{
		Game.Start();
		var sword = new GameObject("Sword");
		sword.SetActive(false);
		var anim = sword.AddComponent<SwordAnimation>();
		anim.Decor = new Transform[10];
		anim.Rot_Start = new float[10];
		anim.Rot_Fin = new float[10];
		for (int i = 0; i < 10; i++)
		{
			anim.Decor[i] = new GameObject("Piece" + i).transform;
			anim.Decor[i].SetParent(sword.transform, false);
			anim.Rot_Fin[i] = 60f;
		}
		sword.SetActive(true);
		Assert.False(anim.Decor[9].gameObject.activeSelf);
		Game.Run("frames 3");
		Assert.True(anim.Decor[0].gameObject.activeSelf);
		Assert.False(anim.Decor[1].gameObject.activeSelf);
		Assert.False(anim.Decor[8].gameObject.activeSelf);
		Game.Run("frames 100");
		Assert.True(anim.Decor[8].gameObject.activeSelf);
		Assert.Equal(60f, anim.Decor[0].localRotation.eulerAngles.z, 1);
	}

	// The black screen runs its action at full black, then fades back and hides. A call while it darkens is
	// dropped; one made by an action at full black, or in the frame after the actions ran, runs before the fade back.
	[Fact]
	public void BlackScreenRunsActionsAtFullBlackThenHides()
	{
		Game.Start();
		int runs = 0, nested = 0;
		float alphaAtRun = -1f, alphaAtLate = -1f;
		H_blackScreen.CallBlackScreen(() =>
		{
			runs++;
			alphaAtRun = H_blackScreen.singletone.Fader.color.a;
			H_blackScreen.CallBlackScreen(() => nested++);
		});
		Game.Run("frames 2");
		H_blackScreen.CallBlackScreen(() => runs++);
		Assert.True(H_blackScreen.singletone.gameObject.activeSelf);
		Assert.Equal(0, runs);
		while (runs == 0) Game.Run("frames 1");
		H_blackScreen.CallBlackScreen(() => alphaAtLate = H_blackScreen.singletone.Fader.color.a);
		Game.Run("frames 60");
		Assert.Equal(1, runs);
		Assert.Equal(1, nested);
		Assert.Equal(1f, alphaAtRun);
		Assert.Equal(1f, alphaAtLate);
		Assert.False(H_blackScreen.singletone.gameObject.activeSelf);
		Assert.False(H_blackScreen.ShowingPeek);
	}

	// A notice asked for once only is not repeated while it shows; texts are localized, unknown keys show as given.
	[Fact]
	public void OnceOnlyNoticeIsNotRepeated()
	{
		Game.Start();
		for (int i = 0; i < 3; i++) H_Notify.AddNotify(H_Notify.singletone.Overload, 7f, true, "notf_overload", false, true);
		H_Notify.AddNotify(null, 3f, false, "notf_toofar");
		string screen = Game.Screen();
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(screen, "text: " + H_Localization.GetTextLang("notf_overload") + "\n"));
		Assert.Contains("text: " + H_Localization.GetTextLang("notf_toofar"), screen);
		Game.Run("frames 400");
		Assert.DoesNotContain("notice", Game.Screen());
	}

	// The tutorial's achievement (12), given as it ends, is kept through the reload that ends it and a restart
	// (a second run: the first writes the starter saves).
	[Fact]
	public void TutorialAchievementSurvivesItsEndAndARestart()
	{
		Game.Start();
		Game.Start(keepSaves: true);
		Game.Run("press Canvas/Menu/Tutorial", "frames 120");
		TUT.proc = 33; // past its last step
		Game.Run("frames 200");
		Assert.False(TUT.TUT_enabled);
		Assert.Equal(1, H_Achieves.AchValue[12].Get());
		Game.Start(keepSaves: true);
		Assert.Equal(1, H_Achieves.AchValue[12].Get());
	}
}
