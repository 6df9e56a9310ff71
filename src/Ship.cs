using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A ship at sea: the player's (is_Me), an AI ship (is_AI) or another player's (moved by the
/// network through MustBeHere). It sails by Ship_TargetSpeed and Ship_RotationChange, fires its
/// broadsides through CTRL_Shoot at what its telegraphs hold and takes damage through DamageShip
/// until DEFEATED. The bow is the local -Z axis; the left board looks along local +X.
/// Distances given to FindNearesShip and FindFarShip are squared, like H_math's _opt results.
/// </summary>
public class Ship : MonoBehaviour
{
	public static Ship[] ShipsArray = new Ship[0];
	public static GameObject[] MapShipsArray = new GameObject[0];

	public bool DEFEATED, is_Me, is_AI, ESC_SURREND, IsTower, BoardedOnce, debuf_C_reload, FireOnShip, InMapTown, WasDestriyed;
	public int FracIndex, FlagIndex, CaseIndex = 1, UniqueID, HerbIndex, CaseColor;
	public int DecoInx_Aura, DecoInx_Bort, DecoInx_Nose, DecoInx_Path, DecoInx_Watr;
	public int DefenceCase, DefenceParus, DefenceTeam;
	public string Sys_config = "", MultiplayerName = "";
	public int_z case_HP = new int_z(1000), parus_HP = new int_z(1000), team_HP = new int_z(20);
	public int_z Max_HP_case = new int_z(1000), Max_HP_parus = new int_z(1000), Max_HP_team = new int_z(20);

	public float AUTO_reload_left, AUTO_reload_right, PrecissionTime_LEFT, PrecissionTime_RIGHT;
	public float Ship_RotationChange, Ship_RotationCurr, Ship_RotationCurr360, Ship_TargetSpeed, Ship_CurrentSpeed;
	// ShootPrecission_z: hit chance in percent at full aim; an unskilled captain's, as the player's
	// ConfigPanel.__ShootZone_Precis starts (NewControlling sets the player's from it).
	public float ShowHide = -0.0166f, ShootPrecission_z = 50f, MyShootPointCount, sinkin;
	public float PoisonTimer, BlindTimer, telegrCulldownL, telegrCulldownR, SyncTime, MustBeRotation;
	public Vector3 PrevMustBeHere, MustBeHere, MustBeHereSmooth;

	public Telegraph Telegraph_LEFT, Telegraph_RIGHT;
	public Ship NearestEnemyShip, UnderAbordage, lastHitedBy;
	public GameObject BoardingArea1, BoardingArea2, CameraOffsetGO, Shoot, TargetLeft, TargetRight, MapPointFP, MapFP, MyMarker;
	public Transform FirstPersonCampos, MyShootPoints, MyShootTargets, CrewSpounPoints, Wheel;
	public Transform MyNewVisualTransform, MyVisualTransform, BoardingSizer;
	public Transform[] LeftRightDamageCamera;
	public Text MyMarkerLabel;
	public AudioSource MyFireSound;
	public PolygonCollider boardingCollider;
	public Renderer ParusesModel, ParusesModelCloth;
	public ShipParams ParamsLink;
	public int ArtefactsLimit = 4;
	public Tovar[] ArtefactTovar = new Tovar[4];
	public int[] ArtefactOnBoard = new int[] { -1, -1, -1, -1 };
	[NonSerialized]
	public NewEvent InitedFromHere;
	// Set by T_Core.InitShipAsPlayer: a quest ship, its faction before a quest changed it, its loot.
	public bool AsQuest, AsQuestChangeTeam;
	public int InitialFrac;
	[NonSerialized]
	public Loot MyLoot;

	public int ShipView;
	bool questCounted;
	float fireTime, dmgAcc;
	int volleys;

	/// <summary>A living ship hostile to the player's.</summary>
	public bool IsEnemy
	{
		get { return !DEFEATED && T_Core.MyShip != null && this != T_Core.MyShip && Hostile(T_Core.MyShip); }
	}

	public bool Hostile(Ship other)
	{
		return Mathf.Abs(FracIndex - other.FracIndex) >= 50;
	}

	public static void RecalcShipList()
	{
		ShipsArray = Array.FindAll((Ship[])FindObjectsOfType(typeof(Ship)), s => s != null);
	}

	/// <summary>After a lost landing or sinking: the world map puts the ship back at the respawn point.</summary>
	public static void PlayerRespoun()
	{
		if (AdvCnfg.Respoun_Map == NewGlobalMap.CurrentMapNumber && NewGlobalMap.singletone != null)
		{
			Vector3 p = new Vector3(AdvCnfg.Respoun_X, 0f, AdvCnfg.Respoun_Y);
			NewGlobalMap.singletone.ShipPoint.position = p;
			NewGlobalMap.singletone.ShipPointVirtual = p;
		}
		if (T_Core.MyShip != null)
		{
			T_Core.MyShip.transform.position = Vector3.zero;
			T_Core.MyShip.Ship_TargetSpeed = T_Core.MyShip.Ship_CurrentSpeed = 0f;
		}
	}

	void Start()
	{
		if (MyShootPoints != null && MyShootPointCount <= 0f)
			MyShootPointCount = MyShootPoints.childCount;
		MustBeHereSmooth = PrevMustBeHere = transform.position;
		if (MustBeHere == Vector3.zero)
			MustBeHere = transform.position;
		RecalcShipList();
		DamageShip(0, 0, 0, 0, true);
	}

	void OnDestroy()
	{
		ShipsArray = Array.FindAll(ShipsArray, s => s != null && s != this);
		if (T_Core.MyShip == this) T_Core.MyShip = null;
	}

	void Update()
	{
		float dt = Time.deltaTime;
		Ship_RotationCurr360 = Mathf.Repeat(transform.eulerAngles.y, 360f);
		// Loaded or repaired values never stand above the hull's maximum.
		if (case_HP.Get() > Max_HP_case.Get()) case_HP.Set(Max_HP_case.Get());
		if (parus_HP.Get() > Max_HP_parus.Get()) parus_HP.Set(Max_HP_parus.Get());
		if (team_HP.Get() > Max_HP_team.Get()) team_HP.Set(Max_HP_team.Get());
		if (DEFEATED)
		{
			Sink(dt);
			return;
		}
		if (is_Me)
			PlayerUpdate();
		else if (is_AI)
			AIUpdate(dt);
		if (is_Me || is_AI)
		{
			Sail(dt);
			Hazards(dt);
		}
		else
			FollowNetwork(dt);
		Ship_RotationCurr = Ship_RotationCurr360 * Mathf.Deg2Rad;
		UpdateAim(Telegraph_LEFT, ref PrecissionTime_LEFT, ref TargetLeft, dt);
		UpdateAim(Telegraph_RIGHT, ref PrecissionTime_RIGHT, ref TargetRight, dt);
		AUTO_reload_left += dt;
		AUTO_reload_right += dt;
		if (telegrCulldownL > 0f) telegrCulldownL -= dt;
		if (telegrCulldownR > 0f) telegrCulldownR -= dt;
		if (MyMarker != null && MyMarker.transform.childCount > 2 && MyMarker.transform.GetChild(2).childCount > 0 && MyMarker.transform.GetChild(2).GetChild(0).childCount > 0)
		{
			Image hp = MyMarker.transform.GetChild(2).GetChild(0).GetChild(0).GetComponent<Image>();
			if (hp != null) hp.fillAmount = (float)case_HP.Get() / Mathf.Max(1, Max_HP_case.Get());
		}
	}

	// Speed eases toward its target; the ship turns by Ship_RotationChange and moves along its bow.
	void Sail(float dt)
	{
		if (UnderAbordage != null || IsTower)
			return;
		Ship_CurrentSpeed = Mathf.MoveTowards(Ship_CurrentSpeed, Mathf.Clamp01(Ship_TargetSpeed), 0.25f * dt);
		float sails = 0.3f + 0.7f * parus_HP.Get() / Mathf.Max(1f, Max_HP_parus.Get());
		float speed = is_Me ? ConfigPanel.__Speed : (ParamsLink != null ? ParamsLink.Speed : 1f);
		float maneur = is_Me ? ConfigPanel.__Maneur : (ParamsLink != null ? ParamsLink.Maneur : 12f);
		float wind = is_Me ? NewControlling.Player_Wind_Affect_keeper : 1f;
		Ship_RotationCurr360 = Mathf.Repeat(Ship_RotationCurr360 + Ship_RotationChange * maneur * 2f * (0.35f + 0.65f * Ship_CurrentSpeed) * dt, 360f);
		transform.rotation = Quaternion.Euler(0f, Ship_RotationCurr360, 0f);
		transform.position += transform.forward * -(Ship_CurrentSpeed * speed * sails * wind * dt);
		MustBeHere = MustBeHereSmooth = transform.position;
	}

	// The player's ship: wind effect, artefacts from the equipment, cooldowns and telegraph display.
	void PlayerUpdate()
	{
		NewControlling.Player_Wind_Affect_keeper = 1f + (Events.WIND ? 0.4f : 0.2f) * Mathf.Cos((Ship_RotationCurr360 + 180f - WeatherController.WindAngle) * Mathf.Deg2Rad);
		for (int i = 0; i < ArtefactTovar.Length && i < ArtefactOnBoard.Length; i++)
		{
			ArtefactOnBoard[i] = ArtefactTovar[i] != null ? ArtefactTovar[i]._SysIndex : -1;
			if (ConfigPanel.ArtefactACTIVATION[i] > 0f)
				ConfigPanel.ArtefactACTIVATION[i] -= Time.deltaTime;
		}
		float reload = ConfigPanel.__ReloadSpeed / (0.1f + ConfigPanel.Efective_Case * 0.9f);
		bool show = NewControlling.SelectedAmunition != null && UnderAbordage == null && ShipView != 2 && !TUT.TUT_enabled
			&& NEW_UI_aditional.singletone != null && NEW_UI_aditional.singletone.UI_fight.activeSelf;
		Telegraph_LEFT.SetVisible(show && AUTO_reload_left > reload);
		Telegraph_RIGHT.SetVisible(show && AUTO_reload_right > reload);
		Telegraph_LEFT.RangeK = 1f + NewControlling.ShootRotationL / 60f;
		Telegraph_RIGHT.RangeK = 1f + NewControlling.ShootRotationR / 60f;
	}

	// An AI ship keeps the nearest hostile ship abeam inside its gun range and fires when aimed.
	void AIUpdate(float dt)
	{
		if (ESC_SURREND || UnderAbordage != null)
		{
			Ship_TargetSpeed = 0f;
			Ship_RotationChange = 0f;
			return;
		}
		FindNearesShip(true, 400f, false, true);
		Ship t = NearestEnemyShip;
		if (t == null)
		{
			Ship_RotationChange = 0f;
			return;
		}
		Vector3 d = t.transform.position - transform.position;
		float toTarget = Mathf.Atan2(-d.x, -d.z) * Mathf.Rad2Deg;
		float range = Telegraph_LEFT != null ? Telegraph_LEFT.Radius : 10f;
		float want = toTarget;
		if (d.sqrMagnitude < range * range * 0.5f)
		{
			float l = Mathf.DeltaAngle(Ship_RotationCurr360, toTarget + 90f), r = Mathf.DeltaAngle(Ship_RotationCurr360, toTarget - 90f);
			want = Mathf.Abs(l) < Mathf.Abs(r) ? toTarget + 90f : toTarget - 90f;
		}
		Ship_RotationChange = Mathf.Clamp(Mathf.DeltaAngle(Ship_RotationCurr360, want) / 30f, -1f, 1f);
		if (!IsTower) Ship_TargetSpeed = 0.7f;
		float reload = ParamsLink != null ? ParamsLink.ReloadSpeed : 10f;
		// Every third volley takes the sail ammunition.
		Tovar ammo = ParamsLink == null ? TowarListLoad.FreeAmmoKnippel : (volleys % 3 == 2 && ParamsLink.Amunition_paru != null ? ParamsLink.Amunition_paru : ParamsLink.Amunition_case);
		if (AUTO_reload_left > reload && PrecissionTime_LEFT > 1.5f && Telegraph_LEFT.MyTargets[0] != null && Hostile(Telegraph_LEFT.MyTargets[0])
			&& CTRL_Shoot(ammo, true, false, 0.3f + 0.7f * Mathf.Min(1f, PrecissionTime_LEFT / 2.3f), true, -1f, -1) > 0)
		{
			AUTO_reload_left = PrecissionTime_LEFT = 0f;
			volleys++;
		}
		if (AUTO_reload_right > reload && PrecissionTime_RIGHT > 1.5f && Telegraph_RIGHT.MyTargets[0] != null && Hostile(Telegraph_RIGHT.MyTargets[0])
			&& CTRL_Shoot(ammo, false, true, 0.3f + 0.7f * Mathf.Min(1f, PrecissionTime_RIGHT / 2.3f), true, -1f, -1) > 0)
		{
			AUTO_reload_right = PrecissionTime_RIGHT = 0f;
			volleys++;
		}
	}

	// Another player's ship glides to the position and heading the network sent.
	void FollowNetwork(float dt)
	{
		SyncTime -= dt;
		float k = Mathf.Clamp01(1f - SyncTime / 0.5f);
		MustBeHereSmooth = Vector3.Lerp(PrevMustBeHere, MustBeHere, k);
		transform.position = MustBeHereSmooth;
		Ship_RotationCurr360 = Mathf.Repeat(Mathf.LerpAngle(Ship_RotationCurr360, MustBeRotation, Mathf.Clamp01(5f * dt)), 360f);
		transform.rotation = Quaternion.Euler(0f, Ship_RotationCurr360, 0f);
	}

	// The aim time of a board grows while its telegraph holds a target, up to the full aim time.
	void UpdateAim(Telegraph t, ref float aim, ref GameObject target, float dt)
	{
		if (t == null) return;
		if (t.MyTargets[0] != null)
		{
			target = t.MyTargets[0].gameObject;
			float full = is_Me ? NewControlling.PrecissionShootTime : 2.3f;
			aim = Mathf.Min(aim + dt, full);
			if (is_Me) t.MyTargets[0].ChangeMyAimState(true);
		}
		else
			aim = 0f;
	}

	// Fire burns the hull for WeatherController.WEA_FireTime, poison kills crew, blindness wears off.
	void Hazards(float dt)
	{
		if (BlindTimer > 0f) BlindTimer -= dt;
		if (FireOnShip)
		{
			fireTime += dt;
			dmgAcc += 4f * dt;
			if (fireTime > WeatherController.WEA_FireTime)
			{
				FireOnShip = false;
				fireTime = 0f;
				if (MyFireSound != null) MyFireSound.Stop();
			}
		}
		if (PoisonTimer > 0f)
		{
			PoisonTimer -= dt;
			dmgAcc += 0.5f * dt;
		}
		if (dmgAcc >= 1f)
		{
			int n = (int)dmgAcc;
			dmgAcc -= n;
			DamageShip(FireOnShip ? n : 0, 0, PoisonTimer > 0f ? 1 : 0, 0, false);
		}
	}

	void Sink(float dt)
	{
		if (sinkin > 3f || (UnderAbordage != null && !is_Me)) return;
		sinkin += dt;
		transform.position += Vector3.down * 0.1f * dt;
		if (sinkin <= 3f) return;
		if (is_Me)
		{
			PlayerRespoun();
			NewGlobalMap.singletone.ShowMap(true);
		}
		else
			Destroy(gameObject);
	}

	/// <summary>
	/// Writes the nearest ship within the squared radius to NearestEnemyShip (null if none).
	/// onlyHostile: factions 50 or more apart; withTowers: towers count; skipBeaten: defeated ships
	/// don't (a surrendered one does: it waits to be boarded).
	/// </summary>
	public void FindNearesShip(bool onlyHostile, float radius, bool withTowers, bool skipBeaten)
	{
		NearestEnemyShip = null;
		float best = radius;
		foreach (Ship s in ShipsArray)
		{
			if (s == null || s == this || !s.gameObject.activeInHierarchy) continue;
			if ((onlyHostile && !Hostile(s)) || (!withTowers && s.IsTower) || (skipBeaten && s.DEFEATED)) continue;
			float d = (s.transform.position - transform.position).sqrMagnitude;
			if (d < best)
			{
				best = d;
				NearestEnemyShip = s;
			}
		}
	}

	/// <summary>The farthest other non-tower ship beyond the squared radius, or null.</summary>
	public GameObject FindFarShip(float radius)
	{
		GameObject far = null;
		float best = radius;
		foreach (Ship s in ShipsArray)
		{
			if (s == null || s == this || s.IsTower) continue;
			float d = (s.transform.position - transform.position).sqrMagnitude;
			if (d > best)
			{
				best = d;
				far = s.gameObject;
			}
		}
		return far;
	}

	/// <summary>
	/// Fires the left and/or right board at its telegraph's first target and returns the number of
	/// balls fired (0: no target, no ammunition). precOverride and salvo come from the network
	/// (-1 = reckon here); local shots are sent to the other players.
	/// </summary>
	public int CTRL_Shoot(Tovar ammo, bool left, bool right, float precision, bool local, float precOverride, int salvo)
	{
		int fired = 0;
		for (int side = 0; side < 2; side++)
		{
			bool isLeft = side == 0;
			if (isLeft ? !left : !right) continue;
			Telegraph tel = isLeft ? Telegraph_LEFT : Telegraph_RIGHT;
			Ship target = tel.MyTargets[0];
			if (target == null || ammo == null) continue;
			if (isLeft) TargetLeft = target.gameObject;
			else TargetRight = target.gameObject;
			int count = salvo >= 0 ? salvo : Mathf.Max(1, (ParamsLink != null ? ParamsLink.Canons : 6) / 2);
			if (is_Me && local)
			{
				count = Mathf.Min(count, ConfigPanel.GetTowarCountUNIVERSAL(ammo._SysIndex, 0));
				if (count <= 0) continue;
				ConfigPanel.DecTowarUNIVERSAL(ammo._SysIndex, count, 0);
				NewControlling.NoShootsYet = false;
				Journal.Stat_Canonballs += count;
			}
			float prec = precOverride >= 0f ? precOverride
				: precision * ShootPrecission_z * 0.01f * WeatherController.WEA_PrecissinOffset * (BlindTimer > 0f ? 0.5f : 1f) * (1f - 0.15f * tel.MyTargZone[0]);
			if (local)
			{
				if (isLeft) H_Network.ShootRPC_call_Left(UniqueID, target.UniqueID, ammo._SysIndex, tel.MyTargZone[0], prec, count);
				else H_Network.ShootRPC_call_Right(UniqueID, target.UniqueID, ammo._SysIndex, tel.MyTargZone[0], prec, count);
			}
			for (int i = 0; i < count; i++)
				FireBall(ammo, isLeft, target, UnityEngine.Random.value < prec);
			fired += count;
		}
		if (is_Me && fired > 0 && NewControlling.singletone != null)
			NewControlling.singletone.UpdatemainPanel();
		return fired;
	}

	// One ball from a gun of the board (first half of MyShootPoints: left, second half: right).
	void FireBall(Tovar ammo, bool left, Ship target, bool hit)
	{
		int n = MyShootPoints != null ? MyShootPoints.childCount : 0;
		int half = n / 2;
		Vector3 pos = n == 0 ? transform.position : MyShootPoints.GetChild(n == 1 ? 0 : (left ? UnityEngine.Random.Range(0, half) : UnityEngine.Random.Range(half, n))).position;
		H_Sound_Music.PlayClipAt(T_Core.MySelf.Shooting[UnityEngine.Random.Range(0, T_Core.MySelf.Shooting.Length)], pos, 1f, 1.5f, 15f);
		if (Shoot != null) Instantiate(Shoot, pos, Quaternion.Euler(0f, Ship_RotationCurr360 + (left ? 90f : -90f), 0f));
		H_light.PutLight(pos, 0.5f, UnityEngine.Random.Range(9, 14), new Color(0.3686f, 0.5098f, 0.745f));
		GameObject o = Instantiate(T_Core.MySelf.AllSnarTypeList[ammo == TowarListLoad.FreeAmmoKnippel ? 1 : 0], pos, H_math.ZeroAngle) as GameObject;
		CanonBall cb = o.GetComponent<CanonBall>();
		cb.Owner = this;
		cb.CanonTovar = ammo;
		cb.FlyTo = target.transform;
		if (hit && target.MyShootTargets != null && target.MyShootTargets.childCount > 0)
		{
			cb.FlyTo = target.MyShootTargets.GetChild(UnityEngine.Random.Range(0, target.MyShootTargets.childCount));
			cb.target = target.gameObject;
			cb.targetAsShip = target;
			cb.FlyToMiss = cb.FlyTo.position;
			cb.ToWater = false;
		}
		else
		{
			Vector3 miss = target.transform.position + new Vector3(UnityEngine.Random.Range(-1.2f, 1.2f), 0f, UnityEngine.Random.Range(-1.2f, 1.2f));
			miss.y = -0.07f;
			cb.FlyToMiss = miss;
			cb.ToWater = true;
		}
	}

	/// <summary>
	/// Takes hull, sail and crew damage (less the defences) from the ship with UniqueID attacker
	/// (0: none); refresh alone (all 0 and true) re-applies the state. Crew at 0 surrenders; sails
	/// below 15% or a surrender open the boarding areas; hull at 0 sinks the ship.
	/// </summary>
	public void DamageShip(int dmgCase, int dmgParus, int dmgTeam, int attacker, bool refresh)
	{
		if (!refresh && !DEFEATED && !(is_Me && TUT.TUT_enabled))
		{
			if (attacker != 0)
				foreach (Ship s in ShipsArray)
					if (s != null && s.UniqueID == attacker) lastHitedBy = s;
			case_HP.Set(Mathf.Max(0, case_HP.Get() - Reduce(dmgCase, is_Me ? ConfigPanel.__Def_case : DefenceCase)));
			parus_HP.Set(Mathf.Max(0, parus_HP.Get() - Reduce(dmgParus, is_Me ? ConfigPanel.__Def_pars : DefenceParus)));
			team_HP.Set(Mathf.Max(0, team_HP.Get() - Reduce(dmgTeam, is_Me ? ConfigPanel.__Def_team : DefenceTeam)));
			// The player's per-hull values follow, so a save keeps the damage.
			if (is_Me && CaseIndex >= 1 && CaseIndex <= H_Core.ARR_case_HP.Length)
			{
				H_Core.ARR_case_HP[CaseIndex - 1].Set(case_HP.Get());
				H_Core.ARR_parus_HP[CaseIndex - 1].Set(parus_HP.Get());
			}
		}
		if (team_HP.Get() <= 0 && Max_HP_team.Get() > 0 && !is_Me) ESC_SURREND = true;
		bool boardable = !DEFEATED && !is_Me && case_HP.Get() > 0 && (parus_HP.Get() < Max_HP_parus.Get() * 0.15f || ESC_SURREND) && UnderAbordage == null;
		if (BoardingArea1 != null && BoardingArea1.activeSelf != boardable) BoardingArea1.SetActive(boardable);
		if (BoardingArea2 != null && BoardingArea2.activeSelf != boardable) BoardingArea2.SetActive(boardable);
		if (case_HP.Get() <= 0 && !DEFEATED && !refresh)
			Defeat();
		JunkParusRefresh();
	}

	static int Reduce(int dmg, int defence)
	{
		return Mathf.Max(0, dmg - defence);
	}

	void Defeat()
	{
		DEFEATED = true;
		sinkin = 0f;
		Telegraph_LEFT.SetVisible(false);
		Telegraph_RIGHT.SetVisible(false);
		if (is_Me)
		{
			WasDestriyed = true;
			Journal.Stat_Lose += 1;
			return;
		}
		bool byPlayer = lastHitedBy != null && lastHitedBy == T_Core.MyShip;
		COuntItQuest(byPlayer, byPlayer, true);
		DropLoot();
	}

	// The loot floats where the ship sank: its Loot's money and goods, or money by hull size.
	void DropLoot()
	{
		if (T_Core.MySelf == null || T_Core.MySelf.PickUpPrefab == null || IsTower) return;
		int n = MyLoot != null ? MyLoot.Tovars.Count + 1 : 1;
		for (int i = 0; i < n; i++)
		{
			if (MyLoot != null && i == 0 && MyLoot.Money <= 0) continue;
			Vector3 p = transform.position + new Vector3(UnityEngine.Random.Range(-0.6f, 0.6f), 0f, UnityEngine.Random.Range(-0.6f, 0.6f));
			GameObject o = Instantiate(T_Core.MySelf.PickUpPrefab, p, H_math.ZeroAngle) as GameObject;
			o.SetActive(true);
			PickUp pu = o.GetComponent<PickUp>();
			pu.Type = MyLoot != null && i > 0 ? MyLoot.Tovars[i - 1]._SysIndex : -1;
			pu.Count = MyLoot == null ? 20 * CaseIndex + UnityEngine.Random.Range(0, 20) : i == 0 ? MyLoot.Money : MyLoot.Counts[i - 1];
		}
	}

	/// <summary>
	/// Counts a beaten ship once: for the player's statistics and XP, and for the event that spawned
	/// it, which moves on when none of its ships is left.
	/// </summary>
	public void COuntItQuest(bool stats, bool xp, bool quest)
	{
		if (questCounted) return;
		questCounted = true;
		if (stats)
		{
			if (IsTower) Journal.Stat_Kills_Towers += 1;
			else if (Sys_config.StartsWith("SYS_")) Journal.Stat_Kills_Monstr += 1;
			else Journal.Stat_Kills += 1;
		}
		if (xp)
		{
			ConfigPanel.ChangeXpPoints(10 * CaseIndex, true);
			H_Network.singletone.GainXP_call(10 * CaseIndex);
		}
		if (quest && InitedFromHere != null
			&& !Array.Exists(ShipsArray, s => s != null && s != this && s.InitedFromHere == InitedFromHere && !s.DEFEATED && !s.questCounted))
		{
			InitedFromHere.Answer_FORVARD = true;
			Events.Singletone.NEW_DisablingEnablingEventsPoint(InitedFromHere, true);
		}
	}

	/// <summary>Artefact slot use: spends energy (own ship), starts the cooldown and strikes.</summary>
	public void RunArtefact(int slot, float power, Ship near, Ship nearAuto, Ship nearSafe, bool canonAvaible, bool local)
	{
		Tovar art = slot < ArtefactTovar.Length ? ArtefactTovar[slot] : null;
		if (is_Me && local)
		{
			if (art == null || ConfigPanel.ArtefactACTIVATION[slot] > 0f) return;
			ConfigPanel.__ArtefMagicCUR -= art._ArtefEnergyCost + ConfigPanel.Artef_perk_EnCost[slot];
			ConfigPanel.ArtefactACTIVATION[slot] = 30f;
			NewControlling.singletone.CheckArtefactEnabing();
		}
		if (local && H_Network.singletone != null)
			H_Network.singletone.ArtefCaller(UniqueID, slot, power, near != null ? near.UniqueID : 50777, nearAuto != null ? nearAuto.UniqueID : 50777, nearSafe != null ? nearSafe.UniqueID : 50777);
		int strength = Mathf.RoundToInt((art != null ? art._ArtefEnergyCost : 20) * 3f * power);
		if (near != null) near.DamageShip(strength, 0, 0, UniqueID, false);
		if (nearAuto != null) nearAuto.DamageShip(0, strength, 0, UniqueID, false);
		if (nearSafe != null) nearSafe.FireOnShip = true;
		if (canonAvaible)
		{
			AUTO_reload_left += 5f;
			AUTO_reload_right += 5f;
		}
	}

	/// <summary>The artefacts another player's ship carries, by good index (-1 none).</summary>
	public void ResetMyArtefacts()
	{
		for (int i = 0; i < ArtefactOnBoard.Length && i < ArtefactTovar.Length; i++)
			ArtefactTovar[i] = ArtefactOnBoard[i] >= 0 && ArtefactOnBoard[i] < ConfigPanel.Singleton.TowarListLoad.Tovars.Count
				? ConfigPanel.Singleton.TowarListLoad.Tovars[ArtefactOnBoard[i]] : null;
	}

	/// <summary>-1 spyglass zoom, 0 normal, 1 first person, 2 boarding.</summary>
	public void SetShipView(int view)
	{
		ShipView = view;
		if (MapFP != null) MapFP.SetActive(view == 1);
		if (MyMarker != null) MyMarker.SetActive(view != 2);
		if (view == 2)
		{
			Telegraph_LEFT.SetVisible(false);
			Telegraph_RIGHT.SetVisible(false);
		}
	}

	/// <summary>Sails show furled to the target speed, holes as they are shot.</summary>
	public void JunkParusRefresh()
	{
		float junk = 1f - (float)parus_HP.Get() / Mathf.Max(1, Max_HP_parus.Get());
		SetSails(-0.85f * (1f - Mathf.Clamp01(Ship_TargetSpeed)) + 0.085f * Mathf.Floor(junk * 4f));
	}

	public void MinimizeSailsView()
	{
		SetSails(-0.85f);
	}

	void SetSails(float v)
	{
		Renderer r = ParusesModelCloth != null ? ParusesModelCloth : ParusesModel;
		if (r == null) return;
		r.material.SetTextureOffset("_MainTex", new Vector2(0f, v));
		r.material.SetTextureOffset("_DetailAlbedoMap", new Vector2(0f, v));
	}

	/// <summary>The player's aim on this ship: the marker's first child shows it.</summary>
	public void ChangeMyAimState(bool aimed)
	{
		if (MyMarker != null && MyMarker.transform.childCount > 0 && MyMarker.transform.GetChild(0).gameObject.activeSelf != aimed)
			MyMarker.transform.GetChild(0).gameObject.SetActive(aimed);
	}

	/// <summary>Puts out fire and effects (leaving the map).</summary>
	public void ClearPFX_caller()
	{
		FireOnShip = false;
		PoisonTimer = BlindTimer = fireTime = 0f;
		if (MyFireSound != null) MyFireSound.Stop();
	}

	/// <summary>asFraction: the ship's faction (its flags show it), else its flag.</summary>
	public void SetFlag(int index, bool asFraction)
	{
		if (asFraction) FracIndex = index;
		else FlagIndex = index;
		foreach (H_Flag f in GetComponentsInChildren<H_Flag>())
			f.SetFlag(asFraction ? index : FlagIndex);
	}

	public void SetHerb(int i) { HerbIndex = i; }
	public void SetCaseColor(int i) { CaseColor = i; }
	public void SetDecor_Aura(int i) { DecoInx_Aura = i; }
	public void SetDecor_Bort(int i) { DecoInx_Bort = i; }
	public void SetDecor_Nose(int i) { DecoInx_Nose = i; }
	public void SetDecor_Patch(int i) { DecoInx_Path = i; }
	public void SetDecor_Water(int i) { DecoInx_Watr = i; }
}
