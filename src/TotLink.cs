using UnityEngine;

/// <summary>
/// The chain between a totem and the gate. Explore sets ProcIT on every frame the hero charges the
/// totem; while it is set, the pieces still on the chain tremble. Explore breaks pieces off Childs.
/// </summary>
public class TotLink : MonoBehaviour
{
	public bool ProcIT;
	public Transform[] Childs;
	float timer;

	void LateUpdate()
	{
		if (!ProcIT) return;
		ProcIT = false;
		timer += Time.deltaTime;
		for (int i = 0; i < Childs.Length; i++)
			if (Childs[i] != null && Childs[i].parent == transform)
				Childs[i].localRotation = Quaternion.Euler(0f, 0f, Mathf.Sin(timer * 40f + i) * 3f);
	}
}
