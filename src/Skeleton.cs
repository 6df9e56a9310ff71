/*
 * Runs one fighter, which may be a skeleton, a crab or a human, during boarding and exploration.
 * It picks the nearest hostile target on a timer, turns and moves toward it, then attacks, blocks,
 * aims and shoots, and reacts to hits. Update is a per-frame state machine in which the Victory,
 * DamageAction, BlockAction and Attack timers take priority in that order, and movement runs only
 * when all four are zero. DamageIt is called from other fighters' strikes and shots: it applies
 * damage or a block, retargets the fighter, refreshes its health pips and handles death and crew
 * bookkeeping. AgrNearest passes a target to idle nearby fighters on the same side, and
 * ImStandWalkRun caches the current animation state so that each trigger fires once per change.
 */
using UnityEngine;

public class Skeleton : MonoBehaviour {
  /// <summary>
  /// With AutoSpouned set, Update destroys the fighter once it is far from Personague. IsCrabe
  /// switches to legacy Animation clips and to crab-specific HP, ranges and motion.
  /// </summary>
  public bool AutoSpouned, IsCrabe;
  public AudioSource CrabeDeathSound;
  /// <summary>
  /// DontMove makes the fighter stand where it would otherwise run or walk, and keeps the stuck
  /// timer from counting.
  /// </summary>
  public bool DontMove;
  /// <summary>
  /// Rank 1 to 5 selects which crew entries DamageIt removes and may re-add when an ally dies in
  /// boarding; any other value skips that bookkeeping.
  /// </summary>
  public int Rank;
  /// <summary>
  /// Set at random in Awake, and always true for crabs; when true the fighter walks toward its
  /// target and never runs.
  /// </summary>
  bool ImOnlyWalk;
  /// <summary>
  /// StuckTimer counts time spent barely moving. Once it reaches 0.7 s, UnStuckTimer is set to 1.8
  /// s, and during that time steering is offset by 110 degrees to one side.
  /// </summary>
  float StuckTimer, UnStuckTimer;
  bool UnStuckDirection;
  /// <summary>
  /// Position recorded at the previous stuck check, compared each frame with the current one.
  /// </summary>
  Vector3 prevCrd;
  Rigidbody MyRigid;
  /// <summary>
  /// FastReload shortens both the first shot delay set in Awake and the delay before each following
  /// aim.
  /// </summary>
  public bool FastReload;
  /// <summary>
  /// Zero when idle. Setting it to 1 starts the hit reaction, after which it grows by deltaTime as
  /// a timer until Update clears it.
  /// </summary>
  float DamageAction;
  /// <summary>
  /// Counts up by deltaTime once started and is cleared whenever a hit reaction begins.
  /// </summary>
  float BlockAction;//0-false 1-start
  //--------------
  public SpriteRenderer UnityHighlight;
  /// <summary>
  /// True for the player's side. Fighters only pick, hit or shoot members whose Allay value differs
  /// from their own.
  /// </summary>
  public bool Allay;
  /// <summary>
  /// Current target: another Skeleton, the player's Personague, or a crew spawn point after
  /// boarding ends. Null means the fighter stands idle.
  /// </summary>
  public Transform NearestTargArg;
  //--------------
  public bool CanUseBlock = true;
  /// <summary>
  /// Compared against Random.Range(0, 100), which returns 0 to 99, so 50 blocks on 50 of the 100
  /// possible rolls.
  /// </summary>
  public int BlockChance = 50;//шанс блокировки
  public bool HumanMode;
  public ParticleSystem BlockSparks;
  //--------------
  public int Shoots = 1;
  /// <summary>
  /// Shoot counts down to the next aim. ShootAIM is the aim time left: it is nonzero only while
  /// aiming, and the shot fires when it runs out.
  /// </summary>
  public float Shoot, ShootAIM;
  public ParticleSystem ShootPFX;
  //--------------
  public GameObject[] OldCloth, Bones;
  //--------------
  public Animator MyAnim;
  //--------------
  float footstepFreq, IdleSnd;
  /// <summary>
  /// Values set elsewhere in Update: 4 aiming, 10 and 12 walking and idling after boarding, 101
  /// blocking, 555 attacking, 777 hit reaction, 888 victory pose, and -1000 dead.
  /// </summary>
  int ImStandWalkRun;//0-stand 1-walk 2-run
  /// <summary>
  /// While this is zero or above during boarding, the fighter only turns toward its target and
  /// neither moves nor aims. Skeletons get 0.8 to 1.1 s of it when they pick a target.
  /// </summary>
  float Agranimation;
  /// <summary>
  /// Countdown that runs while the fighter is in striking range; when it expires, Attack is set to
  /// 1.
  /// </summary>
  float AttackPrepare;
  /// <summary>
  /// Above zero, the fighter plays a win pose. Update forces it back to zero for skeletons and
  /// crabs.
  /// </summary>
  public float Victory;
  /// <summary>
  /// Attack is 0 when idle and 1 to start, then grows by deltaTime. DamageItFromPlayer only decays
  /// to zero in Update.
  /// </summary>
  public float Attack, DamageItFromPlayer;
  /// <summary>
  /// Boarding fighters keep this value. Awake sets 100 outside boarding mode and 200 for crabs.
  /// </summary>
  public float HP = 140f;
  /// <summary>
  /// Multiplies move speeds, shot offsets and the shot length.
  /// </summary>
  const float Scaler = 0.238f;
  //--------------
  public void AgrNearest() {
    foreach (Skeleton Mate in Explore.AllEnemOrAllay) {
      if (Mate != null && Mate != this && Mate.NearestTargArg == null && Mate.Allay == Allay) {
        float Dist = (Mate.transform.position - transform.position).magnitude;
        //---------------------------------------
        if (Dist < 0.1303f) {
          Mate.NearestTargArg = NearestTargArg;
          if (!Mate.IsCrabe) {
            // Rolls above 30 are 31 to 99, about a 69% chance of a growl for each skeleton
            // recruited.
            if (!Mate.HumanMode && Random.Range(0, 100) > 30)
              H_Sound_Music.PlayClipAt(Explore.Singletone.SkelHrrr[Random.Range(0, Explore.Singletone.SkelHrrr.Length)], Mate.transform.position, 0.7f, 0.1f, 0.5f);
            // The HP checked here is the caller's, so a dying fighter still passes its target on
            // but triggers no Agr animation.
            if (!Mate.HumanMode && HP > 0)
              Mate.MyAnim.SetTrigger("Agr");
            // A zero value lets the mate act after a single frame of turning instead of finishing
            // a longer aggro pause.
            Mate.Agranimation = 0;
          }
        }
      }
    }
  }
  /// <summary>
  /// Runs after Awake, so the pips reflect the HP that Awake set. Child ik of the first child is
  /// shown when HP exceeds ik times 23.33; for example, HP 100 shows pips 1 to 4 (up to 93.32) and
  /// hides pips 5 and 6.
  /// </summary>
  void Start() {
    //--------------
    if (UnityHighlight != null && UnityHighlight.transform.childCount > 0)
      for (int ik = 1; ik < 7; ik++)
        UnityHighlight.transform.GetChild(0).GetChild(ik).GetComponent<SpriteRenderer>().enabled = HP > ik * 23.33f;
    if (IsCrabe)
      GetComponent<Animation>().Play("CRAB");
  }
  void Awake() {
    // Random.value above 0.5 makes about half of the non-crab fighters walk-only.
    ImOnlyWalk = Random.value > 0.5f;
    if (IsCrabe) ImOnlyWalk = true;
    prevCrd = transform.position;
    MyRigid = GetComponent<Rigidbody>();
    // Delays the first target search by 0.1 to 1 s after spawn.
    ArgTimer = Random.Range(0.1f, 1f);
    // Rolls above 50 are 51 to 99, so each piece shows with a 49% chance.
    for (int ik = 0; ik < OldCloth.Length; ik++)
      OldCloth[ik].SetActive(Random.Range(0, 100) > 50);    
    //--------
    AttackPrepare = Random.Range(0.1f, 0.8f);
    if (!IsCrabe)
      MyAnim.Play("Idle", 0, Random.Range(0f, 0.8f));
    // Delay before a human's first aim: 0.2 to 1.2 s with FastReload, otherwise 1 to 15 s.
    if  (HumanMode)
      if (FastReload)
        Shoot = Random.Range(.2f, 1.2f);
      else
        Shoot = Random.Range(1f, 15f);
    // Outside boarding mode, enemies hide their highlight and every fighter starts at 100 HP;
    // crabs are raised to 200 on the next step.
    if (!Explore.AbordageMode) {
      if (!Allay && UnityHighlight != null)
        UnityHighlight.gameObject.SetActive(false);
      HP = 100;
    }
    if (IsCrabe) HP = 200f;
    //spoun
    if (!Explore.AbordageMode && Explore.SpounFX) {
      Instantiate(Explore.Singletone.SkelSpounPref, transform.position, H_math.ZeroAngle);
      if (Explore.SpounSFX) {
        Explore.SpounSFX = false;
        H_Sound_Music.PlayClipAt(T_Core.MySelf.AllLandingFX[Random.Range(12, 14)], transform.position, 1.1f, .5f, 1.7f);
      }
    }
  }
  /// <summary>
  /// Applies one hit. Ouch false suppresses the block chance, the hurt sounds, the aim interruption
  /// and the hit reactions while still dealing damage. The caller passes the attacker as FromWho,
  /// and it may become the new target.
  /// </summary>
  public void DamageIt(float Value, bool IsShoot, bool SwordSound, Transform FromWho, bool Ouch = true) {
    // A dead fighter takes no more hits (a dead crab keeps its collider).
    if (HP <= 0) return;
    // Allies subtract team defence but always take at least 2; for example, a hit of 10 against a
    // defence of 9 becomes 2.
    if (Allay) {
      Value -= ConfigPanel.__Def_team;
      if (Value < 2) Value = 2;
    }
    //----Block check---
    bool Blocked = false;
    // Only humans with CanUseBlock can block, and only melee hits with Ouch set; shots always go
    // through.
    if (HumanMode && CanUseBlock && Ouch)
      if (!IsShoot)
        Blocked = Random.Range(0, 100) < BlockChance;
    // A block deals no damage, cancels this fighter's own attack, starts the block animation and
    // turns it toward the attacker.
    if (Blocked) {//BLOCK SWORD
      Attack = 0;
      BlockAction = 1;
      NearestTargArg = FromWho;
    } else {//not block
      // The floating number shows the rounded value before any tutorial zeroing; for example, 12.6
      // displays as "-13".
      GameObject DamageText = Instantiate(T_Core.MySelf.HPDamage, transform.position + Vector3.up * 0.035f, H_math.ZeroAngle);
      int TextVal = Mathf.RoundToInt(Value);
      DamageText.GetComponent<TextMesh>().text = (-(TextVal)).ToString();
      //TUTORIAL
      if (Allay && TUT.TUT_enabled)
        Value = 0f;
      //TUTORIAL END
      HP -= Value;
      //---HP UPDATE---
      Explore.Singletone.RefreshForcesBar();
      //---
      if (UnityHighlight != null && UnityHighlight.transform.childCount > 0)
        for (int iA = 1; iA < 7; iA++)
          UnityHighlight.transform.GetChild(0).GetChild(iA).GetComponent<SpriteRenderer>().enabled = HP > iA * 23.33f;
      //SOUND HURT
      if (this != null && SwordSound && transform != null && Ouch)
        if (Random.value > 0.2f || FromWho != null && FromWho.GetComponent<Skeleton>() != null)
          H_Sound_Music.PlayClipAt(Explore.Singletone.SwordHit[Random.Range(0, Explore.Singletone.SwordHit.Length)], transform.position, 1f, .1f, .4f);
        else
          H_Sound_Music.PlayClipAt(T_Core.MySelf.BoardingSword[Random.Range(0, T_Core.MySelf.BoardingSword.Length)], transform.position, 1f, .05f, .3f);
      // Rolls above 60 give a 39% chance of an extra hurt cry or growl.
      if (this != null && Random.Range(0, 100) > 60 && Ouch)
        if (HumanMode)
          H_Sound_Music.PlayClipAt(Explore.Singletone.Hurt[Random.Range(0, Explore.Singletone.Hurt.Length)], transform.position, 0.7f, .08f, .15f);
        else
          H_Sound_Music.PlayClipAt(Explore.Singletone.SkelHrrr[Random.Range(0, Explore.Singletone.SkelHrrr.Length)], transform.position, 0.7f, 0.1f, 0.4f);
      //=======HP CONTROLLED SHELL DISABLE=====
      bool HatWasOut = false;
      // HatFallen ensures the hat falls only once, the first time HP drops below 70. OldCloth
      // needs at least 4 entries when it is not empty.
      if (HP < 70 && !HatFallen) {
        // HatWasOut forces the hit reaction later in this call, even for a melee hit.
        HatWasOut = true;
        HatFallen = true;
        // The hat is detached to the parent, falls through BoneFly down to this fighter's height,
        // and is destroyed after 7 to 15 s.
        if (OldCloth.Length > 0 && OldCloth[3].activeSelf) {
          OldCloth[3].transform.parent = transform.parent;
          OldCloth[3].GetComponent<BoneFly>().enabled = true;
          OldCloth[3].GetComponent<BoneFly>().Floor = transform.position.y;
          Destroy(OldCloth[3], Random.Range(7f, 15f));
        }
      }
      //---
      if (this != null && HP <= 0) {
        // Death handling runs only on the hit that brings HP to zero or below, because the opening
        // guard rejects later hits.
        if (UnityHighlight != null)
          UnityHighlight.gameObject.SetActive(false);
        if (HumanMode)
          H_Sound_Music.PlayClipAt(Explore.Singletone.Hurt[Random.Range(0, Explore.Singletone.Hurt.Length)], transform.position, .5f, .08f, .25f);
        else {
          H_Sound_Music.PlayClipAt(Explore.Singletone.SkelDestroy[Random.Range(0, Explore.Singletone.SkelDestroy.Length)], transform.position, 1f, .1f, .4f);
          // Random.Range with ints excludes the upper bound, so a skeleton killed in free
          // exploration gives 10 to 19.
          if (Explore.Singletone.FREE_EXPLORE)
            ConfigPanel.ChangePiastr(Random.Range(10, 20), true, true);
        }
        //далее запуск анимации умирания
        if (IsShoot || HumanMode || IsCrabe) {
          if (IsCrabe) {
            // The -1000 guard plays the crab's death sound and clip once.
            if (ImStandWalkRun != -1000) {
              ImStandWalkRun = -1000;
              CrabeDeathSound.Play();
              GetComponent<Animation>().Stop();
              GetComponent<Animation>().Play("CRAB_DIE");
            }
          } else {
            // Picks one of the clips Death0 to Death4.
            if (HumanMode)
              MyAnim.Play("Death" + Random.Range(0, 5).ToString());
            else
              MyAnim.SetBool("death", true);
            // The body stays for 60 s with its collider off, so it no longer blocks hits or
            // movement.
            Destroy(gameObject, 60);
            ImStandWalkRun = -1000;
            GetComponent<CapsuleCollider>().enabled = false;
          }
          // Disabling the component stops Update, and the kinematic body stops any leftover
          // velocity from moving the corpse.
          AttackPrepare = 0;
          Attack = 0;
          enabled = false;
          MyRigid.isKinematic = true;
        } else {//let to death
          // Needs at least 11 OldCloth entries and 14 Bones whenever Bones is non-empty. The
          // clothing is parented to bones so that it flies off with them.
          if (Bones.Length > 0) {
            OldCloth[0].transform.parent = Bones[0].transform;
            OldCloth[1].transform.parent = Bones[4].transform;
            OldCloth[2].transform.parent = Bones[3].transform;
            OldCloth[4].transform.parent = Bones[9].transform;
            OldCloth[5].transform.parent = Bones[8].transform;
            OldCloth[6].transform.parent = Bones[12].transform;
            OldCloth[7].transform.parent = Bones[12].transform;
            OldCloth[8].transform.parent = Bones[7].transform;
            OldCloth[9].transform.parent = Bones[6].transform;
            OldCloth[10].transform.parent = Bones[13].transform;
          }
          //------
          for (int i=0; i<Bones.Length; i++) {
            Bones[i].SetActive(true);
            Bones[i].transform.parent = transform.parent;
            Bones[i].GetComponent<BoneFly>().Floor = transform.position.y;
            Destroy(Bones[i], Random.Range(5f, 30f));
          }
          if (!IsCrabe) Destroy(gameObject);
        }
        //----exp
        if (Allay && Explore.AbordageMode) {
          Explore.Singletone.NoDeaths = false;
          int Heal = Skills.HealChnc.Get() * 5;//skill
          if (Rank == 1) {
            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A1._SysIndex, 1, 0);
            H_Notify.AddNotify(ConfigPanel.GetIconTovar(TowarListLoad.TEAM_rank_Wund1), 3, false, "-1 ", false, true, false);
          } else if (Rank == 2) {
            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex, 1, 0);
            H_Notify.AddNotify(ConfigPanel.GetIconTovar(TowarListLoad.TEAM_rank_Wund2), 3, false, "-1 ", false, true, false);
          } else if (Rank == 3) {
            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex, 1, 0);
            H_Notify.AddNotify(ConfigPanel.GetIconTovar(TowarListLoad.TEAM_rank_Wund3), 3, false, "-1 ", false, true, false);
          } else if (Rank == 4) {
            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A4._SysIndex, 1, 0);
            H_Notify.AddNotify(ConfigPanel.GetIconTovar(TowarListLoad.TEAM_rank_Wund4), 3, false, "-1 ", false, true, false);
          } else if (Rank == 5) {
            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A5._SysIndex, 1, 0);
            H_Notify.AddNotify(ConfigPanel.GetIconTovar(TowarListLoad.TEAM_rank_Wund5), 3, false, "-1 ", false, true, false);
          }
          // Heal is the skill level times 5. For example, with PercentKill 60 and skill level 2,
          // Heal is 10 and rolls 51 to 99 succeed, a 49% chance of coming back wounded.
          if (Random.Range(0, 100) > AdvCnfg.PercentKill - Heal) {//comes back wounded
            if (Rank == 1) {
              ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_Wund1._SysIndex, 1, 0, false, false);
            } else if (Rank == 2) {
              ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_Wund2._SysIndex, 1, 0, false, false);
            } else if (Rank == 3) {
              ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_Wund3._SysIndex, 1, 0, false, false);
            } else if (Rank == 4) {
              ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_Wund4._SysIndex, 1, 0, false, false);
            } else if (Rank == 5) {
              ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_Wund5._SysIndex, 1, 0, false, false);
            }
          }
        }
      } else {//not kill
        //if his AIM - start another attack
        if (ShootAIM != 0 && Ouch) {
          ShootAIM = 0;
          Shoot = Random.Range(5f, 10f);
          DamageAction = 1;
        }
        // A shot retargets the fighter to the shooter only if it has no target, while a melee hit
        // with sword sound always switches it to the attacker.
        if (FromWho != null)
          if (IsShoot && NearestTargArg == null) //агр на стрелка
            NearestTargArg = FromWho;
          else if (!IsShoot && SwordSound)
            NearestTargArg = FromWho;
        //----
        if (this != null && gameObject != null)
          if (Ouch)
            if (HumanMode)
              H_Sound_Music.PlayClipAt(Explore.Singletone.Hurt[Random.Range(0, Explore.Singletone.Hurt.Length)], transform.position, 0.7f, .08f, .2f);
            else
              H_Sound_Music.PlayClipAt(Explore.Singletone.SkelHrrr[Random.Range(0, Explore.Singletone.SkelHrrr.Length)], transform.position, 0.7f, 0.1f, 0.4f);
        AgrNearest();//агр банду
        // Shots and the hat drop always trigger a hit reaction; other melee hits do so for 10% of
        // skeleton hits and 25% of human hits.
        if (IsShoot || HatWasOut) {
          if (HP > 0 && !IsCrabe && Ouch) {
            if (HumanMode)
              MyAnim.SetTrigger("GetDamage" + Random.Range(0, 3).ToString());
            else
              MyAnim.SetTrigger("GetDamage");//HURT SHORT
            //-----
            DamageAction = 1;
            Attack = 0;
          }
        } else if (HP > 0 && !IsCrabe && Ouch)//не-стрелковое ранение
          if (!HumanMode && Random.value < 0.1f || HumanMode && Random.value < 0.25f) {
            if (HumanMode)
              MyAnim.SetTrigger("GetDamage" + Random.Range(0, 3).ToString());
            else
              MyAnim.SetTrigger("GetDamage");//HURT SHORT
            //-----
            DamageAction = 1;
            Attack = 0;
          }
        // Zero lets the fighter act after a single frame of turning instead of finishing an aggro
        // pause.
        Agranimation = 0;
      }
    }
  }
  /// <summary>
  /// Set the first time HP falls below 70, so the hat drops only once.
  /// </summary>
  bool HatFallen;
  /// <summary>
  /// Countdown to the next target search; it only runs while there is no target or after boarding
  /// has ended.
  /// </summary>
  float ArgTimer;
  /// <summary>
  /// Index of the last chosen attack, block, hit or win clip; during human attacks it also selects
  /// the forward lunge speed.
  /// </summary>
  int AnimIndex;
  /// <summary>
  /// Runs in order: despawn check, target search, target validation, the z-limit check, one of the
  /// exclusive state branches, then the z-coordinate correction.
  /// </summary>
  void Update() {
    // Starting at 1000 lets the first qualifying foe in a search win, and keeps every range check
    // from passing when there is no target.
    float TargetDist = 1000;//NEEDED TO ATTACK THE BLOB
    //автозачистка
    if (AutoSpouned) {
      // A squared distance above 2.5 means the player is more than about 1.58 units away.
      float PlayerSqrDist = (transform.position - Explore.Singletone.Personague.position).sqrMagnitude;
      if (PlayerSqrDist > 2.5f)
        Destroy(gameObject);
    }
    //============
    if (ArgTimer > 0)
      if (NearestTargArg == null || Explore.BoardingFinished) {//высчитать ближайшего агра если он пуст
        ArgTimer -= Time.deltaTime;
        // After boarding, every 5 to 30 s the fighter picks a random child of the ship's
        // CrewSpounPoints as a walk goal.
        if (Explore.BoardingFinished) {//aggr redirection after board done
          if (NearestTargArg != null)
            TargetDist = (transform.position - NearestTargArg.position).magnitude;
          if (ArgTimer <= 0) {//change aggro every N secs
            ArgTimer = Random.Range(5f, 30f);
            NearestTargArg = T_Core.MyShip.CrewSpounPoints.GetChild(Random.Range(0, T_Core.MyShip.CrewSpounPoints.childCount));
          }
        }
        // During boarding, the fighter scans all fighters every 0.4 to 1.5 s.
        if (ArgTimer <= 0 && !Explore.BoardingFinished) {//only during the boarding
          ArgTimer = Random.Range(.4f, 1.5f);
          //----FIND NEAREST TARGET----
          foreach (Skeleton Foe in Explore.AllEnemOrAllay) {//избивать моего супротивника
            if (Foe != null && Allay != Foe.Allay && Foe != this && Foe.gameObject.activeSelf && Foe.HP > 0) {
              float Dist = (transform.position - Foe.transform.position).magnitude;
              // Enemies accept foes within AgrRadius, or twice that in free exploration, while
              // allies accept four times AgrRadius. Because TargetDist shrinks with each match,
              // the search ends on the nearest foe, and each closer foe found repeats the sound
              // and AgrNearest.
              if (Dist < TargetDist)
                if (!Allay && Dist < Explore.AgrRadius && !Explore.Singletone.FREE_EXPLORE || !Allay && Dist < Explore.AgrRadius * 2 && Explore.Singletone.FREE_EXPLORE ||
                  Allay && Dist < Explore.AgrRadius * 4) {
                  TargetDist = Dist;//update distance to nearest
                  NearestTargArg = Foe.transform;
                  if (!HumanMode) {
                    if (Explore.AbordageMode) {//ck rnd
                      if (Random.Range(0, 100) > 80)
                        H_Sound_Music.PlayClipAt(Explore.Singletone.SkelHrrr[Random.Range(0, Explore.Singletone.SkelHrrr.Length)], transform.position, 0.7f, 0.1f, 0.4f);
                    } else
                      H_Sound_Music.PlayClipAt(Explore.Singletone.SkelHrrr[Random.Range(0, Explore.Singletone.SkelHrrr.Length)], transform.position, 0.7f, 0.1f, 0.4f);
                  }
                  AgrNearest();//агр банду
                  if (!HumanMode && HP > 0)
                    MyAnim.SetTrigger("Agr");
                  if (!HumanMode)
                    Agranimation = Random.Range(0.8f, 1.1f);
                }
            }
          }
          //--------------------------
          float PlayerDist = (transform.position - Explore.Singletone.Personague.position).magnitude;
          if (!Allay && PlayerDist < TargetDist)
            if (PlayerDist < Explore.AgrRadius && Explore.Singletone.UI_HP.value > 0 && !Explore.Singletone.FREE_EXPLORE 
              || PlayerDist < Explore.AgrRadius * 2 && Explore.Singletone.UI_HP.value > 0 && Explore.Singletone.FREE_EXPLORE) {
              TargetDist = PlayerDist;//update distance to nearest
              NearestTargArg = Explore.Singletone.Personague;
              if (!HumanMode) {
                if (Explore.AbordageMode) {//ck rnd
                  if (Random.Range(0, 100) > 80)
                    H_Sound_Music.PlayClipAt(Explore.Singletone.SkelHrrr[Random.Range(0, Explore.Singletone.SkelHrrr.Length)], transform.position, 0.7f, 0.1f, 0.4f);
                } else
                  H_Sound_Music.PlayClipAt(Explore.Singletone.SkelHrrr[Random.Range(0, Explore.Singletone.SkelHrrr.Length)], transform.position, 0.7f, 0.1f, 0.4f);
              }
              AgrNearest();//агр банду
              if (!HumanMode && HP > 0 && !IsCrabe)
                MyAnim.SetTrigger("Agr");
              if (!HumanMode && !IsCrabe)
                Agranimation = Random.Range(0.8f, 1.1f);
            }
        }
      }
    //this "if" must be after upper "if"    
    //-- cntrl --
    if (!Explore.BoardingFinished && NearestTargArg != null && HP > 0) {
      // TargetDist is recomputed every frame here, and the attack range, walk and run checks later
      // in Update rely on it.
      TargetDist = (transform.position - NearestTargArg.position).magnitude;
      if (NearestTargArg.GetComponent<Skeleton>() == null && Explore.Singletone.UI_HP.value <= 0) {
        NearestTargArg = null;
        // A tiny ArgTimer makes the search run again on the next frame.
        ArgTimer = 0.01f;
        Agranimation = 0;
      }
      if (NearestTargArg != null && NearestTargArg.GetComponent<Skeleton>() != null)
        if (NearestTargArg.GetComponent<Skeleton>().HP <= 0) {
          NearestTargArg = null;
          ArgTimer = 0.01f;
          Agranimation = 0;
        }
    }
    //-- z-distance --
    if (!Explore.AbordageMode && Explore.ExploreMode)
      if (Allay)//ally
        if (NearestTargArg != null && Explore.Level_Type != 7)
          if (NearestTargArg.position.z > 2.97f) {
            NearestTargArg = null;
          }
    //============
    // Only human, non-crab fighters play win poses.
    if (!HumanMode || IsCrabe)
      Victory = 0;
    if (Victory > 0) {
      // The start picks one of HQ_Win1 to HQ_Win3. The pose ends once 0.2 s have passed (Victory
      // above 1.2) and the clip is 90% done.
      if (Victory == 1) {
        AnimIndex = Random.Range(1, 4);
        MyAnim.Play("HQ_Win" + AnimIndex.ToString());
        ImStandWalkRun = 888;
      }
      Victory += Time.deltaTime;
      if (Victory > 1.2f)
        if (MyAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
          Victory = 0;
    } else if (DamageAction > 0) {//если агриться анимация вдруг - не успею отыграть это
      // Taking a hit cancels any block in progress.
      BlockAction = 0;
      if (IsCrabe)
        DamageAction = 0;
      //-----
      if (DamageAction == 1) {
        if (!HumanMode)
          MyAnim.SetTrigger("GetDamage");//HURT SHORT
        else {
          AnimIndex = Random.Range(0, 12);
          MyAnim.Play("Hited (" + AnimIndex.ToString() + ")");
        }
        ImStandWalkRun = 777;
      }
      DamageAction += Time.deltaTime;
      // The fighter is pushed backward during the first half of the clip. The reaction ends once
      // 0.6 s have passed since the start at 1 and the clip is 90% done.
      if (MyAnim.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.5f)
        MyRigid.velocity = -transform.forward * 1.3f * Time.deltaTime;
      if (DamageAction > 1.6f)
        if (MyAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
          DamageAction = 0;
    } else if (BlockAction > 0) {
      // The start plays the block pose (one of 16 clips for humans), the clash sound, sparks and a
      // light.
      if (BlockAction == 1) {
        if (!HumanMode)
          MyAnim.SetTrigger("Block");
        else {
          AnimIndex = Random.Range(0, 16);
          MyAnim.Play("Block (" + AnimIndex.ToString() + ")");
        }
        //----звук удара - блока
        H_Sound_Music.PlayClipAt(Explore.Singletone.BlockHit[Random.Range(0, Explore.Singletone.BlockHit.Length)], transform.position, 0.88f, .1f, .6f);
        if (HP > 0)
          MyAnim.SetTrigger("BlockHit");
        BlockSparks.Play();
        H_light.PutLight(BlockSparks.transform.position, 0.476f, 1.5f * 2f, (Color.white * 2 + Color.blue) * 0.333f);
        ImStandWalkRun = 101;
      }
      BlockAction += Time.deltaTime;
      // The fighter is pushed back for the whole block. The block ends after 0.6 s once the clip
      // is 60% done.
      MyRigid.velocity = -transform.forward * 1.2f * Time.deltaTime;
      if (BlockAction > 1.6f)
        if (MyAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.6f)
          BlockAction = 0;
    } else if (Attack > 0) {//если переключен режим управления до конца анимации - будет странно, когда ударится, или уже будет отключен
      // The start has a 69% chance of a shout. Crabs play their clip, humans play one of HQ_A (0)
      // to HQ_A (35) and jump to 1.8, and skeletons use the Attack1 trigger.
      if (Attack == 1) {
        if (Random.Range(0, 100) > 30)
          if (!HumanMode)
            H_Sound_Music.PlayClipAt(Explore.Singletone.SkelHrrr[Random.Range(0, Explore.Singletone.SkelHrrr.Length)], transform.position, 0.7f, 0.1f, 0.5f);
          else
            H_Sound_Music.PlayClipAt(Explore.Singletone.Might[Random.Range(0, Explore.Singletone.Might.Length)], transform.position, 0.8f, 0.1f, 0.4f);
        if (IsCrabe)
          GetComponent<Animation>().Play("CRAB_Attack");
        else if (HumanMode) {
          AnimIndex = Random.Range(0, 36);
          MyAnim.Play("HQ_A (" + AnimIndex.ToString() + ")");
          Attack = 1.8f;
        } else
          MyAnim.SetTrigger("Attack1");
        //----
        ImStandWalkRun = 555;
      }
      float PrevAttack = Attack;
      Attack += Time.deltaTime;
      //------
      if (HumanMode) {
        float Move = 0;
        if (AnimIndex == 2 || AnimIndex == 3 || AnimIndex == 5 || AnimIndex == 8 || AnimIndex == 12 || AnimIndex == 13 || AnimIndex == 14 || AnimIndex == 16 || AnimIndex == 17 || AnimIndex == 18 || AnimIndex == 19 || AnimIndex == 23 || AnimIndex == 24 || AnimIndex == 25 || AnimIndex == 26)
          Move = 0.5f;
        if (AnimIndex == 11 || AnimIndex == 21 || AnimIndex == 22 || AnimIndex == 27 || AnimIndex == 28)
          Move = 0.8f;
        if (AnimIndex == 1 || AnimIndex == 4)
          Move = 1.5f;
        MyRigid.velocity = transform.forward * Move * 1.2f * Time.deltaTime;
      }
      //------
      if (IsCrabe) {
        // The crab attack lasts 1.2 s. A skeleton attack ends after 0.8 s, and a human attack 0.8
        // s after its jump to 1.8, each once its clip is 95% done.
        if (Attack > 2.2f)
          Attack = 0;
      }
      else if (Attack > 1.8f && !HumanMode || Attack > 2.6f && HumanMode)
        if (MyAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
          Attack = 0;
      //-----
      if (Attack > 5)//Stuck FIX
        Attack = 0;
      // Because human attacks start at 1.8, their swoosh plays on the first frame; for skeletons
      // it comes 0.8 s in.
      if (PrevAttack <= 1.8f && Attack > 1.8f)
        H_Sound_Music.PlayClipAt(Explore.Singletone.SwordWhoos[Random.Range(0, Explore.Singletone.SwordWhoos.Length)], transform.position, 0.4f, 0.1f, 0.4f);
      //===HIT==== SFX
      if (!IsCrabe && PrevAttack <= 2.3f && Attack > 2.3f || IsCrabe && PrevAttack <= 1.8f && Attack > 1.8f) {//2.3f = 11 frame
        if (IsCrabe)
          H_Sound_Music.PlayClipAt(T_Core.MySelf.AllLandingFX[Random.Range(1, 5)], transform.position, 1f, .5f, 1.2f);
        // Range is checked against this frame's TargetDist, so a target that steps out of range
        // before the strike takes no damage.
        if (!IsCrabe && TargetDist < 0.082f || IsCrabe && TargetDist < 0.14f) {
          if (NearestTargArg != null && NearestTargArg.GetComponent<Skeleton>() != null) {
            if (NearestTargArg.GetComponent<Skeleton>().Allay != Allay) {
              if (HumanMode) {
                if (Allay) {
                  // The int Random.Range excludes its maximum, and active buff 7 adds 3. Enemy
                  // humans deal 7 to 14 and skeletons 25 to 42, both scaled by Difficulty.
                  int Damage = Random.Range(ConfigPanel.__AbordDamage_min, ConfigPanel.__AbordDamage_max);
                  if (ConfigPanel.TotBufs[7].Get() > 0)
                    Damage += 3;
                  NearestTargArg.GetComponent<Skeleton>().DamageIt(Damage, false, true, transform);
                } else
                  NearestTargArg.GetComponent<Skeleton>().DamageIt(Random.Range(7f, 14f) * H_input.Difficulty, false, true, transform);
              } else
                NearestTargArg.GetComponent<Skeleton>().DamageIt(Random.Range(25f, 42f) * H_input.Difficulty, false, true, transform);
            }
          } else if (NearestTargArg != null)// the target is the player
            if (HumanMode)
              Explore.Singletone.DamagePlayer(Random.Range(10f, 18f) * H_input.Difficulty, false, true);
            else
              Explore.Singletone.DamagePlayer(Random.Range(14f, 29f) * H_input.Difficulty, false, true);
        }
      }
    }
    else if (HP > 0) {//no damageAction,no attack,alive
      // With no target, the fighter switches to its stand animation once and keeps only its yaw,
      // so it stays upright.
      if (NearestTargArg == null) {//STAND STAY OR SMTH
        if (ImStandWalkRun != 0) {
          if (!IsCrabe)
            if (HumanMode)
              MyAnim.Play("Sword_stand", 0, Random.Range(0f, 0.9f));
            else
              MyAnim.SetTrigger("Stand");
          ImStandWalkRun = 0;
        }
        transform.rotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f);
      } else
        if (NearestTargArg != null) {//MOVE TO TARGET - прицел на таргет
          Vector3 Goal = NearestTargArg.position;
          // -- CORN FIX -- 
          bool ViaWaypoint = false;
		  // In explore mode, the fighter heads for a fixed waypoint when it is not already at it
		  // and both legs are shorter than the direct squared distance plus 0.005. For example,
		  // from (-0.22, 0.0254, 0.9) to a goal at (-0.22, 0.0254, 1.6), the direct value is 0.495
		  // while the legs are 0.118 and 0.127, so waypoint 1 is used. Waypoints 2 and 3 are
		  // chosen by the smaller sum of legs.
		  if (!Explore.AbordageMode && Explore.ExploreMode) {
		    Vector3 Waypoint1 = new Vector3(-0.22f, 0.0254f, 1.244f);
            Vector3 Waypoint2 = new Vector3(-0.4964f, 0.085f, 1.977f);
            Vector3 Waypoint3 = new Vector3(0.2514f, 0.085f, 1.977f);
            //
            float DirectDist = (transform.position - Goal).sqrMagnitude + 0.005f;
            float ToWaypoint1 = (transform.position - Waypoint1).sqrMagnitude;
            float Waypoint1ToGoal = (Goal - Waypoint1).sqrMagnitude;
            float ToWaypoint2 = (transform.position - Waypoint2).sqrMagnitude;
            float Waypoint2ToGoal = (Goal - Waypoint2).sqrMagnitude;
            float ToWaypoint3 = (transform.position - Waypoint3).sqrMagnitude;
            float Waypoint3ToGoal = (Goal - Waypoint3).sqrMagnitude;
            //
            if (ToWaypoint1 > 0.003f && DirectDist > ToWaypoint1 && DirectDist > Waypoint1ToGoal) { Goal = Waypoint1; ViaWaypoint = true; }
            else
              if (ToWaypoint2 > 0.003f && DirectDist > ToWaypoint2 && DirectDist > Waypoint2ToGoal && ToWaypoint2 + Waypoint2ToGoal < ToWaypoint3 + Waypoint3ToGoal) { Goal = Waypoint2; ViaWaypoint = true; }
            else
              if (ToWaypoint3 > 0.002f && DirectDist > ToWaypoint3 && DirectDist > Waypoint3ToGoal && ToWaypoint2 + Waypoint2ToGoal > ToWaypoint3 + Waypoint3ToGoal) { Goal = Waypoint3; ViaWaypoint = true; }
          }
          // --------------
          float Yaw = transform.rotation.eulerAngles.y;
          // GetAngle2D's result is converted from radians to degrees. Crabs face 90 degrees off
          // because their walk velocity runs mostly along transform.right.
          float TargetYaw = H_math.GetAngle2D(transform.position.x, transform.position.z, Goal.x, Goal.z) * 57.29578f + 180;
          if (IsCrabe)
            TargetYaw += -90;
          // The detour offset applies only when the fighter is not aiming.
          if (ShootAIM == 0 && UnStuckTimer > 0) {
            UnStuckTimer -= Time.deltaTime;
            if (UnStuckDirection)
              TargetYaw += -110;
            else
              TargetYaw += 110;
          }
          H_math.AngularFlow_GRAD(ref Yaw, TargetYaw, 1, 2, false);
          transform.rotation = Quaternion.Euler(0f, Yaw, 0f);

          if (!HumanMode) {// IDLE sounds of skelet-neighbor
            // Skeletons growl every 2 to 2.4 s while they have a target.
            if (IdleSnd < 0) {
              H_Sound_Music.PlayClipAt(Explore.Singletone.SkelIdle[Random.Range(0, Explore.Singletone.SkelIdle.Length)], transform.position, Random.Range(.6f, .75f), .05f, .6f);
              IdleSnd = Random.Range(2, 2.4f);
            } else
              IdleSnd -= Time.deltaTime;
          }
          // Only running and walking lower footstepFreq: by 0.5 per second running and 0.2 per
          // second walking, so a step comes every 0.4 s or 1 s. In boarding, each step sounds with
          // a 69% chance.
          if (footstepFreq < 0) {
            footstepFreq = 0.2f;
            if (Explore.AbordageMode) {// шанс что андед будет топать
              if (Random.Range(0, 100) > 30)
                H_Sound_Music.PlayClipAt(Explore.Singletone.FootstepBoarding[Random.Range(0, Explore.Singletone.FootstepBoarding.Length)], transform.position, Random.Range(.15f, .25f), .2f, .5f);
            } else
              if (!HumanMode)
                H_Sound_Music.PlayClipAt(Explore.Singletone.SkelStep[Random.Range(0, Explore.Singletone.SkelStep.Length)], transform.position, Random.Range(.3f, .4f), .2f, .65f);
              else
                H_Sound_Music.PlayClipAt(Explore.Singletone.Footstep[Random.Range(0, Explore.Singletone.Footstep.Length)], transform.position, Random.Range(.3f, .5f), .2f, .65f);
          }
          if (!Explore.BoardingFinished) {
            if (Agranimation >= 0)// Aggr time decrease
              Agranimation -= Time.deltaTime;
            else //выстрел не даст завыстреливаться сразу же в дальнейшем
            //аим не даст на ходу стрельнуть	
              if (ShootAIM != 0 && !ViaWaypoint) {
                if (ImStandWalkRun != 4 && HP > 0) {
                  ImStandWalkRun = 4;
                  MyAnim.SetTrigger("AIM");
                }
                ShootAIM -= Time.deltaTime;
                if (ShootAIM <= 0) {
                  ShootAIM = 0;
                  Shoots--;
                  if (Shoots == 0)
                    Shoot = 0;
                  ShootPFX.Play();
                  H_Sound_Music.PlayClipAt(T_Core.MySelf.BoardingShoot[Random.Range(0, T_Core.MySelf.BoardingShoot.Length)], ShootPFX.transform.position, Random.Range(0.6f, 0.8f), .2f, .65f);
                  H_light.PutLight(ShootPFX.transform.position, 0.595f, 5f, (Color.white + Color.red + Color.yellow) * 0.333f);
                  //----рисую все - у скелета
                  if (NearestTargArg != null) {//AVOID NULLEXCEPTION ERROR
                    Explore.Singletone.BulletTrail.transform.position = ShootPFX.transform.position;
                    Explore.Singletone.BulletTrail.transform.rotation = Quaternion.LookRotation(ShootPFX.transform.position - (NearestTargArg.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(0.03f, 0.17f), Random.Range(-0.1f, 0.1f)) * Scaler));
                    Explore.Singletone.BulletTrail.transform.Translate(-Explore.Singletone.BulletTrail.transform.forward * 0.6f * Scaler, Space.World);
                    Explore.Singletone.BulletTrail.Play();
                  }
                  RaycastHit hit;
                  // The linecast runs along the trail's current direction for 10.5 times Scaler
                  // and resolves the first collider it meets.
                  if (Physics.Linecast(ShootPFX.transform.position, ShootPFX.transform.position - Explore.Singletone.BulletTrail.transform.forward * 10.5f * Scaler, out hit)) {
                    Explore.Singletone.BulletHit.transform.position = hit.point + hit.normal * 0.01f * Scaler;
                    Explore.Singletone.BulletHit.Play();
                    //----
                    H_Sound_Music.PlayClipAt(T_Core.MySelf.BoardingHit[Random.Range(0, T_Core.MySelf.BoardingHit.Length)], hit.point, 1f, .3f, .8f);
                    //
                    if (hit.collider.GetComponent<Skeleton>() != null && hit.collider.GetComponent<Skeleton>().Allay != Allay) {
                      if (Allay) {
                        if (Explore.Level_Type == 7)
                          hit.collider.GetComponent<Skeleton>().DamageIt(25, true, false, transform);
                        else
                          hit.collider.GetComponent<Skeleton>().DamageIt(ConfigPanel.__AbordReload, true, false, transform);
                      }
                      else
                        hit.collider.GetComponent<Skeleton>().DamageIt(20, true, false, transform);
                    } else if (hit.collider.transform == Explore.Singletone.Personague) {
                      if (Allay)
                        Explore.Singletone.DamagePlayer(7, true, true);
                      else
                        Explore.Singletone.DamagePlayer(20, true, true);
                    } else if (hit.collider.gameObject.name[0] == 'B' && hit.collider.gameObject.name[1] == 'O' && hit.collider.gameObject.name[2] == 'C') {//BOC = BOChKA
                      Instantiate(Explore.Singletone.ExplosionPrefab, hit.collider.transform.position, H_math.ZeroAngle);
                      hit.collider.gameObject.SetActive(false);
                      H_light.PutLight(hit.collider.transform.position + Vector3.up * 0.01f, 0.595f, 5f, (Color.red + Color.yellow) * 0.5f);
                      if (Explore.Singletone.ExitAreaInited == null && !Explore.BoardingFinished)//was inited - can attack when entered exit 
                        Explore.Singletone.SplashDamage(hit.collider.transform.position, 0.15f, 70f, false);
                      if (Explore.Singletone.ExitAreaInited == null && !Explore.BoardingFinished && !Explore.AbordageMode)
                        Explore.Singletone.FoliageReactOnIt[1].transform.position = hit.collider.transform.position;
                      H_camera.ShakeOnce(20f);
                      H_Sound_Music.PlayClipAt(Explore.Singletone.Explosions[Random.Range(0, Explore.Singletone.Explosions.Length)], hit.collider.transform.position, 1f, 0.4f, 2f);
                    }
                  }
                }
              }
              //ходьба по Z - системы
              else if (Attack == 0 && HP > 0) {
                // Beyond 0.124 the fighter runs unless it is walk-only. Run speed is about 0.143
                // for skeletons and 0.167 for humans (0.6 and 0.7 times 0.238).
                if (TargetDist > 0.124f && !ImOnlyWalk) {//run
                  if (!DontMove) {
                    if (ImStandWalkRun != 2) {
                      MyAnim.SetTrigger("Run");
                      ImStandWalkRun = 2;
                    }
                    if (!HumanMode)
                      MyRigid.velocity = transform.forward * 0.6f * Scaler;
                    else
                      MyRigid.velocity = transform.forward * 0.7f * Scaler;
                    footstepFreq -= .5f * Time.deltaTime;
                  } else {
                    if (ImStandWalkRun != 0) {
                      if (IsCrabe)
                        GetComponent<Animation>().Play("CRAB");
                      else
                        MyAnim.SetTrigger("Stand");
                      ImStandWalkRun = 0;
                    }
                  }
                } else if (!IsCrabe && TargetDist > 0.061f || IsCrabe && TargetDist > 0.1f) {//walk is too far
                  if (!DontMove) {
                    if (ImStandWalkRun != 1) {
                      if (IsCrabe)
                        GetComponent<Animation>().Play("CRAB_MOVE_LOOP");
                      else
                        MyAnim.SetTrigger("Walk");
                      ImStandWalkRun = 1;
                    }
                    if (IsCrabe) {
                      MyRigid.velocity = -transform.forward * 0.0376f + transform.right * 0.1876f;
                      H_camera.ShakeRegular(2f);
                    }
                    else if (!HumanMode)
                      MyRigid.velocity = transform.forward * 0.2f * Scaler;
                    else
                      MyRigid.velocity = transform.forward * 0.3f * Scaler;
                    footstepFreq -= .2f * Time.deltaTime;
                  } else {
                    if (ImStandWalkRun != 0) {
                      if (IsCrabe)
                        GetComponent<Animation>().Play("CRAB");
                      else
                        MyAnim.SetTrigger("Stand");
                      ImStandWalkRun = 0;
                    }
                  }
                }
                // Moving less than 0.0007 since the last frame while trying to walk counts as
                // stuck. After 0.7 s a 1.8 s detour starts to a randomly chosen side.
                if (!IsCrabe && TargetDist > 0.061f || IsCrabe && TargetDist > 0.1f) {//CHECK STUCK
                  if ((transform.position - prevCrd).magnitude < 0.0007f) {
                    if (!DontMove)
                      StuckTimer += Time.deltaTime;
                    if (StuckTimer >= 0.7f && UnStuckTimer <= 0) {
                      StuckTimer = 0;
                      UnStuckTimer = 1.8f;
                      UnStuckDirection = Random.value < 0.5f;
                    }
                  }
                  else
                    StuckTimer = 0;
                  prevCrd = transform.position;
                }
                else {//not walking normal
                  StuckTimer = 0;
                  prevCrd = transform.position;
                  if (ImStandWalkRun != 0) {
                    if (IsCrabe) {
                      GetComponent<Animation>().Play("CRAB");
                    }
                    else
                      MyAnim.SetTrigger("Stand");
                    ImStandWalkRun = 0;
                  }
                  AttackPrepare -= Time.deltaTime;
                  if (AttackPrepare < 0) {
                    if (HumanMode)
                      AttackPrepare = Random.Range(0.5f, 1.4f);
                    else
                      AttackPrepare = Random.Range(0.1f, 0.8f);
                    Attack = 1;
                  }
                }
                //Shoot trigger
                if (Shoot != 0 && HumanMode && ImStandWalkRun != 4 && Shoots > 0) {
                  Shoot -= Time.deltaTime;
                  if (Shoot <= 0) {
                    Shoot = Random.Range(15f, 20f);
                    MyAnim.SetTrigger("AIM");
                    ShootAIM = Random.Range(0.7f, 1.8f);
                    if (FastReload)
                      Shoot = Random.Range(2.5f, 4f);
                    ImStandWalkRun = 4;
                  }
                }
              }
          } else {//гуляют бездельники
            // After boarding, the fighter walks to its spawn-point goal until within 0.075, with
            // the same stuck detection, then idles.
            if (TargetDist > 0.075f) {
              if (ImStandWalkRun != 10) {
                if (HumanMode)
                  MyAnim.SetTrigger("UnarmWalk");
                else
                  MyAnim.SetTrigger("Walk");
                ImStandWalkRun = 10;
              }
              if (!HumanMode)
                MyRigid.velocity = transform.forward * 0.2f * Scaler;
              else
                MyRigid.velocity = transform.forward * 0.3f * Scaler;
              footstepFreq -= .2f * Time.deltaTime;
              //проверка на застревание
              if ((transform.position - prevCrd).magnitude < 0.0007f) {
                StuckTimer += Time.deltaTime;
                if (StuckTimer >= 0.7f && UnStuckTimer <= 0) {
                  StuckTimer = 0;
                  UnStuckTimer = 1.8f;
                  UnStuckDirection = Random.value < 0.5f;
                }
              }
              else
                StuckTimer = 0;
              prevCrd = transform.position;
            } else {
              StuckTimer = 0;
              prevCrd = transform.position;
              if (ImStandWalkRun != 12) {
                MyAnim.SetTrigger("Idle");
                ImStandWalkRun = 12;
              }
            }//не ходить далеко
          }
        }
    }
    //============
    DamageItFromPlayer -= Time.deltaTime;
    // Clamped so that it rests at zero instead of going negative.
    if (DamageItFromPlayer <= 0) DamageItFromPlayer = 0;
    // Runs every frame, whatever branch ran above; crabs pass their own offset.
    if (this != null)//ANTI GLITCH
      if (IsCrabe)
        Explore.Singletone.SetZcoord(transform, 0.019f, false);
      else
        Explore.Singletone.SetZcoord(transform, 0, true);
  }

}
