using UnityEngine;

/// <summary>Limits how many lines of content a mobile layout group grows to.</summary>
public class MobileLayoutGroupSizeFitter : MonoBehaviour
{
	public int CurrentMaxSize = 3;
}
