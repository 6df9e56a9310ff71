using UnityEngine;

/// <summary>
/// A firing arc (tag "Telegraph") on a ship: a line along its own forward axis (a broadside,
/// Radius long, Width wide) or a cone (bow and stern batteries, Width wide at Radius). Every frame
/// it holds the two nearest other ships inside it in MyTargets, and in MyTargZone their range band
/// (0 near, 1 middle, 2 far). Its renderer shows it while visible and allowed.
/// </summary>
public class Telegraph : MonoBehaviour
{
	public Ship[] MyTargets = new Ship[2];
	public int[] MyTargZone = new int[2];
	public bool Cone;
	public float Width = 3f;
	// Range factor of the gun elevation (the player's ship sets it).
	public float RangeK = 1f;
	float radius = 10f;
	bool visible, allowShow = true;
	Ship owner;
	Renderer view;

	public float Radius
	{
		get { return radius; }
	}

	void Awake()
	{
		owner = transform.parent != null ? transform.parent.GetComponent<Ship>() : null;
		view = GetComponent<Renderer>();
		Show();
	}

	public void SetParams_Cone(float r, float width)
	{
		Cone = true;
		radius = r;
		Width = width;
	}

	public void SetParams_Line(float r, float width)
	{
		Cone = false;
		radius = r;
		Width = width;
	}

	public void SetVisible(bool v)
	{
		visible = v;
		Show();
	}

	// Sent by NEW_UI_aditional.ToggleUiDisplay to every object tagged "Telegraph".
	void AllowShow(bool allow)
	{
		allowShow = allow;
		Show();
	}

	void Show()
	{
		if (view != null) view.enabled = visible && allowShow;
	}

	void Update()
	{
		MyTargets[0] = MyTargets[1] = null;
		float r = radius * RangeK, best0 = float.MaxValue, best1 = float.MaxValue;
		Vector3 f = transform.forward, side = transform.right;
		f.y = side.y = 0f;
		foreach (Ship s in Ship.ShipsArray)
		{
			if (s == null || s == owner || s.DEFEATED || !s.gameObject.activeInHierarchy) continue;
			Vector3 d = s.transform.position - transform.position;
			d.y = 0f;
			float along = Vector3.Dot(d, f.normalized), across = Mathf.Abs(Vector3.Dot(d, side.normalized));
			bool inside = Cone ? d.magnitude < r && along > 0f && across < along * Width * 0.5f / r : along > 0f && along < r && across < Width * 0.5f;
			if (!inside) continue;
			float dist = d.sqrMagnitude;
			int zone = Mathf.Min(2, (int)(3f * along / r));
			if (dist < best0)
			{
				MyTargets[1] = MyTargets[0];
				MyTargZone[1] = MyTargZone[0];
				best1 = best0;
				MyTargets[0] = s;
				MyTargZone[0] = zone;
				best0 = dist;
			}
			else if (dist < best1)
			{
				MyTargets[1] = s;
				MyTargZone[1] = zone;
				best1 = dist;
			}
		}
	}
}
