/*
 * Drives the event and tutorial message window. It fills the title and body from localization
 * keys, shows reward slots on the Choose buttons, and resolves Accept or Decline back into the
 * current event held in Events.ShowText_Event. SHOW_TEXT_WIN reads that event's script forward
 * from Events.ShowText_EXE. A nearby command may append an extra paragraph, and the run of code 11
 * commands right after it becomes the reward slots, whose amounts and goods go into the static
 * ChooseCOUNT and ChooseTov arrays. When a pick is required, Accept stays disabled until
 * SelectTrophyAct sets SelectedTrophy and Update turns Accept back on. Each show method hides the
 * shared back button after saving its state in BackWasVisible, and Accept or Decline restore it.
 */
using System;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using System.Linq.Expressions;

public class M_Event_ResultWin : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start; OnAcceptButtonSame hides the window through this static reference, so
    /// Start must have run before an accept.
    /// </summary>
    public static M_Event_ResultWin singletone;
    /// <summary>
    /// Root object of the window: Update only works while it is active, the close paths switch it
    /// off, and SetWindowOffset moves its RectTransform.
    /// </summary>
    public GameObject MySelf;
    /// <summary>
    /// Static, so all code shares one set of five slots. SHOW_TEXT_WIN writes slot i here only for
    /// rewards that end up as a goods index; slots showing the piastre or gold icon keep whatever
    /// they held before.
    /// </summary>
    public static Tovar[] ChooseTov = new Tovar[5];
    /// <summary>
    /// Amount shown on slot i, filled by SHOW_TEXT_WIN. It is negative for a loss and rolled at
    /// random for the special negative reward codes.
    /// </summary>
    public static int[] ChooseCOUNT  = new int[5];
    /// <summary>
    /// Reward slot buttons; child 0 holds the amount Text and child 1 the icon Image, and every
    /// method here relies on that child order.
    /// </summary>
    public UnityEngine.UI.Button[] Choose;
    /// <summary>
    /// Tint that Update applies to the icons of unpicked slots while a pick is pending.
    /// </summary>
    public Color Disab;
    public UnityEngine.UI.Button Accept;
    public UnityEngine.UI.Button Decline;
    public UnityEngine.UI.Text EventTitle;

    public UnityEngine.UI.Text mainText;

    public UnityEngine.UI.ScrollRect scroll;
    public UnityEngine.UI.Image closeWinText;

    /// <summary>
    /// Caption above the reward slots, chosen by SHOW_TEXT_WIN from the choose, gain or loss keys.
    /// </summary>
    public UnityEngine.UI.Text TrophyToChoose;

    /// <summary>
    /// Index of the picked slot. -1 means nothing is picked, which keeps Accept disabled in a
    /// choice window; 0 is set when no pick is needed.
    /// </summary>
    public int SelectedTrophy = -1;

    private bool backActionInStack;
    /// <summary>
    /// True only while a choice window waits for a pick; Update then highlights the picked icon and
    /// dims the rest.
    /// </summary>
    public static bool RequireChoose = false;
    /// <summary>
    /// Set by SHOW_TEXT_WIN when either of the first two int params of the text command is 1.
    /// </summary>
    public static bool WillReciveGlobal = false;
    [SerializeField]
    private RectTransform visibleAreaTransform;
    [SerializeField]
    private RectTransform contentTransform;
    [SerializeField]
    private GridLayoutGroup contentRewardLayoutGroup;
    [SerializeField]
    private Color mobileBgColor;
    [SerializeField]
    private Image bgImage;

    private const float VisibleAreaMaxHeight = 547;
    /// <summary>
    /// Back button visibility captured just before each show method hides the button; Accept and
    /// Decline restore it.
    /// </summary>
    private bool BackWasVisible;
    /// <summary>
    /// Setting the text also switches the text object on only when the new value is non-empty, so a
    /// blank body takes no space.
    /// </summary>
    public string MainTextValue
    {
        get { return mainText.text; }
        set
        {
            mainText.text = value;
            this.mainText.gameObject.SetActive(!string.IsNullOrEmpty(MainTextValue));
        }
    }

    public Action OnAcceptAction { get; set; }

    /// <summary>
    /// Loads the clip at Resources/Speech/&lt;key&gt; and plays it at the world origin; if no clip
    /// has that name, nothing plays.
    /// </summary>
    public void Play_speech(string LocaName) {
        var clip = Resources.Load("Speech/" + LocaName) as AudioClip;
        if (clip != null) {
            H_Sound_Music.PlayClipAt(clip, Vector3.zero, 1f, 100f, 100f);
        }
    }

    /// <summary>
    /// Plain message window with no rewards and no Decline. Because Events.ShowText_Event is
    /// cleared first, Accept takes the no-event path in OnAcceptButtonSame, which only hides the
    /// window and saves.
    /// </summary>
    public void SYS_RUN_WIN_as_townVisit(string title, string _mainText,float offsetX = 0)
    {
        SetWindowOffset(offsetX);

        // Accept sits at x = 0 because Decline stays hidden; SHOW_TEXT_WIN moves it to 200 when
        // Decline is shown.
        this.Accept.transform.localPosition = new Vector3(0, this.Accept.transform.localPosition.y, this.Accept.transform.localPosition.z);

        Events.ShowText_Event = null;

        // Town visits show no reward slots.
        for (int i = 0; i < this.Choose.Length; i++)
        {
            this.Choose[i].gameObject.SetActive(false);
        }

        this.TrophyToChoose.text = string.Empty;
        // The speech clip is looked up by the raw text key, not by the localized text.
        Play_speech(_mainText);
        this.EventTitle.text = H_Localization.GetTextLang(title, string.Empty);
        // A '#' in localized strings marks a line break.
        this.MainTextValue = H_Localization.GetTextLang(_mainText, string.Empty).Replace('#', '\n');

        NEW_UI_aditional.singletone.UI_evnt_revard.SetActive(true);
        this.Accept.gameObject.SetActive(true);
        this.Decline.gameObject.SetActive(false);

        this.Accept.interactable = true;

        // Saved before hiding so the close paths can put the back button back as it was.
        BackWasVisible = ConfigPanel.Singleton.BackBtn.activeSelf;
        ConfigPanel.Singleton.BackBtn.SetActive(false);

        CheckButtonsMobile();
        SetupContentMobile(false);

        ScrollUp();
    }

    /// <summary>
    /// Tutorial window. In the new tutorial it creates extraAmount copies of
    /// TUT.singletone.TutorData inside the content, each with text from extraTexts[i] and an
    /// optional image from extraImages[i]. That means extraTexts, and extraImages if given, need at
    /// least extraAmount entries. Slow motion goes to 0 only in the visual new tutorial outside the
    /// team tutorial, and only while TUT.proc is not 153; every other case runs at 1.
    /// </summary>
    public void TUT_SHOW_TEXT_WIN(string text, int extraAmount = 0, string[] extraTexts = null, Sprite[] extraImages = null, string tutorType = "", bool contentOnCenter = true)
    {
        this.Accept.gameObject.SetActive(true);
        this.Decline.gameObject.SetActive(false);

        this.Accept.transform.localPosition = new Vector3(0, this.Accept.transform.localPosition.y, this.Accept.transform.localPosition.z);

        SetWindowOffset(0);

        this.EventTitle.text = H_Localization.GetTextLang("t_title", string.Empty);
        if (TUT.newTUT && text.Equals("t30"))
        {
            // Keeps only the first line of the localized text, up to its first newline.
            this.MainTextValue = H_Localization.GetTextLang(text, string.Empty).Substring(0, H_Localization.GetTextLang(text, string.Empty).IndexOf('\n'));
        }
        else if (TUT.newTUT)
        {
            // An empty key leaves the body blank, so the setter hides the text object and only the
            // extra entries show.
            if (text.Equals(string.Empty))
            {
                this.MainTextValue = string.Empty;
            }
            else
            {
                this.MainTextValue = H_Localization.GetTextLang(text, string.Empty);
            }

            // The new array is stored on TUT.singletone, so the entries created below can be
            // reached from there.
            TUT.singletone.TutorDatas = new GameObject[extraAmount];

            for (int i = 0; i < extraAmount; i++)
            {
                TUT.singletone.TutorDatas[i] = Instantiate(TUT.singletone.TutorData);
                // Passing false keeps the prefab's local layout values so the content layout group
                // can place the entry.
                TUT.singletone.TutorDatas[i].transform.SetParent(this.contentTransform, false);

                TUT.singletone.TutorDatas[i].transform.GetChild(1).GetComponent<Text>().text = extraTexts[i];
                if (extraImages != null)
                {
                    // A null image hides the picture of that entry and leaves only its text.
                    if (extraImages[i] == null)
                    {
                        TUT.singletone.TutorDatas[i].transform.GetChild(0).GetComponent<Image>().gameObject.SetActive(false);
                    }
                    else
                    {
                        // Size tweaks depend on both a tutorial flag and tutorType; the sprite
                        // itself is assigned afterwards for every non-null image.
                        if (TUT.TUT_team_enabled && tutorType.Equals("teampos"))
                        {
                            TUT.singletone.TutorDatas[i].transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(265, 300);
                        }

                        if (TUT.TUT_team_enabled && tutorType.Equals("upgrade"))
                        {
                            TUT.singletone.TutorDatas[i].GetComponent<LayoutElement>().preferredHeight = 250f;
                        }

                        if (TUT.TUT_market_enabled && tutorType.Equals("market"))
                        {
                            TUT.singletone.TutorDatas[i].GetComponent<LayoutElement>().preferredHeight = 250f;
                        }

                        if (tutorType.Equals("qmarker"))
                        {
                            TUT.singletone.TutorDatas[i].transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
                        }
                        if (tutorType.Equals("battleevent"))
                        {
                            TUT.singletone.TutorDatas[i].GetComponent<LayoutElement>().preferredHeight = 250f;
                        }
                        TUT.singletone.TutorDatas[i].transform.GetChild(0).GetComponent<Image>().sprite = extraImages[i];
                    }
                }
            }
        }
        else
        {
            this.MainTextValue = H_Localization.GetTextLang(text, string.Empty).Replace('#', '\n');
        }

        // Braces in the text mark highlighted words: 'Take {gold}' becomes 'Take
        // <color=#FF4400FF>gold</color>'. It reads mainText.text, so it must run after the body
        // has been set.
        string upd_font = this.mainText.text.Replace("{", "<color=#FF4400FF>");
        upd_font = upd_font.Replace("}", "</color>");
        this.MainTextValue = upd_font;

        this.TrophyToChoose.gameObject.SetActive(false);
        for (int i = 0; i < this.Choose.Length; i++)
        {
            this.Choose[i].gameObject.SetActive(false);
        }

        // In town with a PirateAnimation present, the back button is switched on here, so the
        // BackWasVisible capture further down records it as visible and it reappears after
        // closing.
        if (!NewGlobalMap.MapShowed)
        {
            if ((Events.InTown) && (PirateAnimation.singletone != null))
            {
                ConfigPanel.Singleton.BackBtn.SetActive(true);
            }
        }

        NEW_UI_aditional.singletone.UI_evnt_revard.SetActive(true);
        for (int i = 0; i < this.Choose.Length; i++)
        {
            // White times 0.95 scales alpha as well, giving (0.95, 0.95, 0.95, 0.95) as a slightly
            // dimmed slot background.
            this.Choose[i].GetComponent<Image>().color = Color.white * 0.95f;
        }

        if (!NewGlobalMap.MapShowed)
        {
            bool tutEnabled = TUT.TUT_enabled;
            if (tutEnabled)
            {
                if ((!TUT.TUT_team_enabled))
                {
                    if ((TUT.newTUT) && (TUT.newTUT_visual2))
                    {
                        if (TUT.proc != 153)
                        {
                            H_Core.SetSlowMo(0.0f);
                        }
                        else { H_Core.SetSlowMo(1f); }
                    }
                    else { H_Core.SetSlowMo(1f); }
                }
                else { H_Core.SetSlowMo(1f); }
            }
            else { H_Core.SetSlowMo(1f); }
        }

        // Tutorials need no pick: slot 0 counts as picked and Accept is usable at once.
        this.SelectedTrophy = 0;
        RequireChoose = false;
        this.Accept.interactable = true;

        NewControlling.singletone.ExitMouseLook();

        BackWasVisible = ConfigPanel.Singleton.BackBtn.activeSelf;
        ConfigPanel.Singleton.BackBtn.SetActive(false);
        // The team tutorial keeps the back button visible while the window is open.
        if (TUT.TUT_team_enabled)
        {
            ConfigPanel.Singleton.BackBtn.SetActive(true);
        }

        CheckButtonsMobile();
        SetupContentMobile(true);

        ScrollUp();
    }

    /// <summary>
    /// Short tutorial variant: localized text with '#' breaks and brace highlights, no extra
    /// entries, and slow motion set to 1 unless the global map is showing.
    /// </summary>
    public void TUT_SHOW_TEXT_WIN(string text)
    {
        this.Decline.gameObject.SetActive(false);

        this.Accept.transform.localPosition = new Vector3(0, this.Accept.transform.localPosition.y, this.Accept.transform.localPosition.z);

        // With no argument the offset is 0, so the window sits at x = 0.
        SetWindowOffset();

        this.EventTitle.text = H_Localization.GetTextLang("t_title", string.Empty);
        this.MainTextValue = H_Localization.GetTextLang(text, string.Empty).Replace('#', '\n');

        string upd_font = this.mainText.text.Replace("{", "<color=#FF4400FF>");
        upd_font = upd_font.Replace("}", "</color>");
        this.MainTextValue = upd_font;

        this.TrophyToChoose.gameObject.SetActive(false);
        for (int i = 0; i < this.Choose.Length; i++)
        {
            this.Choose[i].gameObject.SetActive(false);
        }

        if (!NewGlobalMap.MapShowed)
        {
            if ((Events.InTown) && (PirateAnimation.singletone != null))
            {
                ConfigPanel.Singleton.BackBtn.SetActive(true);
            }
        }

        NEW_UI_aditional.singletone.UI_evnt_revard.SetActive(true);
        for (int i = 0; i < this.Choose.Length; i++)
        {
            this.Choose[i].GetComponent<Image>().color = Color.white * 0.95f;
        }

        if (!NewGlobalMap.MapShowed)
        {
            H_Core.SetSlowMo(1f);
        }

        this.SelectedTrophy = 0;
        RequireChoose = false;
        this.Accept.interactable = true;

        NewControlling.singletone.ExitMouseLook();

        BackWasVisible = ConfigPanel.Singleton.BackBtn.activeSelf;
        ConfigPanel.Singleton.BackBtn.SetActive(false);
    }

    /// <summary>
    /// Shows the text command at Events.ShowText_EXE of Events.ShowText_Event, so that event must
    /// be set and the index valid. The override keys replace the title or body only when they are
    /// longer than two characters. AllowDecline shows Decline and moves Accept 200 units to the
    /// right.
    /// </summary>
    public void SHOW_TEXT_WIN(float offsetX = 0, bool AllowDecline=false, string OverrideTextAccept = "", string OverrideTextTitle = "")
    {
        // Snapshot of the script list, so the indices used below match the event's commands.
        CMD[] SCR = Events.ShowText_Event.SCR.ToArray();
        string eventName = Events.ShowText_Event.NAME;
        // Outside free exploration the config panel is closed and its selector hidden. In free
        // exploration the cursor is freed unless the exit-to-ship panel is showing, and
        // OnAcceptButtonPC locks it again on close.
        if (!Explore.Singletone.FREE_EXPLORE)
        {
            ConfigPanel.Singleton.Call_BACK();
            ConfigPanel.Singleton.SelectorCONFIG.SetActive(false);
            ConfigPanel.Singleton.SelectorCONFIG.transform.position = ConfigPanel.Singleton.buttonsCONFIG[3].transform.position + new Vector3(1, 1, 1);
        }
        else
        {
            if (!Explore.Singletone.ExitToShipFromFreeLanding.activeSelf)
            {
                H_input.Show_Cursor();
                Cursor.lockState = CursorLockMode.None;
            }
        }

        this.Accept.gameObject.SetActive(true);
        this.Decline.gameObject.SetActive(AllowDecline);

        if (AllowDecline)
        {
            Accept.transform.localPosition = new Vector3(200, this.Accept.transform.localPosition.y, this.Accept.transform.localPosition.z);
        }
        else
        {
            Accept.transform.localPosition = new Vector3(0, this.Accept.transform.localPosition.y, this.Accept.transform.localPosition.z);
        }

        SetWindowOffset(offsetX);
        // find extension
        string extension = string.Empty;
        // Scans at most seven commands past the text command, for example commands 5 to 11 when
        // ShowText_EXE is 4. Code 38 supplies an extra text key in param_str[0]; codes 9 and 301
        // end the search with none.
        for (int n = Events.ShowText_EXE + 1; n < SCR.Length; n++)
        {
            if (n > Events.ShowText_EXE + 7) { break; }
            int cmd = SCR[n].cmd;
            if (cmd == 9) { extension = ""; break; }
            else if (cmd == 38) { extension = SCR[n].param_str[0]; break; }
            else if (cmd == 301) { extension = ""; break; }
        }
        // Keys of two characters or fewer count as no override.
        if (OverrideTextTitle.Length > 2)
            this.EventTitle.text = H_Localization.GetTextLang(OverrideTextTitle, string.Empty);
        else
            this.EventTitle.text = H_Localization.GetTextLang(eventName, string.Empty);

        if (OverrideTextAccept.Length > 2)
            this.MainTextValue = H_Localization.GetTextLang(OverrideTextAccept, string.Empty).Replace('#', '\n');
        else
            this.mainText.text = H_Localization.GetTextLang(SCR[Events.ShowText_EXE].param_str[0], string.Empty).Replace('#', '\n');
        // Semi-transparent colour for the appended paragraph.
        string extend_color = "D3B38275";

        // The extra paragraph has its braces stripped, so the highlight step below leaves it in
        // this muted colour.
        if (extension.Length > 1)
            this.MainTextValue = MainTextValue + string.Format("\n\n<color=#{0}>", extend_color) + H_Localization.GetTextLang(extension, string.Empty).Replace('#', '\n').Replace("{", string.Empty).Replace("}", string.Empty) + "</color>";
        // extension read end
        string upd_font = this.mainText.text.Replace("{", "<color=#FF4400FF>");
        upd_font = upd_font.Replace("}", "</color>");
        this.MainTextValue = upd_font;


        bool rec_global = false;
        bool choose = false;
        // The first two int params act as flags in either position: 1 means the reward will be
        // received globally, and 2 means the player must pick one slot.
        if (SCR[Events.ShowText_EXE].param_int.Count >= 1)
        {
            if (SCR[Events.ShowText_EXE].param_int[0] == 1) { rec_global = true; }
            if (SCR[Events.ShowText_EXE].param_int[0] == 2) { choose = true; }
        }
        if (SCR[Events.ShowText_EXE].param_int.Count >= 2)
        {
            if (SCR[Events.ShowText_EXE].param_int[1] == 1) { rec_global = true; }
            if (SCR[Events.ShowText_EXE].param_int[1] == 2) { choose = true; }
        }

        WillReciveGlobal = rec_global;
        // Counting rewards
        int rewardCount = 0;
        int sum = 0;
        // Rewards are the unbroken run of code 11 commands right after the text command; the first
        // command with another code ends the run. sum adds the scripted amounts before any random
        // override, and its sign later picks gain or loss wording.
        for (int n = Events.ShowText_EXE + 1; n < SCR.Length; n++)
        {
            if (SCR[n].cmd == 11)
            {
                rewardCount++;
                sum += SCR[n].param_int[1];
            }
            else
            {
                break;
            }
        }

        // Rewards end
        // REWARDS VISUAL
        if (rewardCount == 0)
        {
            this.TrophyToChoose.gameObject.SetActive(false);
            for (int i = 0; i < this.Choose.Length; i++)
            {
                this.Choose[i].gameObject.SetActive(false);
            }
        }
        else
        {
            this.TrophyToChoose.gameObject.SetActive(true);
            // Reset to nothing picked; the choose check further down decides whether that stays.
            SelectedTrophy = -1;
            for (int i = 0; i < this.Choose.Length; i++)
            {
                // Only the first rewardCount buttons are shown, and their icons start fully white.
                this.Choose[i].gameObject.SetActive(i < rewardCount);
                this.Choose[i].GetComponent<Image>().color = Color.white * 0.95f;
                this.Choose[i].transform.GetChild(1).GetComponent<Image>().color = Color.white;
            }

            // Second pass over the same run, filling one slot per code 11 command: param_int[0] is
            // a goods index or a special negative code, and param_int[1] is the amount.
            int rewardSlot = 0;
            for (int n = Events.ShowText_EXE + 1; n < SCR.Length; n++)
            {
                if (SCR[n].cmd==11)
                {
                    int count = SCR[n].param_int[1];
                    int towar = SCR[n].param_int[0];
                    // Negative amounts are shown without '+' and kept as they are, so -5 shows as
                    // '-5 '.
                    if (count < 0)
                    {
                        this.Choose[rewardSlot].transform.GetChild(0).GetComponent<Text>().text = SCR[n].param_int[1].ToString() + " ";
                        ChooseCOUNT[rewardSlot] = SCR[n].param_int[1];
                    }
                    else
                    {
                        // Code -200 ignores the scripted amount: it writes a base chosen by
                        // Explore.Level_Type into param_int[1], then rolls within a quarter of
                        // that base either way.
                        if (towar == -200)
                        {
                            if (Explore.Level_Type == 0) { SCR[n].param_int[1] = 1000; }
                            else if (Explore.Level_Type == 1) { SCR[n].param_int[1] = 600; }
                            else if (Explore.Level_Type == 2) { SCR[n].param_int[1] = 1200; }
                            else if (Explore.Level_Type == 3) { SCR[n].param_int[1] = 500; }
                            else if (Explore.Level_Type == 5) { SCR[n].param_int[1] = 600; }
                            else if (Explore.Level_Type == 6) { SCR[n].param_int[1] = 800; }
                            else if (Explore.Level_Type == 7) { SCR[n].param_int[1] = 500; }
                            else { SCR[n].param_int[1] = 700; }


                            // Example: Level_Type 0 gives base 1000 and bounds 250, and the int
                            // Random.Range, whose max is exclusive, yields 750 to 1249.
                            int bounds = SCR[n].param_int[1] / 4;
                            ChooseCOUNT[rewardSlot] = UnityEngine.Random.Range(SCR[n].param_int[1] - bounds, SCR[n].param_int[1] + bounds);
                        }
                        else
                        {
                            ChooseCOUNT[rewardSlot] = Events.ShowText_Event.SCR[n].param_int[1];
                        }

                        this.Choose[rewardSlot].transform.GetChild(0).GetComponent<Text>().text = "+" + ChooseCOUNT[rewardSlot].ToString() + " ";
                    }

                    // Code -201 rolls a good from a table for the current Level_Type, with amount
                    // 1 unless a branch sets a range. Random.value scaled by 0.6 gives six 0.1
                    // bands of equal odds; type 1 scales by 0.4 for four bands, and the 0.3 scales
                    // give three. The int Random.Range excludes its max, so Range(34, 37) yields
                    // 34, 35 or 36.
                    if (towar == -201)
                    {
                        ChooseCOUNT[rewardSlot] = 1;
                        if (Explore.Level_Type == 0)
                        {
                            float rand = UnityEngine.Random.value * 0.6f;
                            if (rand < 0.1f) { towar = UnityEngine.Random.Range(34, 37); }//jems
                            else if (rand < 0.2f) { towar = UnityEngine.Random.Range(41, 43); }//jems
                            else if (rand < 0.3f) { towar = UnityEngine.Random.Range(262, 264); }//wine
                            else if (rand < 0.4f) { towar = UnityEngine.Random.Range(276, 280); }//seaweed
                            else if (rand < 0.5f) { ChooseCOUNT[rewardSlot] = UnityEngine.Random.Range(50, 70); towar = 313; }//sup
                            else { ChooseCOUNT[rewardSlot] = UnityEngine.Random.Range(10, 30); towar = 319; }// purified
                        }
                        else if (Explore.Level_Type == 1)
                        {
                            float rand = UnityEngine.Random.value * 0.4f;
                            if (rand < 0.1f) { towar = UnityEngine.Random.Range(34, 37); }//jems
                            else if (rand < 0.2f) { towar = UnityEngine.Random.Range(41, 43); }//jems
                            else if (rand < 0.3f) { ChooseCOUNT[rewardSlot] = UnityEngine.Random.Range(50, 80); towar = UnityEngine.Random.Range(23, 33); }//silk
                            else { towar = UnityEngine.Random.Range(197, 203); }//virtrum
                        }
                        else if (Explore.Level_Type == 2)
                        {
                            float rand = UnityEngine.Random.value * 0.3f;
                            if (rand < 0.1f) { towar = 220; }//ocean
                            else if (rand < 0.2f) { ChooseCOUNT[rewardSlot] = UnityEngine.Random.Range(70, 80); towar = 28; }//resin
                            else { ChooseCOUNT[rewardSlot] = UnityEngine.Random.Range(120, 200); towar = 51; }//OIL
                        }
                        else if (Explore.Level_Type == 3)
                        {
                            towar = UnityEngine.Random.Range(285, 292);//GRANULATE
                        }
                        else if (Explore.Level_Type == 5)
                        {
                            ChooseCOUNT[rewardSlot] = 6;
                            towar = 57;//metal
                        }
                        else if (Explore.Level_Type == 6)
                        {
                            float rand = UnityEngine.Random.value * 0.3f;
                            if (rand < 0.1f) { ChooseCOUNT[rewardSlot] = UnityEngine.Random.Range(7, 15); towar = 59; }//air
                            else if (rand < 0.2f) { ChooseCOUNT[rewardSlot] = UnityEngine.Random.Range(15, 20); towar = 305; }//ore
                            else { ChooseCOUNT[rewardSlot] = UnityEngine.Random.Range(10, 15); towar = 306; }//sulfur
                        }
                        else if (Explore.Level_Type == 7)
                        {
                            float rand = UnityEngine.Random.value * 0.3f;
                            if (rand < 0.1f) { ChooseCOUNT[rewardSlot] = UnityEngine.Random.Range(40, 60); towar = 314; }//sup
                            else if (rand < 0.2f) { ChooseCOUNT[rewardSlot] = UnityEngine.Random.Range(150, 200); towar = 30; }//silver
                            else { ChooseCOUNT[rewardSlot] = UnityEngine.Random.Range(40, 60); towar = 29; }//copper
                        }
                        else
                        {
                            float rand = UnityEngine.Random.value * 0.3f;
                            if (rand < 0.1f) { ChooseCOUNT[rewardSlot] = UnityEngine.Random.Range(150, 200); towar = 25; }//necko
                            else if (rand < 0.2f) { ChooseCOUNT[rewardSlot] = UnityEngine.Random.Range(150, 200); towar = 30; }//silver
                            else { towar = 197; }//virtrum
                        }

                        this.Choose[rewardSlot].transform.GetChild(0).GetComponent<Text>().text = "+" + ChooseCOUNT[rewardSlot].ToString() + " ";
                    }

                    else if (towar == -202)
                    {
                        // Code -202 gives one good drawn from indices 336 to 348, since the max of
                        // 349 is excluded.
                        ChooseCOUNT[rewardSlot] = 1;
                        // random MAP
                        towar = UnityEngine.Random.Range(336, 349);
                        this.Choose[rewardSlot].transform.GetChild(0).GetComponent<Text>().text = "+" + ChooseCOUNT[rewardSlot].ToString() + " ";
                    }
                    else if (towar == -203)
                    {
                        // Code -203 gives 2 to 5, or 10 to 12 on Level_Type 7, of one of two goods
                        // at even odds.
                        ChooseCOUNT[rewardSlot] = UnityEngine.Random.Range(2, 6);
                        if (Explore.Level_Type == 7) { ChooseCOUNT[rewardSlot] = UnityEngine.Random.Range(10, 13); }
                        if (UnityEngine.Random.value > 0.5f)
                        {
                            towar = 44;//astra
                        }
                        else
                        {
                            towar = 326;//cura
                        }
                        this.Choose[rewardSlot].transform.GetChild(0).GetComponent<Text>().text = "+" + ChooseCOUNT[rewardSlot].ToString() + " ";
                    }


                    // Icon choice: -200 and -2 show the piastre icon, -1 shows the gold icon, and
                    // any other value indexes TowarListLoad.Tovars, which also records that good
                    // in ChooseTov. Codes -201 to -203 were turned into goods indices above, so
                    // they reach the last branch.
                    if (towar == -200)
                    {
                        this.Choose[rewardSlot].transform.GetChild(1).GetComponent<Image>().sprite = H_Notify.singletone.Piastr_Icon;
                    }
                    else if (towar == -2)
                    {
                        this.Choose[rewardSlot].transform.GetChild(1).GetComponent<Image>().sprite = H_Notify.singletone.Piastr_Icon;
                    }
                    else if (towar == -1)
                    {
                        this.Choose[rewardSlot].transform.GetChild(1).GetComponent<Image>().sprite = H_Notify.singletone.Gold_Icon;
                    }
                    else
                    {
                        Tovar rewardTovar = ConfigPanel.Singleton.TowarListLoad.Tovars[towar];
                        ChooseTov[rewardSlot] = rewardTovar;
                        ConfigPanel.SetIconTovar(rewardTovar, this.Choose[rewardSlot].transform.GetChild(1).GetComponent<Image>(), true);
                    }
                    rewardSlot++;
                }
                else
                {
                    break;
                }
            }
            rewardSlot++;
        }// generate end

        // The caption for a pick takes priority over amounts. Otherwise a positive sum reads as
        // gain and a negative one as loss, while a sum of exactly 0 leaves the caption text as it
        // was. The global flag switches to the will_ keys.
        if (rewardCount != 0)
        {
            if ((rec_global))
            {
                if ((choose)) { TrophyToChoose.text = H_Localization.GetTextLang("will_choose_trophy", string.Empty); }
                else if (sum > 0) { TrophyToChoose.text = H_Localization.GetTextLang("will_you_gain", string.Empty); }
                else if (sum < 0) { TrophyToChoose.text = H_Localization.GetTextLang("will_you_lost", string.Empty); }
            }
            else
            {
                if ((choose)) { TrophyToChoose.text = H_Localization.GetTextLang("choose_trophy", string.Empty); }
                else if (sum > 0) { TrophyToChoose.text = H_Localization.GetTextLang("you_gain", string.Empty); }
                else if (sum < 0) { TrophyToChoose.text = H_Localization.GetTextLang("you_lost", string.Empty); }
            }
        }


        if (!NewGlobalMap.MapShowed)
        {
            if ((Events.InTown) && (PirateAnimation.singletone != null))
            {
                ConfigPanel.Singleton.BackBtn.SetActive(true);
            }
        }
        NEW_UI_aditional.singletone.UI_evnt_revard.SetActive(true);
        for (int i = 0; i < this.Choose.Length; i++)
        {
            this.Choose[i].GetComponent<Image>().color = Color.white * 0.95f;
        }

        if (!NewGlobalMap.MapShowed)
        {
            H_Core.SetSlowMo(1f);
        }
        
        // Without a pick, slot 0 counts as picked and Accept is usable. With a pick and no global
        // flag, Accept waits until a slot is picked. With both flags, neither branch changes the
        // pick state here.
        if (!choose)
        {
            this.SelectedTrophy = 0;
            RequireChoose = false;
            this.Accept.interactable = true;
        }
        else
        {
            if (!(rec_global))
            {
                this.SelectedTrophy = -1;
                RequireChoose = true;
                this.Accept.interactable = false;
            }
        }
        // Mouse look is left alone in free exploration, where the cursor was already handled at
        // the top.
        if (!Explore.Singletone.FREE_EXPLORE) { NewControlling.singletone.ExitMouseLook(); }

        // Captured after the town check above, so in town the back button is restored as visible
        // on close.
        BackWasVisible = ConfigPanel.Singleton.BackBtn.activeSelf;
        ConfigPanel.Singleton.BackBtn.SetActive(false);

        CheckButtonsMobile();
        SetupContentMobile(false);

        ScrollUp();
    }

    private void OnAcceptButtonMobile()
    {
    }

    /// <summary>
    /// Accept handler. In tutorial mode the event is dropped without an answer and the tutorial
    /// step counter advances; otherwise the event is answered forward. Either way, event points are
    /// then refreshed with no event.
    /// </summary>
    private void OnAcceptButtonPC() {
        if (Explore.Singletone.FREE_EXPLORE&&(!Explore.Singletone.ExitToShipFromFreeLanding.activeSelf))
        {
            H_input.Hide_Cursor();
            Cursor.lockState = CursorLockMode.Locked;
        }

        if (TUT.TUT_enabled)
        {
            ConfigPanel.Singleton.BackBtn.SetActive(BackWasVisible);
            Events.ShowText_Event = null;
            MySelf.SetActive(false);
            TUT.proc++;
        }
        else
        {
            ConfigPanel.Singleton.BackBtn.SetActive(BackWasVisible);
            OnAcceptButtonSame();
        }
        Events.Singletone.NEW_DisablingEnablingEventsPoint(null, false, false, string.Empty, string.Empty);
    }

    /// <summary>
    /// Answers the current event forward. It stamps the command's journal field, if there is one,
    /// with Year*10000 + Month*100 + Day (Year 2, Month 3, Day 4 gives 20304), hides the window,
    /// sets Answer_FORVARD, and passes the event to NEW_DisablingEnablingEventsPoint before
    /// clearing it. It then refreshes the icons and mass; the global save runs whether or not there
    /// was an event.
    /// </summary>
    private void OnAcceptButtonSame()
    {
        if (Events.ShowText_Event != null)
        {
            if (Events.ShowText_Event.SCR[Events.ShowText_EXE].param_journ_save != null)
            {
                int value = NewGlobalMap.Year.Get() * 10000 + NewGlobalMap.Month.Get() * 100 + NewGlobalMap.Day.Get();
                Events.ShowText_Event.SCR[Events.ShowText_EXE].param_journ_save.Set(value);
            }
            // Hides the window through the static instance set in Start.
            singletone.MySelf.SetActive(false);
            Events.ShowText_Event.Answer_FORVARD = true;
            // The event must be passed here before the next line clears it.
            Events.Singletone.NEW_DisablingEnablingEventsPoint(Events.ShowText_Event, false, false, string.Empty, string.Empty);
            Events.ShowText_Event = null;
            if (Events.InTown)
            {
                // In town a second refresh with no event follows.
                Events.Singletone.NEW_DisablingEnablingEventsPoint(null, false, false, string.Empty, string.Empty);
            }
            Events.Singletone.Refresh_small_icons(null);
            ConfigPanel.RecalcMass();
        }
        else
        {
            MySelf.SetActive(false);
        }
        H_Core.GLOBAL_SAVE(false, true, false, true);
    }

    // Choose[i] button: picks reward slot i of a choice window.
    public void SelectTrophyAct(int slot) { SelectedTrophy = slot; }

    /// <summary>
    /// The Accept button always takes the PC path.
    /// </summary>
    public void AcceptBtnAct()
    {
        OnAcceptButtonPC();
    }

    /// <summary>
    /// Decline rewinds the event to its disabled, unexecuted state, clears both answers and resets
    /// its first command's flag, then reopens the quest window and recounts the open quests on the top
    /// bar. SCR[0] must have at least one bool param.
    /// </summary>
    public void DeclineBtnAct()
    {
        // Restored first, even when there is no event to decline.
        ConfigPanel.Singleton.BackBtn.SetActive(BackWasVisible);
        if (Events.ShowText_Event != null)
        {
            MySelf.SetActive(false);
            Events.ShowText_Event.ENABLE.Set(0);
            Events.ShowText_Event.EXE.Set(0);
            Events.ShowText_Event.debug_EXE = 0;
            Events.ShowText_Event.Answer_BACK = false;
            Events.ShowText_Event.Answer_FORVARD = false;
            Events.ShowText_Event.SCR[0].param_bool[0] = false;
            Events.ShowText_Event = null;
            QWEST_window.singletone.CallWindow();
            ConfigPanel.Singleton.CountAvailableQwests();
        }
    }

    /// <summary>
    /// Registers this window as the static instance and gives the inspector-set callit to
    /// QWEST_window.singletone, which DeclineBtnAct later uses to reopen the quest window.
    /// </summary>
    private void Start()
    {
        singletone = this;

        QWEST_window.singletone = callit;

        SetupUIMobile();
    }

    private void SetupUIMobile()
    {
    }

    /// <summary>
    /// Runs each frame while the window is open: once a slot is picked, Accept becomes usable, and
    /// in a choice window the picked icon turns white while the others take the Disab tint.
    /// </summary>
    private void Update()
    {
        if (MySelf.activeSelf)
        {
            if (SelectedTrophy != -1)
            {
                this.Accept.interactable = true;

                if (RequireChoose)
                {
                    for (int i = 0; i < Choose.Length; i++)
                    {
                        if (SelectedTrophy == i)
                        {
                            this.Choose[i].transform.GetChild(1).GetComponent<Image>().color = Color.white;
                        }
                        else
                        {
                            this.Choose[i].transform.GetChild(1).GetComponent<Image>().color = Disab;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when any of the seven tutorial flags is on.
    /// </summary>
    public bool isTutor()
    {
        return TUT.TUT_controls_enable || TUT.TUT_enabled || TUT.TUT_journal_enabled || TUT.TUT_market_enabled || TUT.TUT_swimming_enabled || TUT.TUT_team_enabled || TUT.TUT_town_enabled;
    }

    private void CheckButtonsMobile()
    {
    }

    public void BgOnPointerClick()
    {
    }

    private void SetupContentMobile(bool isTutorial)
    {
    }

    private void ScrollUp()
    {
        // 1 is the top of a vertical ScrollRect, so each show starts at the top of the text.
        this.scroll.verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// When H_Core.IsIphoneX holds and the offset is nonzero, the left inset of NEW_UI_aditional is
    /// added: offsetX 300 with an inset of 44 places the window at x = 344. An offset of 0 always
    /// puts it at x = 0.
    /// </summary>
    private void SetWindowOffset(float offsetX = 0)
    {
        var xOffset = 0f;
        if (H_Core.IsIphoneX && offsetX != 0)
        {
            xOffset = NEW_UI_aditional.singletone.RectTransform.offsetMin.x;
        }
        this.MySelf.GetComponent<RectTransform>().anchoredPosition = new Vector2(offsetX + xOffset, 0);
    }

    public float deltaTime;
    public QWEST_window callit;
    private bool closeWin;
}
