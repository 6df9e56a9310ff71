using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The sea's core: creates ships from their prefabs (ShipPrefabs by hull, CaseIndex-1), holds the
/// player's ship, the cannonball prefabs, the water and the shared sounds and effects.
/// </summary>
public class T_Core : MonoBehaviour
{
	public static T_Core MySelf;
	public static Ship MyShip;
	public static Ship LastSpounedShip;
	// The equipped ship slot when the map was last left.
	public static int LAST_VALUE = -1;

	public GameObject[] ShipPrefabs;
	public GameObject[] AllSnarTypeList;
	public GameObject Marker, TownArea, HPDamage, EpicBoom, PickUpPrefab;
	public AudioClip[] Shooting, DeployingSails, BoardingShoot, BoardingHit, BoardingSword, AllLandingFX, TeamScreem, Explosions;
	public H_Water SingletonePC, SingletoneMobile;

	void Awake()
	{
		MySelf = this;
	}

	/// <summary>
	/// A ship from the player's list (index &gt;= 0) or the enemies' (-index-1) at sea x, z.
	/// </summary>
	public void InitShipAsPlayer(int shipIndex, int uid, int flag, int frac, float x, float z, float rotation, bool isPlayer, bool isAI, float speed, bool asQuest = false, Loot loot = null)
	{
		ShipParams p = shipIndex >= 0 ? ShipListLoader.Singletone.ShipParams[Mathf.Min(shipIndex, ShipListLoader.Singletone.ShipParams.Count - 1)]
			: ShipListLoader.SingletoneEnemy.ShipParams[-shipIndex - 1];
		InitShipAsPlayer(p, uid, frac, x, z, rotation, isPlayer, isAI, speed, asQuest, false, frac, loot);
		LastSpounedShip.SetFlag(flag, false);
	}

	/// <summary>
	/// Creates a ship of the given type with full strength at sea x, z, heading rotation, moving at
	/// speed (0..1). The player's becomes MyShip; an id of 0 gets a fresh positive one.
	/// </summary>
	public void InitShipAsPlayer(ShipParams p, int uid, int frac, float x, float z, float rotation, bool isPlayer, bool isAI, float speed, bool asQuest, bool asQuestChangeTeam, int initialFrac, Loot loot)
	{
		GameObject prefab = ShipPrefabs[Mathf.Clamp(p.CaseIndex - 1, 0, ShipPrefabs.Length - 1)];
		GameObject go = Instantiate(prefab, new Vector3(x, 0f, z), Quaternion.Euler(0f, rotation, 0f)) as GameObject;
		go.SetActive(true);
		Ship s = go.GetComponent<Ship>();
		s.ParamsLink = p;
		s.CaseIndex = p.CaseIndex;
		s.Sys_config = p.ID;
		// A type that cannot sail (a fort's tower) stands where it is put.
		s.IsTower = p.Speed <= 0f;
		s.ArtefactsLimit = p.ArtefactsLimit;
		s.UniqueID = uid != 0 ? uid : Random.Range(1, 49999999);
		s.FracIndex = frac;
		s.is_Me = isPlayer;
		s.is_AI = isAI;
		s.Max_HP_case.Set(p.HP_case);
		s.Max_HP_parus.Set(p.HP_parus);
		s.Max_HP_team.Set(p.HP_team);
		s.case_HP.Set(p.HP_case);
		s.parus_HP.Set(p.HP_parus);
		s.team_HP.Set(p.HP_team);
		s.Ship_CurrentSpeed = s.Ship_TargetSpeed = speed;
		s.Ship_RotationCurr360 = Mathf.Repeat(rotation, 360f);
		s.AsQuest = asQuest;
		s.AsQuestChangeTeam = asQuestChangeTeam;
		s.InitialFrac = initialFrac;
		s.MyLoot = loot;
		// The player's boards get their range from the chosen ammunition (NewControlling), others' here.
		if (!isPlayer && p.Amunition_case != null)
		{
			s.Telegraph_LEFT.SetParams_Line(p.Amunition_case._distance * AdvCnfg.DistanceEtalon, 3f);
			s.Telegraph_RIGHT.SetParams_Line(p.Amunition_case._distance * AdvCnfg.DistanceEtalon, 3f);
		}
		if (!isPlayer && Marker != null)
		{
			s.MyMarker = Instantiate(Marker) as GameObject;
			s.MyMarker.transform.SetParent(go.transform);
			s.MyMarker.transform.localPosition = Vector3.zero;
			if (s.MyMarker.transform.childCount > 8)
				s.MyMarkerLabel = s.MyMarker.transform.GetChild(8).GetComponent<Text>();
		}
		if (isPlayer)
			MyShip = s;
		LastSpounedShip = s;
		Ship.RecalcShipList();
	}

	/// <summary>
	/// Refreshes the player's ship after its strength changed: fromArrays takes hull and sails from
	/// H_Core's per-hull values; a sunk ship is raised with a quarter of each. The per-hull values
	/// keep what the ship has, so a save keeps it.
	/// </summary>
	public static void HEAL_SHIP(bool fromArrays)
	{
		Ship s = MyShip;
		if (s == null) return;
		int i = Mathf.Clamp(s.CaseIndex - 1, 0, H_Core.ARR_case_HP.Length - 1);
		if (fromArrays)
		{
			s.case_HP.Set(H_Core.ARR_case_HP[i].Get());
			s.parus_HP.Set(H_Core.ARR_parus_HP[i].Get());
		}
		if (s.DEFEATED)
		{
			s.DEFEATED = false;
			s.sinkin = 0f;
			s.transform.position = new Vector3(s.transform.position.x, 0f, s.transform.position.z);
			s.case_HP.Set(Mathf.Max(s.case_HP.Get(), s.Max_HP_case.Get() / 4));
			s.parus_HP.Set(Mathf.Max(s.parus_HP.Get(), s.Max_HP_parus.Get() / 4));
			s.team_HP.Set(Mathf.Max(s.team_HP.Get(), 1));
		}
		s.case_HP.Set(Mathf.Min(s.case_HP.Get(), s.Max_HP_case.Get()));
		s.parus_HP.Set(Mathf.Min(s.parus_HP.Get(), s.Max_HP_parus.Get()));
		s.team_HP.Set(Mathf.Min(s.team_HP.Get(), s.Max_HP_team.Get()));
		H_Core.ARR_case_HP[i].Set(s.case_HP.Get());
		H_Core.ARR_parus_HP[i].Set(s.parus_HP.Get());
		s.DamageShip(0, 0, 0, 0, true);
	}

	/// <summary>The crew's shout.</summary>
	public void PutTeamScreem(Vector3 pos)
	{
		if (TeamScreem.Length > 0)
			H_Sound_Music.PlayClipAt(TeamScreem[Random.Range(0, TeamScreem.Length)], pos, 0.8f, 1f, 11f);
	}

	/// <summary>A big explosion: effect, flash, sound and a camera shake.</summary>
	public void PutEpicBoom(Vector3 pos)
	{
		if (EpicBoom != null) Instantiate(EpicBoom, pos, H_math.ZeroAngle);
		H_light.PutLight(pos + Vector3.up * 0.05f, 2f, 8f, (Color.white + Color.red + Color.yellow) * 0.333f);
		if (Explosions.Length > 0)
			H_Sound_Music.PlayClipAt(Explosions[Random.Range(0, Explosions.Length)], pos, 1f, 3f, 30f);
		H_camera.ShakeOnce(6f);
	}
}
