using UnityEngine;

/// <summary>The alert strip at the top of the screen.</summary>
public class Alert : MonoBehaviour
{
}
