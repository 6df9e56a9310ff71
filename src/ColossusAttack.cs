using UnityEngine;

/// <summary>
/// The sea colossus: while AttackCount is above 0 it strikes near the player's ship every 15 s
/// (collosus_attack_timer), hurting the ships around the blow, and tells the room's other players
/// (H_Network.CallCollosus). H_Network reaches it through SynchronizeIT_collosus.
/// </summary>
public class ColossusAttack : MonoBehaviour
{
	public static int AttackCount;
	public static float collosus_attack_timer;
	public GameObject ColossusPrefab;
	public float HitRadius = 1.5f;

	void Awake()
	{
		H_Network.SynchronizeIT_collosus = this;
	}

	void Update()
	{
		if (AttackCount <= 0 || T_Core.MyShip == null || NewGlobalMap.MapShowed)
			return;
		collosus_attack_timer -= Time.deltaTime;
		if (collosus_attack_timer > 0f)
			return;
		collosus_attack_timer = 15f;
		Vector3 pos = T_Core.MyShip.transform.position + new Vector3(Random.Range(-1f, 1f), 0f, Random.Range(-1f, 1f));
		if (PhotonNetwork.inRoom)
			H_Network.CallCollosus(pos + NewGlobalMap.OFFSET, AttackCount);
		AttackCount--;
		PutCollosus(pos);
	}

	/// <summary>A blow of the colossus at sea position pos.</summary>
	public void PutCollosus(Vector3 pos)
	{
		if (ColossusPrefab != null)
			Instantiate(ColossusPrefab, pos, H_math.ZeroAngle);
		T_Core.MySelf.PutEpicBoom(pos);
		foreach (Ship s in Ship.ShipsArray)
			if (s != null && !s.DEFEATED && (s.transform.position - pos).sqrMagnitude < HitRadius * HitRadius)
				s.DamageShip(80, 40, 3, 0, false);
	}
}
