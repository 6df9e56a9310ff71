using UnityEngine;

/// <summary>A map button that code can press as the player would (the gamepad's action key):
/// DelegateAction is what pressing it does, set by its owner (PointOnMap).</summary>
public class H_UI_button : MonoBehaviour
{
	public H_Core.H_delegate DelegateAction;
}
