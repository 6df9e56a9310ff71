/*
 * Lowers the alpha of a sprite tinted a fixed light grey, never raising it, and switches the
 * object off when the alpha reaches 0. Unless ManualSetAlpha is set before enabling, a coroutine
 * compares the ship point with the sprite's position every frame; otherwise the owner calls
 * ManualUpdate.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SpriteRenderer))]
public class MapHider : MonoBehaviour
{

	public SpriteRenderer SpriteRenderer { get; private set; }

	public bool ManualSetAlpha { get; set; }

	private void Awake()
	{
		SpriteRenderer = GetComponent<SpriteRenderer>();
        SpriteRenderer.color = new Color(0.882f, 0.862f, 0.862f, 1);
	}

	private void OnEnable()
	{
		if(!ManualSetAlpha)
			StartCoroutine(AutoSetAlpha());
	}

	public void ManualUpdate(Vector3 coordCheck)
	{
		// For distance d the target is 2.5d - 0.5, clamped to 0..1, so d = 0.4 gives 1.5 - 1.0 =
		// 0.5, then 1 - 0.5 = 0.5. Each call drops alpha by at most 0.3 toward it.
		var targetAlpha = 1.5f - H_math.FindDistance3D(coordCheck, transform.position) * 2.5f;
		targetAlpha = Mathf.Clamp01(1 - targetAlpha);
		var alpha = SpriteRenderer.color.a;

		if (alpha > targetAlpha)
		{
			alpha -= 0.3f;
			if (alpha <= targetAlpha) alpha = targetAlpha;
			if (alpha <= 0)
			{
				alpha = 0;
				gameObject.SetActive(false);
			}
            SpriteRenderer.color = new Color(0.882f, 0.862f, 0.862f, alpha);
		}
	}

	private IEnumerator AutoSetAlpha()
	{
		while (gameObject.activeSelf)
		{
			SetAlphaByShip(transform.position);
			yield return null;
		}
	}

	public void SetAlphaByShip(Vector3 originPosition)
	{
		if (NewGlobalMap.singletone)
		{
			// For d = 0.3 the target is 1 - (0.8 - 0.3) * 0.8 = 0.6, applied at once if lower.
			var targetAlpha = 0.8f - H_math.FindDistance3D(NewGlobalMap.singletone.ShipPoint.position, originPosition);
			targetAlpha = Mathf.Clamp01(1 - targetAlpha * 0.8f);
			var alpha = SpriteRenderer.color.a;

			if (alpha > targetAlpha)
			{
                SpriteRenderer.color = new Color(0.882f, 0.862f, 0.862f, targetAlpha);
			}

			if (targetAlpha == 0)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
