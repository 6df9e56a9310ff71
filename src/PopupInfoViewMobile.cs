using UnityEngine;

/// <summary>The mobile info popup (prefab; no code shows it).</summary>
public class PopupInfoViewMobile : MonoBehaviour
{
}
