using UnityEngine;

/// <summary>
/// A cannonball in flight on an arc: to FlyTo when it hits (then targetAsShip takes its damage
/// through DamageShip and the HitFX layers show), or to FlyToMiss when ToWater (a splash, none
/// with ToWaterNoSoundOrFx). The ball's good says what it breaks (_DmgCase, _DmgParus, _DmgTeam).
/// </summary>
public class CanonBall : MonoBehaviour
{
	public Ship Owner;
	public Tovar CanonTovar;
	public Vector3 FlyToMiss;
	public Transform FlyTo;
	public bool ToWater, ToWaterNoSoundOrFx;
	public GameObject HitFX_layer1, HitFX_layer2, HitFX_layer3, SplashFX;
	public GameObject target;
	public Ship targetAsShip;
	public float Speed = 12f;
	Vector3 from;
	float t = -1f, flight;

	void Update()
	{
		if (t < 0f)
		{
			from = transform.position;
			flight = Mathf.Max(0.2f, (End() - from).magnitude / Speed);
			t = 0f;
		}
		t += Time.deltaTime / flight;
		Vector3 end = End();
		transform.position = Vector3.Lerp(from, end, Mathf.Min(t, 1f)) + Vector3.up * (end - from).magnitude * 0.3f * t * (1f - t);
		if (t >= 1f)
			Land();
	}

	Vector3 End()
	{
		return ToWater || FlyTo == null ? FlyToMiss : FlyTo.position;
	}

	void Land()
	{
		if (ToWater)
		{
			if (!ToWaterNoSoundOrFx && SplashFX != null)
				Instantiate(SplashFX, transform.position, H_math.ZeroAngle);
			if (Owner != null && Owner == T_Core.MyShip)
				Journal.Stat_CanonballsMiss += 1;
		}
		else
		{
			if (targetAsShip != null && !targetAsShip.DEFEATED)
			{
				Tovar b = CanonTovar;
				targetAsShip.DamageShip(b != null ? Mathf.RoundToInt(b._DmgCase) : 20, b != null ? Mathf.RoundToInt(b._DmgParus) : 20, b != null ? Mathf.RoundToInt(b._DmgTeam) : 1, Owner != null ? Owner.UniqueID : 0, false);
			}
			foreach (GameObject fx in new GameObject[] { HitFX_layer1, HitFX_layer2, HitFX_layer3 })
				if (fx != null) Instantiate(fx, transform.position, H_math.ZeroAngle);
		}
		Destroy(gameObject);
	}
}
