/*
 * Runs one turn-based fight between the avatar and a bandit or a boss, moving through BattleState
 * values from setup to a win or a loss. Start picks the enemy, its animation and its damage from
 * the shared win count and idol flags. SetUpBattle then binds the HUD and hands control to
 * PlayerTurn. The sword and pistol buttons start PlayerAttack, which goes through the optional
 * tentacle turns into BanditTurn, and BanditTurn loops back to PlayerTurn. Stats, counters and
 * idol flags are shared ScriptableObject references, so rewards, scaling and high scores written
 * by EndBattle are seen by other code holding the same assets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ScriptableObjectArchitecture;

public class BattleSystem : MonoBehaviour
{

    [Header("State")]
    public BattleState state;


    [Header("Avatar")]
    public GameObject avatar;
    public Animator avataranim;
    public GameObject pistolAttack;
    public IntReference avatarCurrentPV;
    public IntReference avatarMaxPV;
    public IntReference swordDamage;
    public IntReference pistolDamage;
    public IntReference IdolePistol;
    public IntReference IdoleHP;
    public IntReference IdoleForceSup;
    public BoolReference secondAttack;
    public IntReference nbWin;
    public IntReference nbBanditWin;
    public IntReference nbBossWin;
    public IntReference bonusMarchantPistol;
    public IntReference bonusMarchantSword;
    public IntReference strenghtIdol;
    public IntReference luxureValue;
    public IntReference bobDefense;
    public IntReference bonusHPMax;
    MoveAvatar avatarfighter;
    public BoolReference canAttack;
    public GameEvent _deathAvatar;


    [Header("Bandit")]
    public GameObject bandito;
    public GameObject bossBandit;
    public IntReference banditMaxHP;
    public IntReference banditCurrentHP;
    public IntReference banditDamage;
    public IntReference BonusBandit;
    public Animator banditAnim;
    public Animator bossBanditAnim;
    Ennemi bandit;
    public List<RuntimeAnimatorController> animators;
    public List<RuntimeAnimatorController> animatorsBoss;
    RuntimeAnimatorController animToPlay;

    [Header("ATH")]
    public TMP_Text fightinfo;
    public BattleATH ennemiATH;
    public BattleATH avatarATH;
    public GameObject ATH;
    public GameObject gameOver;
    public IntReference pieceCounter;
    public IntReference pieceCounterBoss;
    public IntReference BonusMarchantVie;
    public IntReference BonusBossSquelette;
    public StringReference piecesText;
    public StringReference piecesTextBoss;
    public GameEvent _updateText;
    public StringReference nbWinText;
    public StringReference nbBossWinText;
    public GameObject Potion;
    public GameObject CanonBall20;
    public GameObject CanonBall40;
    public GameObject Money_Bonus;
    public BoolReference idoleDoree;
    public BoolReference idoleForce;
    public BoolReference idoleForceSup;
    public BoolReference idoleLuxure;
    public BoolReference idoleVie;
    public BoolReference idoleVieSup;
    public BoolReference Bonus_True; 
    public BoolReference idolebob;
    public BoolReference idolebandit;
    public BoolReference idolesquelette;
    public GameEvent _updateATH;

    [Header("Tentacle")]
    public IntReference tentacleDamage;
    public IntReference tentacleheal;
    public IntReference bonusTentacle;
    public BoolReference tentacle;
    public IntReference nbBossSaveWin;
    public IntReference nbBanditSaveWin;
    /// <summary>
    /// Per-fight values fixed in Start; damageAttackAvatar is recomputed on each button press.
    /// </summary>
    int damageAttackAvatar;
    int damageAttackEnemy;
    int damageAttackTentacle;
    int healAttacktentacle;
    /// <summary>
    /// True only on the turn where the force idol counter reaches 4 and the stronger force idol is
    /// owned; it adds IdoleForceSup to that turn's attack.
    /// </summary>
    bool canThunder;
    Animator animatorEnemy;
    System.Random random;
    System.Random randomBuff;
    /// <summary>
    /// Rolls kept as fields; each is redrawn before use, so they carry nothing between turns.
    /// </summary>
    int canHit;
    int canHitPistol;
    int dropItem;
    int squeletteBuff;

    void Start(){
        // Unity's integer Random.Range excludes its upper bound, so these are valid indexes from 0
        // to Count - 1.
        int animatorSelected = UnityEngine.Random.Range(0, animators.Count);
        int animatorSelectedBoss = UnityEngine.Random.Range(0, animatorsBoss.Count);
        state = BattleState.START;
        // A fight starts against the boss when the win counter is exactly 20. EndBattle sets it to
        // -1 after a boss win and then adds 1, so the count restarts at 0.
        if(nbWin.Value == 20){
            if(idolebob.Value == false){
                damageAttackTentacle = tentacleDamage.Value + bonusTentacle.Value;
                healAttacktentacle = tentacleheal.Value + bonusTentacle.Value;

                bossBandit.SetActive(true);
                bandito.SetActive(false);
                // Boss damage without the bob idol is the bandit damage plus 15. The shared max HP
                // value itself is raised by 15.
                damageAttackEnemy = banditDamage.Value + 15;

                banditMaxHP.Value = banditMaxHP.Value + 15;
                animatorEnemy = bossBandit.GetComponent<Animator>();
                animToPlay = animatorsBoss[animatorSelectedBoss];
            }else{
                if(idolebob.Value == true){
                    damageAttackTentacle = tentacleDamage.Value + bonusTentacle.Value;
                    healAttacktentacle = tentacleheal.Value + bonusTentacle.Value;

                    // With the bob idol, its defense is taken off the boss damage and the result
                    // is floored at 0. For example, banditDamage 12 and bobDefense 10 give 12 + 15
                    // - 10 = 17. The boss HP bonus is 10 instead of 15.
                    damageAttackEnemy = banditDamage.Value + 15 - bobDefense.Value;
                    if (damageAttackEnemy > 0){
                        damageAttackEnemy = banditDamage.Value + 15 - bobDefense.Value;
                    }else{
                        damageAttackEnemy = 0;
                    }
                    bossBandit.SetActive(true);
                    bandito.SetActive(false);
                    banditMaxHP.Value = banditMaxHP.Value + 10;
                    animatorEnemy = bossBandit.GetComponent<Animator>();
                    animToPlay = animatorsBoss[animatorSelectedBoss];
                }
            }
        }else{
            if(idolebob.Value == false){
            damageAttackTentacle = tentacleDamage.Value + bonusTentacle.Value;
            healAttacktentacle = tentacleheal.Value + bonusTentacle.Value;

            damageAttackEnemy = banditDamage.Value;
            animatorEnemy = bandito.GetComponent<Animator>();
            animToPlay = animators[animatorSelected];
            }else{
                if(idolebob.Value == true){
                    damageAttackTentacle = tentacleDamage.Value + bonusTentacle.Value;
                    healAttacktentacle = tentacleheal.Value + bonusTentacle.Value;

                    // Normal bandit with the bob idol: banditDamage 12 and bobDefense 20 give -8,
                    // which is clamped to 0, so the bandit hits for nothing.
                    damageAttackEnemy = banditDamage.Value - bobDefense.Value;
                    if (damageAttackEnemy > 0){
                        damageAttackEnemy = banditDamage.Value - bobDefense.Value;
                    }else{
                        damageAttackEnemy = 0;
                    }
                    animatorEnemy = bandito.GetComponent<Animator>();
                    animToPlay = animators[animatorSelected];
                }

            }
        }

        // Applies the randomly chosen controller to whichever enemy object was picked above, so
        // the animation matches the fight.
        animatorEnemy.runtimeAnimatorController = animToPlay;
        // Every later turn runs from coroutines on this object, starting with setup.
        StartCoroutine(SetUpBattle());
    }

    //----------------------- BattleSetUP  ------------------------------ //
    IEnumerator SetUpBattle()
    {
        //Start of the battle
        Potion.SetActive(false);
        // Drop pickups stay hidden until EndBattle picks one. Input is blocked until PlayerTurn
        // sets canAttack again.
        CanonBall20.SetActive(false);
        CanonBall40.SetActive(false);
        canAttack.Value = false;

        // These components are cached here and used by every later turn, so setup has to run
        // before any attack.
        avatarfighter = avatar.GetComponent<MoveAvatar>();
        bandit = bandito.GetComponent<Ennemi>();

        avatarATH.setATHAvatar(avatarfighter);
        ennemiATH.setATHEnnemi(bandit);

        // The pistol button only appears once the second attack has been unlocked.
        if(secondAttack.Value == true){
            pistolAttack.SetActive(true);
        }

        // Pause before the first player turn.
        yield return new WaitForSeconds(2f);
        state = BattleState.PLAYERTURN;
        PlayerTurn();
    }
    //---------------------------------------------------------------//


    //--------------------------- PLAYER TURN -------------------------//
    void PlayerTurn()
    {
        fightinfo.text = "Choisissez une action";
        // Opens input for this turn. PlayerAttack and the pistol miss branch close it again.
        canAttack.Value = true;
        // The force idol counts player turns. On every fourth one it permanently adds IdolePistol
        // to both weapon damages and IdoleHP to max and current HP, then resets the counter to 0.
        if(idoleForce.Value == true){
            canThunder = false;
            strenghtIdol.Value += 1;
            if (strenghtIdol.Value == 4){
                pistolDamage.Value += IdolePistol.Value;
                swordDamage.Value += IdolePistol.Value;
                avatarMaxPV.Value += IdoleHP.Value;
                avatarCurrentPV.Value += IdoleHP.Value;
                if(idoleForceSup.Value == true){
                    canThunder = true;
                }
                strenghtIdol.Value = 0;
                // The stat changes are broadcast so the HUD bars and texts redraw.
                _updateATH.Raise();
                _updateText.Raise();
            }
        }
    }
    //-----------------------------------------------------------------//


    //---------------- Button attack Sword (BattleHUD script) ---------------//
    public void OnAttackButton()
    {
        // Presses outside the player's turn are ignored, for example while a coroutine is still
        // animating.
        if(state != BattleState.PLAYERTURN){
            return;
        }
        if(canThunder == true){
            // When canThunder is set, the sword deals its damage plus the IdoleForceSup bonus on
            // that turn only.
            damageAttackAvatar = swordDamage.Value + IdoleForceSup.Value;
            avataranim.SetBool("isAttacking", true);
            StartCoroutine(PlayerAttack(damageAttackAvatar));
        }else if(canThunder == false){
            damageAttackAvatar = swordDamage.Value;
            avataranim.SetBool("isAttacking", true);
            StartCoroutine(PlayerAttack(damageAttackAvatar));
        }
    }

    /// <summary>
    /// Called by name through Invoke after a pistol miss, so renaming it would break that call. It
    /// hands the turn to the bandit.
    /// </summary>
    void WaitBro(){
        state = BattleState.ENEMYTURN;
        StartCoroutine(BanditTurn());
    }
    //-----------------------------------------------------------------//


    //---------------- Button attack Pistol(BattleHUD script) ---------------//

    public void OnAttackPistolButton()
    {
        if(state != BattleState.PLAYERTURN){
            return;
        }
        // A fresh generator is seeded from the current millisecond of the clock on each shot.
        random = new System.Random(DateTime.Now.Millisecond);
        // Next(300, 400) returns 300 to 399. Values up to 380 hit (81 of 100), and 381 to 399
        // miss.
        canHitPistol = random.Next(300,400);

        // Both branches need canAttack, so once an attack has started a second press does nothing.
        if(canAttack.Value == true && canHitPistol >= 300 && canHitPistol <= 380){
            if(canThunder == true){
                damageAttackAvatar = pistolDamage.Value + IdoleForceSup.Value;
                avataranim.SetBool("isShooting", true);
                StartCoroutine(PlayerAttack(damageAttackAvatar));
            }else if(canThunder == false){
                damageAttackAvatar = pistolDamage.Value;
                avataranim.SetBool("isShooting", true);
                StartCoroutine(PlayerAttack(damageAttackAvatar));
            }
        }else if(canAttack.Value == true && canHitPistol > 380 && canHitPistol <= 400){
            // A miss closes input, shows a message and passes the turn to the bandit after 1
            // second, with no tentacle turn.
            canAttack.Value = false;
            fightinfo.text = "Vous avez rate !";
            Invoke("WaitBro",1f);
        }
    }
    //-----------------------------------------------------------------//
    public void DeathEventListenner(){
        // Runs PlayerAttack with 0 damage. If input is still open, this ends the player's turn
        // through the usual kill check and turn hand-off. Otherwise it only waits.
        StartCoroutine(PlayerAttack(0));
    }

    /// <summary>
    /// Listener that redraws both HP bars from the shared HP values.
    /// </summary>
    public void UpdateATHListenner(){
        avatarATH.SetPV(avatarCurrentPV.Value);
        ennemiATH.SetPV(banditCurrentHP.Value);
    }

    /// <summary>
    /// Runs when the tentacle is active and the player's hit did not kill. It deals the tentacle
    /// damage fixed in Start and can end the fight itself.
    /// </summary>
    IEnumerator TentacleAttack1(){
        yield return new WaitForSeconds(0.8f);
        
        bool isDead = bandit.TakeDamage(damageAttackTentacle);
        ennemiATH.SetPV(banditCurrentHP.Value);
        fightinfo.text = "Tentacule fait mouche";
        yield return new WaitForSeconds(1f);
        //Check if bandit is dead
        if(isDead){
            state = BattleState.WON;
            animatorEnemy.SetBool("isDead", true);
            StartCoroutine(EndBattle());
        }else{
            // If the enemy survives, the tentacle's heal step follows.
            state = BattleState.TENTACLETURN2;
            StartCoroutine(TentacleAttack2());
        }
        yield return new WaitForSeconds(2f);
    }

    IEnumerator TentacleAttack2(){
        yield return new WaitForSeconds(0.8f);
        
        // The heal is capped at max HP. For example, 90/100 HP with a heal of 20 gives 100, not
        // 110.
        avatarCurrentPV.Value = avatarCurrentPV.Value + healAttacktentacle;
        if(avatarCurrentPV.Value > avatarMaxPV.Value){
            avatarCurrentPV.Value = avatarMaxPV.Value;
        }
        _updateATH.Raise();
        fightinfo.text = "Tentacule vous soigne";
        yield return new WaitForSeconds(1f);
        // After the heal, the bandit always takes its turn.
        state = BattleState.ENEMYTURN;
        StartCoroutine(BanditTurn());
        yield return new WaitForSeconds(2f);
    }
    //----------------------Player's turn ------------------------//
    IEnumerator PlayerAttack(int dmg)
    {
        // canAttack is cleared before the first yield, so a second press during the 1 second
        // animation finds it false and only waits.
        if(canAttack.Value == true){
            //Potential damage evaluation
            bool isDead = bandit.TakeDamage(dmg);
            ennemiATH.SetPV(banditCurrentHP.Value);
            fightinfo.text = "L'attaque fait mouche";
            canAttack.Value = false;
            
            //Animation section
            yield return new WaitForSeconds(1f);
            // Both attack flags are reset because the sword and the pistol share this coroutine.
            avataranim.SetBool("isAttacking", false);
            avataranim.SetBool("isShooting", false);

            //Check if bandit is dead
            if(isDead){
                state = BattleState.WON;
                animatorEnemy.SetBool("isDead", true);
                StartCoroutine(EndBattle());
            }else{
                // A surviving enemy faces the tentacle turns first if the tentacle is owned.
                // Otherwise it attacks straight away.
                if(tentacle.Value == true){
                    state = BattleState.TENTACLETURN1;
                    StartCoroutine(TentacleAttack1());
                }else if(tentacle.Value == false){
                    state = BattleState.ENEMYTURN;
                    StartCoroutine(BanditTurn());
                }
            }
        }
        yield return new WaitForSeconds(2f);
    }
    //----------------------------------------------------------//

    //---------------------Bandit's Turn ----------------------//
    IEnumerator BanditTurn()
    {
        fightinfo.text = bandit.enneminame + " attaque !";
        
        // The attack animation plays for 1 second before the hit is rolled.
        animatorEnemy.SetBool("isAttacking", true);
        yield return new WaitForSeconds(1f);
        animatorEnemy.SetBool("isAttacking", false);
        
        
        random = new System.Random(DateTime.Now.Millisecond);
        // Next(100, 200) returns 100 to 199. Values up to 195 hit (96 of 100), and 196 to 199
        // miss.
        canHit = random.Next(100,200);

        if(canHit >= 100 && canHit <= 195){
            //Damage & death evaluation
            bool isDead = avatarfighter.TakeDamage(damageAttackEnemy);
            avatarATH.SetPV(avatarCurrentPV.Value);
            //Animation section
            yield return new WaitForSeconds(1f);
            if(isDead){
                // A lethal hit ends the fight unless the stronger life idol is owned. That idol
                // refills HP to max, lets the fight go on and is used up, so it saves the avatar
                // once.
                if(idoleVieSup.Value == false){
                    state = BattleState.LOST;
                    StartCoroutine(EndBattle());
                }else{
                    if(idoleVieSup.Value == true){
                        avatarCurrentPV.Value = avatarMaxPV.Value;
                        _updateATH.Raise();
                        _updateText.Raise();
                        state = BattleState.PLAYERTURN;
                        PlayerTurn();
                        idoleVieSup.Value = false;
                    }
                }
            }else{
               // The avatar survived, so control goes back to the player and the force idol
               // counter advances.
               state = BattleState.PLAYERTURN;
               PlayerTurn(); 
            }
        }else if(canHit > 195 && canHit <= 200){
            fightinfo.text = bandit.enneminame + " a rate !";
            yield return new WaitForSeconds(1f);
            state = BattleState.PLAYERTURN;
            PlayerTurn(); 
        }
    }
    //-------------------------------------------------------------//

    IEnumerator EndBattle()
    {
        //Actions of the won scenario
        if(state == BattleState.WON)
        {
            fightinfo.text = "Vous avez vaincu !";
            // Coins per win: 10 base, or 15 with the golden idol, plus 5 with the bandit idol. A
            // boss win adds 10 more, so a boss win with both idols pays 30.
            if(idolebandit.Value == true){
                pieceCounter.Value += 5;
                piecesText.Value = pieceCounter.Value.ToString();
            }
            if(idoleDoree.Value == true){
                pieceCounter.Value += 15;
                piecesText.Value = pieceCounter.Value.ToString();
            }else{
                pieceCounter.Value += 10;
                piecesText.Value = pieceCounter.Value.ToString();
            }
            // A boss win resets the win counter to -1; the increment below brings it to 0. It also
            // refills HP and raises many shared bonuses, including BonusBandit, before the scaling
            // below uses them.
            if(nbWin.Value == 20){
                nbBossWin.Value +=1;
                nbBossWinText.Value = nbBossWin.Value.ToString();
                nbWin.Value = -1;
                avatarCurrentPV.Value = avatarMaxPV.Value;
                pieceCounter.Value += 10;
                bonusMarchantPistol.Value +=2;
                bonusMarchantSword.Value +=1;
                luxureValue.Value +=1;
                bonusHPMax.Value+= 15;
                IdolePistol.Value +=1;
                IdoleHP.Value +=1;
                IdoleForceSup.Value+=50;
                BonusBandit.Value += 1;
                BonusMarchantVie.Value += 5;
                bobDefense.Value += 10;
                BonusBossSquelette.Value +=1;
                bonusTentacle.Value +=5;
                piecesText.Value = pieceCounter.Value.ToString();
                pieceCounterBoss.Value +=1;
                piecesTextBoss.Value = pieceCounterBoss.Value.ToString();
                _updateText.Raise();
            }
            if(idolesquelette.Value == true){
                // The skeleton idol rolls 1 to 3 (Next excludes 4) and adds BonusBossSquelette to
                // pistol damage, sword damage, or both current and max HP.
                randomBuff = new System.Random(DateTime.Now.Millisecond);
                squeletteBuff = randomBuff.Next(1,4);
                if(squeletteBuff == 1){
                    pistolDamage.Value += BonusBossSquelette.Value;
                }else if(squeletteBuff == 2){
                    swordDamage.Value += BonusBossSquelette.Value;
                }else if(squeletteBuff == 3){
                    avatarCurrentPV.Value += BonusBossSquelette.Value;
                    avatarMaxPV.Value += BonusBossSquelette.Value;
                }
            }

            nbWin.Value += 1;
            nbBanditWin.Value +=1;

            // The next bandit grows after each win. With BonusBandit 0, max HP gains 2 and damage
            // gains 1. After a boss win raises BonusBandit to 1, those become 3 and 2.
            banditMaxHP.Value = banditMaxHP.Value + (2+BonusBandit.Value);
            banditDamage.Value = banditDamage.Value + (1+BonusBandit.Value);

            nbWinText.Value = nbWin.Value.ToString();
            _updateText.Raise();
            random = new System.Random(DateTime.Now.Millisecond);
            // Next(70, 90) returns 70 to 89. 70-72 and 81 show a potion, 73-75 the 20 cannonball,
            // 76 the 40 cannonball, 77-80 the money bonus, and 82-89 drop nothing.
            dropItem = random.Next(70,90);
            if(dropItem == 70 || dropItem == 71 || dropItem == 72 || dropItem == 81){
                Potion.SetActive(true);
            }else if(dropItem == 73 || dropItem == 74 || dropItem == 75){
                CanonBall20.SetActive(true);
            }else if(dropItem == 76){
                CanonBall40.SetActive(true);
            }else if(dropItem == 77 || dropItem == 78 || dropItem == 79 || dropItem == 80){
                Bonus_True.Value = true;
                Money_Bonus.SetActive(true);
            }
        }else if(state == BattleState.LOST){
            fightinfo.text = "Vous avez peri !";
            avataranim.SetBool("isDead", true);
            // The run's win counts are copied to the save references and stored as the highBoss
            // and highBandit PlayerPrefs entries only when they beat the stored best. Missing keys
            // are first created at 0 so the comparison has a value.
            nbBanditSaveWin.Value = nbBanditWin.Value;
            nbBossSaveWin.Value = nbBossWin.Value;
            if (!PlayerPrefs.HasKey("highBoss")){
                PlayerPrefs.SetInt("highBoss", 0);
            }
            if (!PlayerPrefs.HasKey("highBandit")){
                PlayerPrefs.SetInt("highBandit", 0);
            }
            if(nbBossSaveWin.Value > PlayerPrefs.GetInt("highBoss")){
                PlayerPrefs.SetInt("highBoss",nbBossSaveWin.Value);
                PlayerPrefs.Save();
            }
            if(nbBanditSaveWin.Value > PlayerPrefs.GetInt("highBandit")){
                PlayerPrefs.SetInt("highBandit",nbBanditSaveWin.Value);
                PlayerPrefs.Save();
            }
            // Game over appears after 1 second, and the death event is raised 3.5 seconds later.
            yield return new WaitForSeconds(1f);
            gameOver.SetActive(true);
            yield return new WaitForSeconds(3.5f);
            _deathAvatar.Raise();
        }
        // This heal runs after both outcomes. It adds 45 plus bonusHPMax and is capped at max HP,
        // so with bonusHPMax 15 it restores up to 60.
        if(idoleVie.Value == true){
            avatarCurrentPV.Value += 45+bonusHPMax.Value;
            if(avatarCurrentPV.Value > avatarMaxPV.Value){
                avatarCurrentPV.Value = avatarMaxPV.Value; 
            }
        }
        yield return new WaitForSeconds(0.5f);
        // The battle HUD is hidden half a second later, at the end of every fight.
        ATH.SetActive(false);
    }
}
