/*
 * Runs the skill window for twelve skills in six pairs, with each level held in a static counter
 * that other code reads through GetSkillLevel. SelectSkill records the chosen index, shows its
 * localized description and level texts, and decides whether LearnBtn appears. Learn spends a
 * skill point to raise that skill, WriteBook turns 50 XP into a point, and ResetAct zeroes every
 * counter and refunds points. After each action, RefreshSkillWindow redraws point counts, level
 * icons, the reset button and pair locks from the counters, and ship parameters are recalculated
 * after any level change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Skills : SingletonMonoBehaviour<Skills>
{
    public RectTransform BookPanel, XpPointsPanel;
    public Text BooksHave, Desription;
    public RectTransform Selector;
    public RectTransform[] ButtonsPos;
    public GameObject[] ButtonsLOCK;
    public GameObject LearnBtn, ResetBtn;
    public Text XpPointsCount;
    public Text[] SkillLevelTexts;
    public Text[] SkillLevelPrices;
    public Image[] SkillLevelImages;
    public GameObject[] LearnedRepair, LearnedHeal, LearnedShoot, LearnedArtef, LearnedSail, LearnedAbord;

    /// <summary>
    /// Skill levels are static, so they outlive the window, and are read with Get() or as int.
    /// Learn uses this index order: 0 RepairVal, 1 RepairLim, 2 HealChnc, 3 HealAuto, 4 ShootDstn,
    /// 5 ShootPrec, 6 ArtefEnerg, 7 ArtefPower, 8 SailManeur, 9 SailSpeed, 10 AbordDef, 11
    /// AbordDmg.
    /// </summary>
    public static int_z RepairVal, RepairLim, HealChnc, HealAuto, ShootDstn, ShootPrec, ArtefEnerg, ArtefPower, SailManeur, SailSpeed, AbordDef, AbordDmg;
    public HelpContentData HelpData;
    /// <summary>
    /// Index of the skill picked with SelectSkill, or -1 while none is picked; being static, the
    /// choice is kept across window instances.
    /// </summary>
    private static int skillSelected = -1;

    /// <summary>
    /// Cost of one level in skill points, used when deducting in Learn, when gating LearnBtn and as
    /// the refund multiplier in ResetAct.
    /// </summary>
    public static int SkillPrice
    {
        get
        {
            return 1;
        }
    }
    public static Tovar SkillCurrency
    {
        get
        {
            return TowarListLoad.Skill_pointTowar;
        }
    }

    public static Sprite SkillCurrencyIcon
    {
        get
        {
            return TowarListLoad.Skill_pointTowar.spriteIcon;
        }
    }

    public void WriteBook()
    {
        int xpCount = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex);
        // Writing a book needs 50 XP; the conversion runs only from the confirmation's yes
        // callback, so declining changes nothing.
        if (xpCount >= 50)
        {
            H_Core.H_delegate YesAct = delegate ()
            {
                // Grants one skill point and removes 50 XP, then refreshes the panels and this
                // window so the shown counts match.
                ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.Skill_pointTowar._SysIndex, 1);
                ConfigPanel.ChangeXpPoints(-50, true);
                H_Notify.AddNotify(TowarListLoad.Skill_pointTowar.spriteIcon, 3f, false, "+1");
                ConfigPanel.Singleton.RefreshAvailableSkillPoint();
                ConfigPanel.Singleton.Call_BACK();
                ConfigPanel.Singleton.CallHeroXP();
                RefreshSkillWindow();
            };

            H_Message.ShowMessage("WriteConfirm", "yes", "no", YesAct, null);
        }
        else
        {
            H_Message.ShowMessage("WriteNotEnought", "ok");
        }
    }

    public void ResetAct()
    {
        H_Core.H_delegate resetAct = delegate
        {
            // Disables the button at once; the refresh below keeps it disabled because the total
            // is then 0.
            ResetBtn.GetComponent<Button>().interactable = false;
            ResetBtn.transform.GetChild(0).GetComponent<Text>().color = new Color32(81, 86, 90, 159);

            // Sums all twelve levels before they are zeroed, e.g. levels 2 + 1 + 2 give 5.
            int RefundedPts = RepairLim.Get() + RepairVal.Get() + HealAuto.Get() + HealChnc.Get() + ShootDstn.Get() + ShootPrec.Get()
                                      + ArtefPower.Get() + ArtefEnerg.Get() + SailManeur.Get() + SailSpeed.Get() + AbordDef.Get() + AbordDmg.Get();

            RepairVal.Set(0);
            RepairLim.Set(0);
            HealChnc.Set(0);
            HealAuto.Set(0);
            ShootDstn.Set(0);
            ShootPrec.Set(0);
            ArtefEnerg.Set(0);
            ArtefPower.Set(0);
            SailManeur.Set(0);
            SailSpeed.Set(0);
            AbordDef.Set(0);
            AbordDmg.Set(0);

            // The refund is two less than the levels learned, so the 5 above returns 3 points;
            // RefreshSkillWindow enables reset only from a total of 3, where the refund is 1.
            RefundedPts -= 2;

            int refund = RefundedPts * SkillPrice;

            ConfigPanel.AddTovarUNIVERSAL(SkillCurrency._SysIndex, refund);
            H_Notify.AddNotify(SkillCurrencyIcon, 3f, false, "+" + refund);

            RefreshSkillWindow();
            ConfigPanel.CalculateShipParametrs(true);
        };

        H_Message.ShowMessage("ask_reset", "yes", "no", resetAct);
    }

    public void Learn()
    {
        // Learn itself checks neither points, locks nor the level cap; SelectSkill applies those
        // when deciding whether LearnBtn is shown.
        ConfigPanel.DecTowarUNIVERSAL(SkillCurrency._SysIndex, SkillPrice);
        H_Notify.AddNotify(SkillCurrencyIcon, 3f, false, "-" + SkillPrice, false, true, false);

        // Only the counter matching skillSelected rises, following the index order given at the
        // static fields.
        if (skillSelected == 0) RepairVal += 1;
        if (skillSelected == 1) RepairLim += 1;
        if (skillSelected == 2) HealChnc += 1;
        if (skillSelected == 3) HealAuto += 1;
        if (skillSelected == 4) ShootDstn += 1;
        if (skillSelected == 5) ShootPrec += 1;
        if (skillSelected == 6) ArtefEnerg += 1;
        if (skillSelected == 7) ArtefPower += 1;
        if (skillSelected == 8) SailManeur += 1;
        if (skillSelected == 9) SailSpeed += 1;
        if (skillSelected == 10) AbordDef += 1;
        if (skillSelected == 11) AbordDmg += 1;

        RefreshSkillWindow();
        // Ship stats depend on the levels, so they are recalculated after the change.
        ConfigPanel.CalculateShipParametrs(true);

        // Raising index 6 (ArtefEnerg) changes artefact energy, so the power bar is set to
        // current/max; the checks skip a zero max and the case of no active artefact (-1).
        if (skillSelected == 6 && ConfigPanel.__ArtefMagicMax != 0 && ConfigPanel.ActiveArtefacts != -1)
        {
            NewControlling.singletone.ArtefactPower.value = (float)ConfigPanel.__ArtefMagicCUR / (float)ConfigPanel.__ArtefMagicMax;
        }
    }

    public void RefreshSkillWindow()
    {
        int skillPoints = ConfigPanel.GetTowarCountUNIVERSAL(SkillCurrency._SysIndex);

        ConfigPanel.Singleton.RefreshAvailableSkillPoint();
        BooksHave.text = skillPoints.ToString();
        // With nothing selected the selector and LearnBtn are hidden; otherwise SelectSkill
        // redraws the chosen skill with the new point count.
        if (skillSelected == -1)
        {
            Selector.gameObject.SetActive(false);
            LearnBtn.SetActive(false);
        }
        else
        {
            SelectSkill(skillSelected);
        }

        int total = 0;
        // Each pair shares one row of level icons lit from the end: with value 2 and four icons,
        // i=3 (0<2) and i=2 (1<2) are on, i=1 and i=0 are off.
        int value = RepairLim + RepairVal;
        total += value;
        for (int i = 0; i < LearnedRepair.Length; i++) LearnedRepair[i].SetActive(3 - i < value);

        value = HealAuto + HealChnc;
        total += value;
        for (int i = 0; i < LearnedHeal.Length; i++) LearnedHeal[i].SetActive(3 - i < value);

        value = ShootDstn + ShootPrec;
        total += value;
        for (int i = 0; i < LearnedShoot.Length; i++) LearnedShoot[i].SetActive(3 - i < value);

        value = ArtefPower + ArtefEnerg;
        total += value;
        for (int i = 0; i < LearnedArtef.Length; i++) LearnedArtef[i].SetActive(3 - i < value);

        value = SailManeur + SailSpeed;
        total += value;
        for (int i = 0; i < LearnedSail.Length; i++) LearnedSail[i].SetActive(3 - i < value);

        value = AbordDef + AbordDmg;
        total += value;
        for (int i = 0; i < LearnedAbord.Length; i++) LearnedAbord[i].SetActive(3 - i < value);

        // Reset is usable only once at least three levels are learned in total, and the label
        // colour follows that state.
        ResetBtn.GetComponent<Button>().interactable = total >= 3;
        if (total >= 3) ResetBtn.transform.GetChild(0).GetComponent<Text>().color = new Color32(107, 177, 231, 211);
        else ResetBtn.transform.GetChild(0).GetComponent<Text>().color = new Color32(81, 86, 90, 159);

        // Within each pair, learning one skill locks the other's button: RepairLim above 0 locks
        // button 0 (RepairVal), RepairVal locks button 1, and so on; SelectSkill reads these
        // locks.
        ButtonsLOCK[0].SetActive(RepairLim.Get() != 0);
        ButtonsLOCK[1].SetActive(RepairVal.Get() != 0);
        ButtonsLOCK[2].SetActive(HealAuto.Get() != 0);
        ButtonsLOCK[3].SetActive(HealChnc.Get() != 0);
        ButtonsLOCK[4].SetActive(ShootPrec.Get() != 0);
        ButtonsLOCK[5].SetActive(ShootDstn.Get() != 0);
        ButtonsLOCK[6].SetActive(ArtefPower.Get() != 0);
        ButtonsLOCK[7].SetActive(ArtefEnerg.Get() != 0);
        ButtonsLOCK[8].SetActive(SailSpeed.Get() != 0);
        ButtonsLOCK[9].SetActive(SailManeur.Get() != 0);
        ButtonsLOCK[10].SetActive(AbordDmg.Get() != 0);
        ButtonsLOCK[11].SetActive(AbordDef.Get() != 0);
    }
    public void SelectSkill(int index)
    {
        int skillPoints = ConfigPanel.GetTowarCountUNIVERSAL(SkillCurrency._SysIndex);
        skillSelected = index;
        Selector.gameObject.SetActive(true);
        Selector.position = ButtonsPos[index].position;

        // Localized text holds the description, then four level texts each led by ##; a single #
        // in the description becomes a line break. Without ## IndexOf gives -1 and Substring
        // throws.
        string skillText = H_Localization.GetTextLang("skill_" + index);
        int levelsStart = skillText.IndexOf("##");

        Desription.text = skillText.Substring(0, levelsStart).Replace('#', '\n');

        string[] levelTexts = skillText.Substring(levelsStart, skillText.Length - levelsStart).Split(new string[] { "##" }, StringSplitOptions.RemoveEmptyEntries);
        // Any count other than four logs an error and leaves the level texts and LearnBtn as they
        // were.
        if (levelTexts.Length == 4)
        {
            for (int i = 0; i < 4; i++) SkillLevelTexts[i].text = levelTexts[i];
            int level = 0;
            // The level is the sum of both skills in the selected pair, e.g. index 5 uses
            // ShootDstn + ShootPrec.
            if (index <= 1) { level = RepairLim.Get() + RepairVal.Get(); }
            else if (index <= 3) { level = HealChnc.Get() + HealAuto.Get(); }
            else if (index <= 5) { level = ShootDstn.Get() + ShootPrec.Get(); }
            else if (index <= 7) { level = ArtefEnerg.Get() + ArtefPower.Get(); }
            else if (index <= 9) { level = SailManeur.Get() + SailSpeed.Get(); }
            else if (index <= 11) { level = AbordDef.Get() + AbordDmg.Get(); }

            // Learning is offered only with enough points, an unlocked button and a pair level
            // below 4, matching the four level texts.
            LearnBtn.SetActive(skillPoints >= SkillPrice && !ButtonsLOCK[index].activeSelf && level < 4);
        }
        else Debug.LogError("Wrong skill levels");
    }

    /// <summary>
    /// Forces the book panel on and destroys the XP panel and the per-level price texts and images,
    /// so those references are dead after Awake.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        BookPanel.gameObject.SetActive(true);
        Destroy(XpPointsPanel.gameObject);

        foreach (Text text in SkillLevelPrices)
        {
            Destroy(text.gameObject);
        }

        foreach (Image img in SkillLevelImages)
        {
            Destroy(img.gameObject);
        }
    }

    /// <summary>
    /// Maps each skill type to its counter; any unmapped value throws.
    /// </summary>
    public static int GetSkillLevel(SkillTypes skill)
    {
        switch (skill)
        {
            case SkillTypes.Carpenter: return RepairVal;
            case SkillTypes.Engineer: return RepairLim;
            case SkillTypes.FirstAid: return HealChnc;
            case SkillTypes.Healing: return HealAuto;
            case SkillTypes.Gunner: return ShootDstn;
            case SkillTypes.AdjustedFire: return ShootPrec;
            case SkillTypes.Mystic: return ArtefEnerg;
            case SkillTypes.Geomancer: return ArtefPower;
            case SkillTypes.Navigator: return SailManeur;
            case SkillTypes.Sailor: return SailSpeed;
            case SkillTypes.Dodger: return AbordDef;
            case SkillTypes.Shooter: return AbordDmg;
            default: throw new Exception("Unknown skill: " + skill);
        }
    }

    /// <summary>
    /// Subscribes while enabled and unsubscribes on disable, so a disabled or destroyed window
    /// receives no language events.
    /// </summary>
    void OnEnable()
    {
        H_Localization.LanguageChanged += OnLanguageChanged;
    }

    void OnDisable()
    {
        H_Localization.LanguageChanged -= OnLanguageChanged;
    }

    /// <summary>
    /// Reapplies the localized description and level texts for the current selection only; unlike
    /// SelectSkill it leaves LearnBtn unchanged.
    /// </summary>
    void OnLanguageChanged()
    {
        if (skillSelected == -1) return;
        int skillPoints = ConfigPanel.GetTowarCountUNIVERSAL(SkillCurrency._SysIndex);

        Selector.gameObject.SetActive(true);
        Selector.position = ButtonsPos[skillSelected].position;

        string skillText = H_Localization.GetTextLang("skill_" + skillSelected);
        int levelsStart = skillText.IndexOf("##");

        Desription.text = skillText.Substring(0, levelsStart).Replace('#', '\n');

        string[] levelTexts = skillText.Substring(levelsStart, skillText.Length - levelsStart).Split(new string[] { "##" }, StringSplitOptions.RemoveEmptyEntries);
        if (levelTexts.Length == 4)
        {
            for (int i = 0; i < 4; i++) SkillLevelTexts[i].text = levelTexts[i];
        }
    }
}
