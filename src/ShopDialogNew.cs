using UnityEngine;

/// <summary>The shop window (no code opens it; gold purchases stay off).</summary>
public class ShopDialogNew : MonoBehaviour
{
}
