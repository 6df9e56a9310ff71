using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The full-screen black fade. Its object is active only while a fade runs: CallBlackScreen fades
/// to black, runs the action at full black, then fades back and hides. ShowingPeek is true while it
/// fades back, when the screen behind can be seen again. A call while the screen darkens is dropped
/// (the same fade is already on its way); a call made by an action run at full black, or in the
/// frame after the actions ran, runs before the fade back. Runs in real time (the game may be paused).
/// </summary>
public class H_blackScreen : MonoBehaviour
{
	public static H_blackScreen singletone;
	public static bool ShowingPeek;
	public Image Fader;
	public float FadeSeconds = 0.3f;

	H_Core.H_delegate pending;
	bool runningActions;

	void Awake()
	{
		singletone = this;
		gameObject.SetActive(false);
	}

	public static void CallBlackScreen(H_Core.H_delegate atBlack)
	{
		if (singletone == null)
		{
			if (atBlack != null) atBlack();
			return;
		}
		if (singletone.gameObject.activeSelf && !ShowingPeek)
		{
			if (singletone.runningActions) singletone.pending += atBlack;
			return;
		}
		singletone.StopAllCoroutines();
		singletone.pending = atBlack;
		singletone.gameObject.SetActive(true);
		singletone.StartCoroutine(singletone.Fade());
	}

	void SetAlpha(float a)
	{
		if (Fader == null) return;
		Color c = Fader.color;
		c.a = a;
		Fader.color = c;
	}

	IEnumerator Fade()
	{
		ShowingPeek = false;
		float a = Fader != null ? Fader.color.a : 0f;
		while (a < 1f)
		{
			SetAlpha(a);
			yield return null;
			a += Time.unscaledDeltaTime / FadeSeconds;
		}
		SetAlpha(1f);
		yield return null;
		runningActions = true;
		try
		{
			do
			{
				while (pending != null)
				{
					H_Core.H_delegate run = pending;
					pending = null;
					run();
				}
				yield return null;
			} while (pending != null);
		}
		finally
		{
			runningActions = false;
		}
		ShowingPeek = true;
		for (a = 1f; a > 0f; a -= Time.unscaledDeltaTime / FadeSeconds)
		{
			SetAlpha(a);
			yield return null;
		}
		SetAlpha(0f);
		ShowingPeek = false;
		gameObject.SetActive(false);
	}
}
