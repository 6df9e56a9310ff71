/*
 * Provides one shared modal dialog with up to three buttons, a help-content mode, and floating
 * popup text. Each ShowMessage overload opens the window, pushes it on GUIWindowsController, sets
 * localized and formatted text and button labels, and shows only the buttons it uses. A press goes
 * to Act_Btn_1 to Act_Btn_3, which close the window first and then run either the Action<int>
 * callback with the button index or the matching static delegate. Every static call goes through
 * singletone, set in Awake, so the window must have awoken before any of them runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class H_Message : BaseWindow
{
	/// <summary>
	/// FirstButton to ThirdButton equal 0, 1 and 2, the same indices Act_Btn_1 to Act_Btn_3 pass to
	/// the callback.
	/// </summary>
	public enum ButtonType
	{
		BackButton = -1,
		FirstButton,
		SecondButton,
		ThirdButton
	}

	[SerializeField]
	private ScrollRect scrollRect;

	[SerializeField]
	private RectTransform content;

	[SerializeField]
	private HelpContentMobile helpContentPrefab;

	[SerializeField]
	private RectTransform view;

	[SerializeField]
	private MobileLayoutGroupSizeFitter mobSizeFitter;

	[SerializeField]
	private HorizontalLayoutGroup btnsLayoutGroup;

	public static H_Message singletone;

	public Text MessageText;

	public Button[] Btns;

	public GameObject MsgWin;

	public H_UI_popup_text MsgPopupPrefab;

	/// <summary>
	/// Shared by all dialogs; a form that sets fewer delegates leaves the others as they were, and
	/// the buttons for those are hidden.
	/// </summary>
	public static H_Core.H_delegate _BtnFunc1;

	public static H_Core.H_delegate _BtnFunc2;

	public static H_Core.H_delegate _BtnFunc3;

	/// <summary>
	/// Takes priority over the static delegates. A button press clears it before running it, and the
	/// delegate forms clear it when they open the dialog.
	/// </summary>
	private Action<int> _callback;

	public static bool Inited = false;

	private HelpContentMobile helpContent;

	private Transform extraContent;

	public override void Open()
	{
		windowBody.SetActive(value: true);
	}

	public override void Hide()
	{
	}

	/// <summary>
	/// Undoes what the show methods may have changed: the message text hidden by ShowHelpMessage is
	/// shown again, and help content and extra content are destroyed rather than kept for the next
	/// dialog.
	/// </summary>
	public override void Close()
	{
		windowBody.SetActive(value: false);
		GUIWindowsController.Instance.Pop();
		MessageText.gameObject.SetActive(value: true);
		if (helpContent)
		{
			UnityEngine.Object.Destroy(helpContent.gameObject);
		}
		if (extraContent)
		{
			UnityEngine.Object.Destroy(extraContent.gameObject);
		}
	}

	public void Act_Btn_1()
	{
		// Closing runs before the handler so a handler that opens another dialog isn't hidden and
		// popped straight after; the callback is cleared before it runs for the same reason, so a
		// callback set by that new dialog survives.
		Close();
		if (_callback != null)
		{
			Action<int> callback = _callback;
			_callback = null;
			callback(0);
		}
		else if (_BtnFunc1 != null)
		{
			_BtnFunc1();
		}
	}

	public void Act_Btn_2()
	{
		Close();
		if (_callback != null)
		{
			Action<int> callback = _callback;
			_callback = null;
			callback(1);
		}
		else if (_BtnFunc2 != null)
		{
			_BtnFunc2();
		}
	}

	public void Act_Btn_3()
	{
		Close();
		if (_callback != null)
		{
			Action<int> callback = _callback;
			_callback = null;
			callback(2);
		}
		else if (_BtnFunc3 != null)
		{
			_BtnFunc3();
		}
	}

	/// <summary>
	/// Labels map to delegates by position: Btn_1 labels the first button and BtnFunc1 runs when it
	/// is pressed, and so on; a null delegate makes that button only close the dialog.
	/// </summary>
	public static void ShowMessage(string MsgText, string Btn_1, string Btn_2, string Btn_3, H_Core.H_delegate BtnFunc1 = null, H_Core.H_delegate BtnFunc2 = null, H_Core.H_delegate BtnFunc3 = null)
	{
		singletone.Open();
		GUIWindowsController.Instance.Push(singletone, rememberCurrent: false);
		singletone.MessageText.text = TextFormatting.FormatGameText(H_Localization.GetTextLang(MsgText, MsgText));
		singletone._callback = null;
		_BtnFunc1 = BtnFunc1;
		_BtnFunc2 = BtnFunc2;
		_BtnFunc3 = BtnFunc3;
		singletone.Btns[0].gameObject.SetActive(value: true);
		singletone.Btns[1].gameObject.SetActive(value: true);
		singletone.Btns[2].gameObject.SetActive(value: true);
		singletone.Btns[0].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_1, Btn_1);
		singletone.Btns[1].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_2, Btn_2);
		singletone.Btns[2].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_3, Btn_3);
		CheckActButtonsMobile();
		singletone.ScrollUp();
	}

	/// <summary>
	/// The extra content, if given, is reparented into the scroll content without keeping its world
	/// position and is destroyed when the dialog closes.
	/// </summary>
	public static void ShowMessage(string MsgText, string Btn_1, string Btn_2, H_Core.H_delegate BtnFunc1 = null, H_Core.H_delegate BtnFunc2 = null, Transform extraContent = null)
	{
		singletone.Open();
		GUIWindowsController.Instance.Push(singletone, rememberCurrent: false);
		singletone.MessageText.text = TextFormatting.FormatGameText(H_Localization.GetTextLang(MsgText, MsgText));
		singletone._callback = null;
		_BtnFunc1 = BtnFunc1;
		_BtnFunc2 = BtnFunc2;
		singletone.Btns[0].gameObject.SetActive(value: true);
		singletone.Btns[1].gameObject.SetActive(value: true);
		singletone.Btns[2].gameObject.SetActive(value: false);
		singletone.Btns[0].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_1, Btn_1);
		singletone.Btns[1].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_2, Btn_2);
		CheckActButtonsMobile();
		if (extraContent)
		{
			singletone.extraContent = extraContent;
			singletone.extraContent.transform.SetParent(singletone.content, worldPositionStays: false);
		}
		singletone.ScrollUp();
	}

	/// <summary>
	/// The callback gets 0 for the first button and 1 for the second; it takes priority over the
	/// static delegates, which this form leaves untouched.
	/// </summary>
	public static void ShowMessage(string MsgText, string Btn_1, string Btn_2, Action<int> callback)
	{
		singletone.Open();
		GUIWindowsController.Instance.Push(singletone, rememberCurrent: false);
		singletone.MessageText.text = TextFormatting.FormatGameText(H_Localization.GetTextLang(MsgText, MsgText));
		singletone._callback = callback;
		singletone.Btns[0].gameObject.SetActive(value: true);
		singletone.Btns[1].gameObject.SetActive(value: true);
		singletone.Btns[2].gameObject.SetActive(value: false);
		singletone.Btns[0].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_1, Btn_1);
		singletone.Btns[1].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_2, Btn_2);
		CheckActButtonsMobile();
		singletone.ScrollUp();
	}

	public static void ShowMessage(string MsgText, string Btn_1, H_Core.H_delegate BtnFunc1 = null)
	{
		Debug.Log("msg_called");
		singletone.Open();
		GUIWindowsController.Instance.Push(singletone, rememberCurrent: false);
		singletone.MessageText.text = TextFormatting.FormatGameText(H_Localization.GetTextLang(MsgText, MsgText));
		singletone._callback = null;
		_BtnFunc1 = BtnFunc1;
		singletone.Btns[0].gameObject.SetActive(value: true);
		singletone.Btns[1].gameObject.SetActive(value: false);
		singletone.Btns[2].gameObject.SetActive(value: false);
		singletone.Btns[0].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_1, Btn_1);
		CheckActButtonsMobile();
		singletone.ScrollUp();
	}

	public static void ShowPopupMessage(string text, Color textColor, Transform parent, Vector3 localPosition)
	{
		// A new popup instance is created on every call; its text, colour and placement are handed
		// to H_UI_popup_text.Show.
		H_UI_popup_text hUiPopupText = UnityEngine.Object.Instantiate(singletone.MsgPopupPrefab);
		hUiPopupText.Show(text, textColor, parent, localPosition);
	}

	/// <summary>
	/// Hides the message text and every button and fills the scroll area with a new help content
	/// instance; CurrentMaxSize on the size fitter is set to 1 only in this mode.
	/// </summary>
	public static void ShowHelpMessage(HelpContentData helpContentData)
	{
		singletone.Open();
		GUIWindowsController.Instance.Push(singletone, rememberCurrent: false);
		singletone.MessageText.gameObject.SetActive(value: false);
		_BtnFunc1 = null;
		singletone.Btns[0].gameObject.SetActive(value: false);
		singletone.Btns[1].gameObject.SetActive(value: false);
		singletone.Btns[2].gameObject.SetActive(value: false);
		singletone.helpContent = UnityEngine.Object.Instantiate(singletone.helpContentPrefab);
		singletone.helpContent.transform.SetParent(singletone.content, worldPositionStays: false);
		singletone.helpContent.SetData(helpContentData);
		CheckActButtonsMobile();
		singletone.mobSizeFitter.CurrentMaxSize = 1;
		singletone.ScrollUp();
	}

	public static void ShowMessage(IEnumerable<string> MsgTexts, string Btn_1, H_Core.H_delegate BtnFunc1 = null)
	{
		Debug.Log("msg_called");
		singletone.Open();
		GUIWindowsController.Instance.Push(singletone, rememberCurrent: false);
		StringBuilder stringBuilder = new StringBuilder();
		foreach (string MsgText in MsgTexts)
		{
			// Each text is localized and formatted on its own and followed by a newline; the last
			// newline is then removed, so ["a", "b"] becomes "a\nb" and an empty sequence leaves
			// the text empty.
			stringBuilder.Append(TextFormatting.FormatGameText(H_Localization.GetTextLang(MsgText, MsgText)) + '\n');
		}
		if (stringBuilder.Length > 0)
		{
			stringBuilder.Remove(stringBuilder.Length - 1, 1);
		}
		singletone.MessageText.text = stringBuilder.ToString();
		singletone._callback = null;
		_BtnFunc1 = BtnFunc1;
		singletone.Btns[0].gameObject.SetActive(value: true);
		singletone.Btns[1].gameObject.SetActive(value: false);
		singletone.Btns[2].gameObject.SetActive(value: false);
		singletone.Btns[0].transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang(Btn_1, Btn_1);
		CheckActButtonsMobile();
		singletone.ScrollUp();
	}

	private static void CheckActButtonsMobile()
	{
	}

	public void LockerMobileOnClick()
	{
	}

	private void Awake()
	{
		singletone = this;
		btnsLayoutGroup.padding = new RectOffset(110, 110, 0, 0);
	}

	private void ScrollUp()
	{
		// A verticalNormalizedPosition of 1 is the top of a ScrollRect; the value is set inside
		// the delegate handed to ActionAfterFrame rather than at once.
		this.ActionAfterFrame(delegate
		{
			scrollRect.verticalNormalizedPosition = 1f;
		});
	}
}
