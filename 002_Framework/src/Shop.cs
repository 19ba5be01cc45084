/*
 * Runs an in-game shop whose purchases read and write shared counters, stats and ownership flags
 * held in `IntReference`, `BoolReference` and `StringReference` fields. Each `BonusNManagement`
 * method compares its price with a coin counter and, if the counter is too low, shows `warning`
 * for 1.5 seconds. Otherwise it deducts the price, copies the new counter into its text reference,
 * raises `_updateText` and applies its effect. `Start` and `Actualisation` apply the same
 * visibility rules to the shop entries: bought items are hidden, and upgraded idol entries appear
 * or disappear depending on `idoleCount`. Items 15 to 19 spend `pieceCounterBoss`, and the others
 * spend `pieceCounter`.
 */
using Framework;
using ScriptableObjectArchitecture;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    /// <summary>
    /// Prices are matched to `BonusNManagement` by number. A purchase succeeds when the counter is
    /// at least the price, so 20 coins buys a 20-coin item and leaves 0.
    /// </summary>
    public int bonusPrice1;
    public int bonusPrice2;
    public int bonusPrice3;
    public int bonusPrice4;
    public int bonusPrice5;
    public int bonusPrice6;
    public int bonusPrice7;
    public int bonusPrice8;
    public int bonusPrice9;
    public int bonusPrice10;
    public int bonusPrice11;
    public int bonusPrice12;
    public int bonusPrice13;
    public int bonusPrice14;
    public int bonusPrice15;
    public int bonusPrice16;
    public int bonusPrice17;
    public int bonusPrice18;
    public int bonusPrice19;
    /// <summary>
    /// `Warning` shows this object while the coins are too few, and `WarningFull` shows
    /// `warningFull` when a single-ownership consumable is already held.
    /// </summary>
    public GameObject warning;
    public GameObject warningFull;
    /// <summary>
    /// These values are read and written through `.Value`. `Start` can see flags that were set
    /// before this component became active and hide entries that were already bought.
    /// </summary>
    public IntReference avatarCurrentPV, avatarMaxPV, swordDamage, pistolDamage, nbBossWin, BonusMarchantVie;
    public BoolReference secondAttack, idoleDoree, idoleDoreeSup, idoleForce, idoleLuxure, idoleLuxureSup, idoleVie;
    public IntReference bonusMarchantPistol, bonusMarchantSword;
    /// <summary>
    /// Every successful purchase raises this event after rewriting `piecesText` or
    /// `piecesTextBoss`, so a listener reads the updated string.
    /// </summary>
    public GameEvent _updateText;
    public StringReference piecesText, piecesTextBoss;
    /// <summary>
    /// The Sup objects are upgraded idol entries whose visibility depends on `idoleCount` rather
    /// than only on their own flag.
    /// </summary>
    public GameObject idoleDeDoree, idoleDeDoreeSup, idoleDeForce, idoleDeForceSup, idoleDeLuxure, idoleDeLuxureSup, idoleDeVie, idoleDeVieSup;
    public GameObject idoleShop, consummableShop, bossShardShop;
    public GameObject idoleBob, idolePoulpe, idoleSquelette, idoleBandit;
    public BoolReference healingPotion, littleCanon, bigCanon, idoleForceSup, idoleVieSup, idolebob, idolepoulpe, idolesquelette, idolebandit;
    public IntReference pieceCounter, pieceCounterBoss;
    /// <summary>
    /// Basic idols add 1, `Bonus12Management` adds 5, and `Bonus11`, `Bonus13` and `Bonus14` each
    /// subtract 4.
    /// </summary>
    public IntReference idoleCount;
    /// <summary>
    /// Uses the same rules as `Actualisation` so the shop opens in a state consistent with earlier
    /// purchases.
    /// </summary>
    void Start()
    {
        // Only hides entries here and never re-shows them, so an entry stays as its scene state
        // left it when its flag is false.
        if (idoleDoree.Value == true)
        {
            idoleDeDoree.SetActive(false);
        }
        if (idoleLuxure.Value == true)
        {
            idoleDeLuxure.SetActive(false);
        }
        if (idoleForce.Value == true)
        {
            idoleDeForce.SetActive(false);
        }
        if (idoleVie.Value == true)
        {
            idoleDeVie.SetActive(false);
        }
        if (idolebob.Value == true)
        {
            idoleBob.SetActive(false);
        }
        if (idolepoulpe.Value == true)
        {
            idolePoulpe.SetActive(false);
        }
        if (idolesquelette.Value == true)
        {
            idoleSquelette.SetActive(false);
        }
        if (idolebandit.Value == true)
        {
            idoleBandit.SetActive(false);
        }
        // The else-if condition is the exact complement of the if, so each Sup entry is set one
        // way or the other. With a count of 5 and `idoleLuxureSup` false it is shown; with a count
        // of 3 it is hidden.
        if (idoleCount.Value >= 4 && idoleLuxureSup.Value == false)
        {
            idoleDeLuxureSup.SetActive(true);
        }
        else if (idoleCount.Value < 4 || idoleLuxureSup.Value == true)
        {
            idoleDeLuxureSup.SetActive(false);
        }
        // This entry depends only on the count equalling 4, with no flag check. A count of 4 shows
        // it, and 9 (after the +5 from `Bonus12Management`) or 0 hides it.
        if (idoleCount.Value == 4)
        {
            idoleDeDoreeSup.SetActive(true);
        }
        else
        {
            idoleDeDoreeSup.SetActive(false);
        }
        if (idoleCount.Value >= 4 && idoleForceSup.Value == false)
        {
            idoleDeForceSup.SetActive(true);
        }
        else if (idoleCount.Value < 4 || idoleForceSup.Value == true)
        {
            idoleDeForceSup.SetActive(false);
        }
        if (idoleCount.Value >= 4 && idoleVieSup.Value == false)
        {
            idoleDeVieSup.SetActive(true);
        }
        else if (idoleCount.Value < 4 || idoleVieSup.Value == true)
        {
            idoleDeVieSup.SetActive(false);
        }
    }

    /// <summary>
    /// The first purchase only sets `secondAttack` and spends coins. Later purchases add 4 plus
    /// `bonusMarchantPistol` to `pistolDamage`, so a merchant bonus of 2 gives +6 each time.
    /// </summary>
    public void Bonus1Management()
    {
        if (pieceCounter.Value < bonusPrice1)
        {
            StartCoroutine(Warning());
        }
        else
        {
            if (secondAttack.Value == true)
            {
                pistolDamage.Value += 4 + bonusMarchantPistol.Value;
                pieceCounter.Value -= bonusPrice1;
                piecesText.Value = pieceCounter.Value.ToString();
                _updateText.Raise();
                StartCoroutine(Actualisation());
            }
            else
            {
                pieceCounter.Value -= bonusPrice1;
                piecesText.Value = pieceCounter.Value.ToString();
                _updateText.Raise();
                secondAttack.Value = true;
                StartCoroutine(Actualisation());
            }
        }
    }

    /// <summary>
    /// Raises the maximum and the current value by the same amount, so the gap between them is
    /// kept. With `BonusMarchantVie` at 5, both rise by 20.
    /// </summary>
    public void Bonus2Management()
    {
        if (pieceCounter.Value < bonusPrice2)
        {
            StartCoroutine(Warning());
        }
        else
        {
            pieceCounter.Value -= bonusPrice2;
            piecesText.Value = pieceCounter.Value.ToString();
            _updateText.Raise();
            avatarMaxPV.Value += 15 + BonusMarchantVie.Value;
            avatarCurrentPV.Value += 15 + BonusMarchantVie.Value;
            StartCoroutine(Actualisation());
        }
    }

    /// <summary>
    /// Adds 3 plus `bonusMarchantSword` to `swordDamage`; with a bonus of 1 the damage grows by 4
    /// per purchase.
    /// </summary>
    public void Bonus3Management()
    {
        if (pieceCounter.Value < bonusPrice3)
        {
            StartCoroutine(Warning());
        }
        else
        {
            pieceCounter.Value -= bonusPrice3;
            piecesText.Value = pieceCounter.Value.ToString();
            _updateText.Raise();
            swordDamage.Value += 3 + bonusMarchantSword.Value;
            StartCoroutine(Actualisation());
        }
    }

    /// <summary>
    /// Basic idol purchase: hides the entry, sets its flag and increments `idoleCount`.
    /// `Actualisation` then recomputes the Sup entries, so the purchase that brings the count to 4
    /// reveals them.
    /// </summary>
    public void Bonus4Management()
    {
        if (pieceCounter.Value < bonusPrice4)
        {
            StartCoroutine(Warning());
        }
        else
        {
            idoleDeLuxure.SetActive(false);
            pieceCounter.Value -= bonusPrice4;
            piecesText.Value = pieceCounter.Value.ToString();
            _updateText.Raise();
            idoleLuxure.Value = true;
            idoleCount.Value += 1;
            StartCoroutine(Actualisation());
        }
    }

    /// <summary>
    /// Same pattern as `Bonus4Management` for the `idoleDoree` flag and entry.
    /// </summary>
    public void Bonus5Management()
    {
        if (pieceCounter.Value < bonusPrice5)
        {
            StartCoroutine(Warning());
        }
        else
        {
            idoleDeDoree.SetActive(false);
            pieceCounter.Value -= bonusPrice5;
            piecesText.Value = pieceCounter.Value.ToString();
            _updateText.Raise();
            idoleDoree.Value = true;
            idoleCount.Value += 1;
            StartCoroutine(Actualisation());
        }
    }

    /// <summary>
    /// Same pattern as `Bonus4Management` for the `idoleVie` flag and entry.
    /// </summary>
    public void Bonus6Management()
    {
        if (pieceCounter.Value < bonusPrice6)
        {
            StartCoroutine(Warning());
        }
        else
        {
            idoleDeVie.SetActive(false);
            pieceCounter.Value -= bonusPrice6;
            piecesText.Value = pieceCounter.Value.ToString();
            _updateText.Raise();
            idoleVie.Value = true;
            idoleCount.Value += 1;
            StartCoroutine(Actualisation());
        }
    }
    /// <summary>
    /// Same pattern as `Bonus4Management` for the `idoleForce` flag and entry.
    /// </summary>
    public void Bonus7Management()
    {
        if (pieceCounter.Value < bonusPrice7)
        {
            StartCoroutine(Warning());
        }
        else
        {
            idoleDeForce.SetActive(false);
            pieceCounter.Value -= bonusPrice7;
            piecesText.Value = pieceCounter.Value.ToString();
            _updateText.Raise();
            idoleForce.Value = true;
            idoleCount.Value += 1;
            StartCoroutine(Actualisation());
        }
    }

    /// <summary>
    /// Single-ownership consumable: when `healingPotion` is already true, `WarningFull` runs and no
    /// coins are spent. `Actualisation` is not started because no entry's visibility reads this
    /// flag.
    /// </summary>
    public void Bonus8Management()
    {
        if (pieceCounter.Value < bonusPrice8)
        {
            StartCoroutine(Warning());
        }
        else
        {
            if (healingPotion.Value == true)
            {
                StartCoroutine(WarningFull());
            }
            else
            {
                pieceCounter.Value -= bonusPrice8;
                piecesText.Value = pieceCounter.Value.ToString();
                _updateText.Raise();
                healingPotion.Value = true;
            }
        }
    }

    /// <summary>
    /// Same single-ownership rule as `Bonus8Management`, applied to `littleCanon`.
    /// </summary>
    public void Bonus9Management()
    {
        if (pieceCounter.Value < bonusPrice9)
        {
            StartCoroutine(Warning());
        }
        else
        {
            if (littleCanon.Value == true)
            {
                StartCoroutine(WarningFull());
            }
            else
            {
                pieceCounter.Value -= bonusPrice9;
                piecesText.Value = pieceCounter.Value.ToString();
                _updateText.Raise();
                littleCanon.Value = true;
            }
        }
    }
    /// <summary>
    /// Same single-ownership rule as `Bonus8Management`, applied to `bigCanon`.
    /// </summary>
    public void Bonus10Management()
    {
        if (pieceCounter.Value < bonusPrice10)
        {
            StartCoroutine(Warning());
        }
        else
        {
            if (bigCanon.Value == true)
            {
                StartCoroutine(WarningFull());
            }
            else
            {
                pieceCounter.Value -= bonusPrice10;
                piecesText.Value = pieceCounter.Value.ToString();
                _updateText.Raise();
                bigCanon.Value = true;
            }
        }
    }

    /// <summary>
    /// Subtracting 4 from a count of 4 leaves 0. `Actualisation` then also hides the Force, Vie and
    /// Doree Sup entries, since they all need the count to be at least 4.
    /// </summary>
    public void Bonus11Management()
    {
        if (pieceCounter.Value < bonusPrice11)
        {
            StartCoroutine(Warning());
        }
        else
        {
            idoleDeLuxureSup.SetActive(false);
            pieceCounter.Value -= bonusPrice11;
            piecesText.Value = pieceCounter.Value.ToString();
            _updateText.Raise();
            idoleLuxureSup.Value = true;
            // Nothing here checks the count first, so buying from a count above 4 leaves the
            // difference, for example 5 becomes 1.
            idoleCount.Value -= 4;
            StartCoroutine(Actualisation());
        }
    }

    /// <summary>
    /// Adding 5 moves a count of 4 to 9. That hides `idoleDeDoreeSup`, which needs exactly 4, while
    /// the other Sup entries stay visible unless already bought.
    /// </summary>
    public void Bonus12Management()
    {
        if (pieceCounter.Value < bonusPrice12)
        {
            StartCoroutine(Warning());
        }
        else
        {
            idoleDeDoreeSup.SetActive(false);
            pieceCounter.Value -= bonusPrice12;
            piecesText.Value = pieceCounter.Value.ToString();
            _updateText.Raise();
            idoleDoreeSup.Value = true;
            idoleCount.Value += 5;
            StartCoroutine(Actualisation());
        }
    }

    /// <summary>
    /// Same -4 effect as `Bonus11Management`, here setting `idoleForceSup`.
    /// </summary>
    public void Bonus13Management()
    {
        if (pieceCounter.Value < bonusPrice13)
        {
            StartCoroutine(Warning());
        }
        else
        {
            idoleDeForceSup.SetActive(false);
            pieceCounter.Value -= bonusPrice13;
            piecesText.Value = pieceCounter.Value.ToString();
            _updateText.Raise();
            idoleForceSup.Value = true;
            idoleCount.Value -= 4;
            StartCoroutine(Actualisation());
        }
    }

    /// <summary>
    /// Same -4 effect as `Bonus11Management`, here setting `idoleVieSup`.
    /// </summary>
    public void Bonus14Management()
    {
        if (pieceCounter.Value < bonusPrice14)
        {
            StartCoroutine(Warning());
        }
        else
        {
            idoleDeVieSup.SetActive(false);
            pieceCounter.Value -= bonusPrice14;
            piecesText.Value = pieceCounter.Value.ToString();
            _updateText.Raise();
            idoleVieSup.Value = true;
            idoleCount.Value -= 4;
            StartCoroutine(Actualisation());
        }
    }
    /// <summary>
    /// Boss-currency purchase: spends `pieceCounterBoss`, rewrites `piecesTextBoss` and sets a
    /// flag. `idoleCount` is left unchanged, so the Sup entries are unaffected.
    /// </summary>
    public void Bonus15Management()
    {
        if (pieceCounterBoss.Value < bonusPrice15)
        {
            StartCoroutine(Warning());
        }
        else
        {
            idoleBandit.SetActive(false);
            pieceCounterBoss.Value -= bonusPrice15;
            piecesTextBoss.Value = pieceCounterBoss.Value.ToString();
            _updateText.Raise();
            idolebandit.Value = true;
            StartCoroutine(Actualisation());
        }
    }
    /// <summary>
    /// Same boss-currency pattern as `Bonus15Management` for `idolebob`.
    /// </summary>
    public void Bonus16Management()
    {
        if (pieceCounterBoss.Value < bonusPrice16)
        {
            StartCoroutine(Warning());
        }
        else
        {
            idoleBob.SetActive(false);
            pieceCounterBoss.Value -= bonusPrice16;
            piecesTextBoss.Value = pieceCounterBoss.Value.ToString();
            _updateText.Raise();
            idolebob.Value = true;
            StartCoroutine(Actualisation());
        }
    }
    /// <summary>
    /// Same boss-currency pattern as `Bonus15Management` for `idolepoulpe`.
    /// </summary>
    public void Bonus17Management()
    {
        if (pieceCounterBoss.Value < bonusPrice17)
        {
            StartCoroutine(Warning());
        }
        else
        {
            idolePoulpe.SetActive(false);
            pieceCounterBoss.Value -= bonusPrice17;
            piecesTextBoss.Value = pieceCounterBoss.Value.ToString();
            _updateText.Raise();
            idolepoulpe.Value = true;
            StartCoroutine(Actualisation());
        }
    }
    /// <summary>
    /// Same boss-currency pattern as `Bonus15Management` for `idolesquelette`.
    /// </summary>
    public void Bonus18Management()
    {
        if (pieceCounterBoss.Value < bonusPrice18)
        {
            StartCoroutine(Warning());
        }
        else
        {
            idoleSquelette.SetActive(false);
            pieceCounterBoss.Value -= bonusPrice18;
            piecesTextBoss.Value = pieceCounterBoss.Value.ToString();
            _updateText.Raise();
            idolesquelette.Value = true;
            StartCoroutine(Actualisation());
        }
    }
    /// <summary>
    /// Exchanges the boss price for 100 regular coins. A boss balance of 3 with a price of 1
    /// becomes 2, and `pieceCounter` goes from 40 to 140.
    /// </summary>
    public void Bonus19Management()
    {
        if (pieceCounterBoss.Value < bonusPrice19)
        {
            StartCoroutine(Warning());
        }
        else
        {
            pieceCounterBoss.Value -= bonusPrice19;
            piecesTextBoss.Value = pieceCounterBoss.Value.ToString();
            pieceCounter.Value += 100;
            piecesText.Value = pieceCounter.Value.ToString();
            // Both text strings are rewritten before this single raise, so one event covers both
            // counters.
            _updateText.Raise();
        }
    }

    public void CloseShop()
    {
        // Deactivating the object triggers `OnDisable`, which hides any warning left on screen.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Deactivation stops the warning coroutines, so the warnings are hidden here.
    /// </summary>
    void OnDisable()
    {
        warning.SetActive(false);
        warningFull.SetActive(false);
    }

    /// <summary>
    /// This pair switches only between `idoleShop` and `consummableShop`; `bossShardShop` is left
    /// as it is.
    /// </summary>
    public void ChangePagetoIdole()
    {
        idoleShop.SetActive(true);
        consummableShop.SetActive(false);
    }

    /// <summary>
    /// This pair switches only between `bossShardShop` and `consummableShop`; `idoleShop` is left
    /// as it is.
    /// </summary>
    public void ChangePagetoBossShard()
    {
        bossShardShop.SetActive(true);
        consummableShop.SetActive(false);
    }

    public void ChangePagetoConsummable()
    {
        idoleShop.SetActive(false);
        consummableShop.SetActive(true);
    }

    public void ChangePagetoConsummableBack()
    {
        bossShardShop.SetActive(false);
        consummableShop.SetActive(true);
    }

    /// <summary>
    /// `StartCoroutine` runs this body up to the first yield immediately, so every visibility
    /// change is applied within the purchase call. The 0.1-second wait only delays the coroutine's
    /// end, with nothing after it.
    /// </summary>
    IEnumerator Actualisation()
    {
        if (idoleDoree.Value == true)
        {
            idoleDeDoree.SetActive(false);
        }
        if (idoleLuxure.Value == true)
        {
            idoleDeLuxure.SetActive(false);
        }
        if (idoleForce.Value == true)
        {
            idoleDeForce.SetActive(false);
        }
        if (idoleVie.Value == true)
        {
            idoleDeVie.SetActive(false);
        }
        if (idolebob.Value == true)
        {
            idoleBob.SetActive(false);
        }
        if (idolepoulpe.Value == true)
        {
            idolePoulpe.SetActive(false);
        }
        if (idolesquelette.Value == true)
        {
            idoleSquelette.SetActive(false);
        }
        if (idolebandit.Value == true)
        {
            idoleBandit.SetActive(false);
        }
        if (idoleCount.Value >= 4 && idoleLuxureSup.Value == false)
        {
            idoleDeLuxureSup.SetActive(true);
        }
        else if (idoleCount.Value < 4 || idoleLuxureSup.Value == true)
        {
            idoleDeLuxureSup.SetActive(false);
        }
        if (idoleCount.Value == 4)
        {
            idoleDeDoreeSup.SetActive(true);
        }
        else
        {
            idoleDeDoreeSup.SetActive(false);
        }
        if (idoleCount.Value >= 4 && idoleForceSup.Value == false)
        {
            idoleDeForceSup.SetActive(true);
        }
        else if (idoleCount.Value < 4 || idoleForceSup.Value == true)
        {
            idoleDeForceSup.SetActive(false);
        }
        if (idoleCount.Value >= 4 && idoleVieSup.Value == false)
        {
            idoleDeVieSup.SetActive(true);
        }
        else if (idoleCount.Value < 4 || idoleVieSup.Value == true)
        {
            idoleDeVieSup.SetActive(false);
        }
        yield return new WaitForSeconds(0.1f);
    }
    /// <summary>
    /// Each call starts an independent coroutine. With calls at 0 s and 1 s, the first coroutine
    /// hides the warning at 1.5 s even though the second would keep it until 2.5 s.
    /// </summary>
    IEnumerator Warning()
    {
        warning.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        warning.SetActive(false);
    }

    /// <summary>
    /// Same timing as `Warning`, for `warningFull`; overlapping calls likewise end the display at
    /// the earliest finish.
    /// </summary>
    IEnumerator WarningFull()
    {
        warningFull.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        warningFull.SetActive(false);
    }
}
