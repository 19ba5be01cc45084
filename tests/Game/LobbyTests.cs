/*
 * Drives the Lobby and Menu scenes through text commands, then checks the avatar, signs, heal
 * spot, merchant and shop. It reads game objects, animator flags and the shared Int and Bool
 * variables. Each test sets its starting variables before Load, issues commands with Do, and
 * inspects either the text Do returns or the scene afterwards. OpenShop bundles the walk, key
 * press and wait that the shop tests below it share, so those tests start on the first shop page
 * with a chosen coin count.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class LobbyTests : GameTest
    {
        /// <summary>
        /// The Lobby should show exactly one name from each of these lists and the Menu none; a
        /// sign that is not shown makes Find return null.
        /// </summary>
        private static readonly string[] LeftSigns = { "SignHealLeft", "SignMerchantLeft", "SignFightLeft" };
        private static readonly string[] RightSigns = { "SignHealRight", "SignMerchantRight", "SignFightRight" };

        /// <summary>
        /// Read fresh on each access, so every assertion sees the avatar's position after the
        /// latest command.
        /// </summary>
        private static float X => Find("Avatar").transform.position.x;

        private static Animator AvatarAnimator => Find("Avatar").GetComponent<Animator>();

        [Fact]
        public void AvatarWalksAtItsSpeedAndShowsOneSignPerSide()
        {
            Load("Lobby");

            Do("walk left 0.5");

            // Half a second of walking left puts the avatar at -2.5, compared to three decimal
            // places.
            Assert.Equal(-2.5f, X, 3);
            Assert.True(AvatarAnimator.GetBool("isWalking"));
            Assert.True(AvatarAnimator.GetBool("isFacingLeft"));
            // Assert.Single with a predicate needs exactly one present sign per side, so zero or
            // two would fail.
            Assert.Single(LeftSigns, sign => Find(sign) != null);
            Assert.Single(RightSigns, sign => Find(sign) != null);
            // A zero-length wait lets one frame pass with no input, after which the walking flag
            // must be clear.
            Do("wait 0");
            Assert.False(AvatarAnimator.GetBool("isWalking"));
        }

        [Fact]
        public void MenuShowsNoSignAndTheRoadStopsAtEight()
        {
            Load("Menu");

            // After two seconds of walking right the avatar rests at exactly 8, where the Menu's
            // road ends.
            Do("walk right 2");

            Assert.Equal(8f, X, 3);
            Assert.All(LeftSigns.Concat(RightSigns), sign => Assert.Null(Find(sign)));
        }

        [Fact]
        public void RoadEndLeadsToTheFightWhereTheAvatarWaitsForTheWin()
        {
            Load("Lobby");

            // Two seconds left reaches the road's end, and that command's output must report the
            // switch to the Fight scene.
            Assert.Contains("[scene] Fight", Do("walk left 2"));
            // In the Fight scene a second of walking right leaves the avatar at -4, so it does not
            // move there.
            Do("walk right 1");
            Assert.Equal(-4f, X, 3);
        }

        [Fact]
        public void HealSpotRestoresFullHealth()
        {
            // Set before Load so the avatar enters the Lobby at 40 health; 0.8 s to the left
            // reaches the heal spot, which reports HP: 100.
            Int("avatarCurrentPV").Value = 40;
            Load("Lobby");

            Assert.Contains("HP: 100", Do("walk left 0.8"));
        }

        [Fact]
        public void MerchantTalksOnEThenOpensTheShopOncePerScene()
        {
            Load("Lobby");
            var merchant = Find("Merchant").GetComponent<Animator>();

            // Walking right for 0.8 s reaches the merchant, and the E prompt appears in the
            // command output.
            Assert.Contains("EPrompt: ", Do("walk right 0.8"));
            Do("key E");
            Assert.True(merchant.GetBool("isInteracting"));
            Assert.NotNull(Find("SpeechBubble"));
            Assert.Null(Find("Shop"));
            // The bubble stays up for 1.5 s, and then the shop replaces it.
            Do("wait 1.5");
            Assert.NotNull(Find("Shop"));
            Assert.Null(Find("SpeechBubble"));

            // After the shop closes and the avatar steps away, the merchant stops interacting;
            // walking back no longer brings up the prompt, so the talk is offered once per scene
            // load.
            Do("click Close", "walk left 0.5");
            Assert.False(merchant.GetBool("isInteracting"));
            Assert.DoesNotContain("EPrompt", Do("walk right 0.5"));
        }

        [Fact]
        public void LeavingTheMerchantHidesThePromptAndTheBubble()
        {
            Load("Lobby");

            // Pressing E and leaving before the shop opens must remove the bubble and disable the
            // prompt text, which Find still returns.
            Do("walk right 0.8", "key E", "walk left 0.5");

            Assert.Null(Find("SpeechBubble"));
            Assert.False(Find("EPrompt").GetComponent<TMPro.TMP_Text>().enabled);
        }

        /// <summary>
        /// Sets the coin count before Load, then walks to the merchant, presses E and waits out the
        /// 1.5 s bubble, so the shop is open on its first page.
        /// </summary>
        private void OpenShop(int coins)
        {
            Int("pieceCounter").Value = coins;
            Load("Lobby");
            Do("walk right 0.8", "key E", "wait 1.5");
        }

        [Fact]
        public void BuyingChargesTheCoinsAndRefusingChargesNothing()
        {
            OpenShop(30);

            // From 30 coins the pistol leaves 10, so it costs 20 here, and it unlocks the second
            // attack.
            Assert.Contains("Coins: 10", Do("click BuyPistol"));
            Assert.True(Bool("secondAttack").Value);
            // With 10 coins the sword purchase warns and changes neither the coins nor the sword
            // damage of 10.
            Assert.Contains("Warning: ", Do("click BuySword"));
            Assert.Equal(10, Int("pieceCounter").Value);
            Assert.Equal(10, Int("swordDamage").Value);
            // The warning hides itself after 1.5 s.
            Assert.Contains("Warning hidden", Do("wait 1.5"));

            // The potion takes the last 10 coins and makes the potion usable.
            Do("click BuyPotion");
            Assert.Equal(0, Int("pieceCounter").Value);
            Assert.True(Bool("usablePotion").Value);
        }

        [Fact]
        public void RepeatedPistolAndStatPurchasesAddTheirBonuses()
        {
            // With the second attack already owned and these bonuses, the three purchases from 100
            // coins leave 50 coins, pistol damage 20 and sword damage 13. Life adds 20 to both
            // maximum health (100 to 120) and current health (50 to 70).
            Bool("secondAttack").Value = true;
            Int("bonusMarchantPistol").Value = 2;
            Int("BonusMarchantVie").Value = 5;
            Int("avatarCurrentPV").Value = 50;
            OpenShop(100);

            Assert.Contains("PistolDamage: 20", Do("click BuyPistol"));
            Assert.Contains("SwordDamage: 13", Do("click BuySword"));
            Do("click BuyLife");

            Assert.Equal(120, Int("avatarMaxPV").Value);
            Assert.Equal(70, Int("avatarCurrentPV").Value);
            Assert.Equal(50, Int("pieceCounter").Value);
        }

        [Fact]
        public void AnOwnedConsumableShowsTheFullWarning()
        {
            // Because a cannonball is already owned, the shop refuses another with the full
            // warning and keeps all 30 coins.
            Bool("usableCanonBall40").Value = true;
            OpenShop(30);

            Assert.Contains("WarningFull: ", Do("click BuyCannonBall40"));
            Assert.Equal(30, Int("pieceCounter").Value);
        }

        [Fact]
        public void TheFourthIdolUnlocksTheUpgradedOffers()
        {
            // Three idols owned and a count of 3 set the state just before the fourth: owned idols
            // have no buy button and the upgraded offers stay hidden.
            Bool("idoleDoree").Value = true;
            Bool("idoleVie").Value = true;
            Bool("idoleForce").Value = true;
            Int("idoleCount").Value = 3;
            OpenShop(200);

            Do("click ToIdols");
            Assert.Null(Find("BuyIdolDoree"));
            Assert.Null(Find("BuyIdolLuxureSup"));
            // The fourth purchase removes its own button and reveals the upgraded offers for the
            // other idols.
            Do("click BuyIdolLuxure");
            Assert.Null(Find("BuyIdolLuxure"));
            Assert.NotNull(Find("BuyIdolDoreeSup"));
            Assert.NotNull(Find("BuyIdolVieSup"));

            // Buying an upgrade resets the idol count to 0 and the Luxure upgrade stays hidden;
            // the two purchases together take 120 of the 200 coins.
            Do("click BuyIdolVieSup");
            Assert.True(Bool("idoleVieSup").Value);
            Assert.Equal(0, Int("idoleCount").Value);
            Assert.Null(Find("BuyIdolLuxureSup"));
            Assert.Equal(80, Int("pieceCounter").Value);
        }

        [Fact]
        public void BossShardsBuyIdolsAndCoins()
        {
            // Starts with two boss shards and no coins. An idol is bought with shards, and
            // conversion then leaves the shard counter at 0 and the coins at 100. After that the
            // second idol cannot be paid for and stays unowned.
            Int("pieceCounterBoss").Value = 2;
            OpenShop(0);

            Do("click ToBossShards", "click BuyIdolBob");
            Assert.True(Bool("idolebob").Value);
            Assert.Null(Find("BuyIdolBob"));
            Assert.Contains("BossShards: 0", Do("click ShardsToCoins"));
            Assert.Equal(100, Int("pieceCounter").Value);
            Assert.Contains("Warning: ", Do("click BuyIdolPoulpe"));
            Assert.False(Bool("idolepoulpe").Value);
        }

        [Fact]
        public void PagesSwitchAndTheShopCloses()
        {
            OpenShop(0);

            // Each page replaces the others: the consumables vanish on the idol page and come back
            // only through the back buttons.
            Do("click ToIdols");
            Assert.Null(Find("Consumables"));
            Do("click IdolsBack", "click ToBossShards");
            Assert.Null(Find("IdolOffers"));
            Assert.NotNull(Find("BossShardOffers"));
            Do("click ShardsBack");
            Assert.NotNull(Find("Consumables"));
            Assert.Null(Find("BossShardOffers"));

            // Closing from the first page removes the whole shop.
            Do("click Close");
            Assert.Null(Find("Shop"));
        }

        [Fact]
        public void LabelsShowCoinsHealthAndDamage()
        {
            // Set before Load, these values show on the labels at once, and the maximum health
            // label starts at 100.
            Int("swordDamage").Value = 33;
            Int("actualHeal").Value = 60;
            Load("Lobby");
            Assert.Equal("33", Text("SwordDamage"));
            Assert.Equal("60", Text("PotionHeal"));
            Assert.Equal("100", Text("MaxHP"));

            // Values changed after Load stay off the labels until _updateText is raised and a
            // frame passes, so the coin label still shows 30 here.
            Int("avatarCurrentPV").Value = 70;
            Int("avatarMaxPV").Value = 150;
            Scenes.Get<ScriptableObjectArchitecture.StringVariable>("piecesText").Value = "12";
            Assert.Equal("30", Text("Coins"));
            Scenes.Get<ScriptableObjectArchitecture.GameEvent>("_updateText").Raise();
            Do("wait 0");

            // The coin label takes the piecesText string, not the coin count, and the maximum
            // health label keeps 100 although avatarMaxPV is now 150.
            Assert.Equal("12", Text("Coins"));
            Assert.Equal("70", Text("HP"));
            Assert.Equal("100", Text("MaxHP"));
        }
    }
}
