using UnityEngine;

/// <summary>The rating request window (no code opens it).</summary>
public class RateMeDialog : MonoBehaviour
{
}
