using UnityEngine;

/// <summary>
/// A marker on the world map (a town, a fort, a quest point). It is highlighted while the course target
/// (NewGlobalMap.MySelection) was last set by a tap or drag near it; a highlighted town is entered when the ship reaches the
/// end of its course or when the map button is pressed.
/// </summary>
public class PointOnMap : MonoBehaviour
{
	// A town was chosen as the course target since the map was last opened.
	public static bool ClickedTown = false;
	public GameObject ClickHighlight;
	public bool IsTown;
	Vector3 lastSelection = new Vector3(0f, -1f, 0f);

	void Start()
	{
		H_UI_button button = GetComponent<H_UI_button>();
		if (button != null) button.DelegateAction = Enter;
	}

	void OnEnable()
	{
		// A reopened map starts with no highlight, whatever the old target was.
		if (ClickHighlight != null) ClickHighlight.SetActive(false);
		if (NewGlobalMap.singletone != null) lastSelection = NewGlobalMap.singletone.MySelection.position;
	}

	void Update()
	{
		Transform selection = NewGlobalMap.singletone.MySelection;
		// Only a moved target or a new tap (a release off the UI, which the map takes as a target, even the same point)
		// changes the highlight, so clearing the course on leaving the map keeps it.
		if (selection.position == lastSelection && !(H_input.Up[0] && !H_input.OnGui)) return;
		lastSelection = selection.position;
		// The tapped point within 0.08 map units (about two and a half cells), not the water cell a tap on land is moved
		// to: that lies on whichever side of the island the course arrives, up to 0.14 from a coast town.
		Vector2 d = NewGlobalMap.singletone.Drag_targ - new Vector2(transform.position.x, transform.position.z);
		bool on = selection.GetComponent<Renderer>().enabled && d.sqrMagnitude < 0.0064f;
		ClickHighlight.SetActive(on);
		if (on && IsTown) ClickedTown = true;
	}

	/// <summary>
	/// Leaves the map; the open world then puts the ship at this town when it is highlighted and near.
	/// </summary>
	public void Enter()
	{
		NEW_UI_aditional.singletone.Ship_Map_TimeGoStop();
	}
}
