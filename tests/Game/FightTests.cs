using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class FightTests : GameTest
    {
        private const int Tries = 200;

        private int Value(string name) => Int(name).Value;

        /// <summary>
        /// Loads the fight and waits out the 2 s setup.
        /// </summary>
        private void Fight()
        {
            Load("Fight");
            Assert.False(Bool("canAttack").Value);
            Do("wait 2.1");
            Assert.Equal(BattleState.PLAYERTURN, Battle.state);
        }

        [Fact]
        public void SwordWinPaysAndScalesTheBanditThenTheExitLeadsToTheLobby()
        {
            Int("swordDamage").Value = 30;
            Fight();

            Do("click Sword");
            Assert.Equal(0, Value("banditCurrentHP"));
            Assert.Equal("L'attaque fait mouche", Text("FightInfo"));
            Assert.Contains("Coins: 40", Do("wait 1"));

            Assert.Equal(BattleState.WON, Battle.state);
            Assert.Equal("Vous avez vaincu !", Text("FightInfo"));
            Assert.Equal(1, Value("nbWin"));
            Assert.Equal(1, Value("nbBanditWin"));
            Assert.Equal(32, Value("banditMaxHP"));
            Assert.Equal(9, Value("banditDamage"));
            Do("wait 0.5");
            Assert.Null(Find("ATH"));
            Assert.Contains("[scene] Lobby", Do("walk right 3"));
        }

        [Fact]
        public void BanditHitsOrMissesThenHandsTheTurnBack()
        {
            Fight();

            var printed = Do("click Sword", "wait 3.1");

            Assert.Equal(20, Value("banditCurrentHP"));
            Assert.Contains(Value("avatarCurrentPV"), new[] { 92, 100 });
            Assert.Equal(Value("avatarCurrentPV") == 100, printed.Contains("FightInfo: Bandit a rate !"));
            Assert.Contains("FightInfo: Bandit attaque !", printed);
            Assert.Equal(BattleState.PLAYERTURN, Battle.state);
        }

        [Fact]
        public void PistolHitsOrMissesAndAMissHandsTheTurnOverAfterOneSecond()
        {
            Bool("secondAttack").Value = true;
            Int("banditMaxHP").Value = 100000;
            Int("avatarCurrentPV").Value = 100000;
            Fight();

            for (int i = 0; i < Tries; i++)
            {
                int before = Value("banditCurrentHP");
                Do("click Pistol");
                if (Text("FightInfo") == "Vous avez rate !")
                {
                    Assert.Equal(before, Value("banditCurrentHP"));
                    Assert.False(Bool("canAttack").Value);
                    Do("wait 0.9");
                    Assert.Equal(BattleState.PLAYERTURN, Battle.state);
                    Do("wait 0.2");
                    Assert.Equal(BattleState.ENEMYTURN, Battle.state);
                    return;
                }
                Assert.Equal(before - 14, Value("banditCurrentHP"));
                Do("wait 3.1");
            }
            Assert.Fail("The pistol never missed");
        }

        [Fact]
        public void TentacleIdolHitsThenHeals()
        {
            Bool("idolepoulpe").Value = true;
            Int("avatarCurrentPV").Value = 50;
            Fight();

            Do("click Sword", "wait 1.9");
            Assert.Equal(15, Value("banditCurrentHP"));
            Assert.Equal("Tentacule fait mouche", Text("FightInfo"));
            Do("wait 1.8");
            Assert.Equal(55, Value("avatarCurrentPV"));
            Assert.Equal("Tentacule vous soigne", Text("FightInfo"));
        }

        [Theory]
        [InlineData(false, 45)]
        [InlineData(true, 40)]
        public void BossAtTwentyWinsIsFoughtAndPaysTheBossRewards(bool bob, int bossHP)
        {
            Int("nbWin").Value = 20;
            Bool("idolebob").Value = bob;
            Int("swordDamage").Value = 100;
            Fight();
            Assert.NotNull(Find("Boss"));
            Assert.Null(Find("Bandit"));
            Assert.Equal(bossHP, Value("banditMaxHP"));

            Do("click Sword", "wait 1");

            Assert.Equal(BattleState.WON, Battle.state);
            Assert.Equal(1, Value("nbBossWin"));
            Assert.Equal(0, Value("nbWin"));
            Assert.Equal(50, Value("pieceCounter"));
            Assert.Equal(1, Value("pieceCounterBoss"));
            Assert.Equal(1, Value("BonusBandit"));
            Assert.Equal(bossHP + 3, Value("banditMaxHP"));
            Assert.Equal(20, Value("bobDefense"));
        }

        [Fact]
        public void ForceIdolGrowsTheStatsEveryFourthTurnAndItsUpgradeAddsThunder()
        {
            Bool("idoleForce").Value = true;
            Bool("idoleForceSup").Value = true;
            Int("strenghtIdol").Value = 3;
            Fight();
            Assert.Equal(0, Value("strenghtIdol"));
            Assert.Equal(12, Value("swordDamage"));
            Assert.Equal(16, Value("pistolDamage"));
            Assert.Equal(105, Value("avatarMaxPV"));

            Do("click Sword");

            Assert.Equal(30 - 12 - 20, Value("banditCurrentHP"));
        }

        [Fact]
        public void IdolsAddToTheWinRewards()
        {
            Bool("idolebandit").Value = true;
            Bool("idoleDoree").Value = true;
            Bool("idolesquelette").Value = true;
            Bool("idoleVie").Value = true;
            Int("avatarCurrentPV").Value = 10;
            Int("swordDamage").Value = 100;
            Fight();

            Do("click Sword", "wait 1");

            Assert.Equal(50, Value("pieceCounter"));
            bool life = Value("avatarMaxPV") == 101;
            int buffs = (life ? 1 : 0) + (Value("swordDamage") == 101 ? 1 : 0) + (Value("pistolDamage") == 15 ? 1 : 0);
            Assert.Equal(1, buffs);
            Assert.Equal(life ? 56 : 55, Value("avatarCurrentPV"));
        }

        [Fact]
        public void VieSupRevivesOnceAtFullHealth()
        {
            Bool("idoleVieSup").Value = true;
            Int("avatarCurrentPV").Value = 1;
            Int("banditMaxHP").Value = 100000;
            Fight();

            for (int i = 0; i < Tries; i++)
            {
                Do("click Sword", "wait 3.1");
                if (!Bool("idoleVieSup").Value)
                {
                    Assert.Equal(100, Value("avatarCurrentPV"));
                    Assert.Equal(BattleState.PLAYERTURN, Battle.state);
                    return;
                }
                Assert.Equal(1, Value("avatarCurrentPV"));
            }
            Assert.Fail("The bandit never hit");
        }

        [Fact]
        public void LostFightSavesTheRecordsThatTheMenuShowsAlsoAfterARestart()
        {
            PlayerPrefs.SetInt("highBoss", 2);
            PlayerPrefs.Save();
            Int("nbBanditWin").Value = 3;
            Int("nbBossWin").Value = 1;
            Int("avatarCurrentPV").Value = 1;
            Int("banditMaxHP").Value = 100000;
            Fight();

            for (int i = 0; i < Tries && Battle.state != BattleState.LOST; i++)
            {
                Do("click Sword", "wait 3.1");
            }
            Assert.Equal("Vous avez peri !", Text("FightInfo"));
            Assert.Contains("GameOver: ", Do("wait 1"));
            Assert.Contains("[scene] Menu", Do("wait 3.5"));
            Assert.Equal("2", Text("BossRecord"));
            Assert.Equal("3", Text("BanditRecord"));

            Restart();
            Load("Menu");
            Assert.Equal("2", Text("BossRecord"));
            Assert.Equal("3", Text("BanditRecord"));
        }

        [Fact]
        public void PotionHealsOnlyOnThePlayersTurnTimesLuxure()
        {
            Bool("usablePotion").Value = true;
            Bool("idoleLuxure").Value = true;
            Int("avatarCurrentPV").Value = 20;
            Load("Fight");
            Assert.Equal(60, Value("actualHeal"));

            Do("click Potion");
            Assert.Equal(20, Value("avatarCurrentPV"));
            Do("wait 2.1");
            Assert.Contains("AvatarHP: 80/100", Do("click Potion"));

            Assert.Null(Find("Potion"));
            Assert.False(Bool("usablePotion").Value);
        }

        [Fact]
        public void CannonBallsHitOnTheTurnAndAKillEndsTheFight()
        {
            Bool("usableCanonBall20").Value = true;
            Bool("usableCanonBall40").Value = true;
            Fight();
            Assert.Null(Find("Potion"));

            Assert.Contains("EnemyHP: 10/30", Do("click CannonBall20"));
            Assert.Equal(BattleState.PLAYERTURN, Battle.state);
            Assert.Null(Find("CannonBall20"));
            Assert.False(Bool("usableCanonBall20").Value);
            Assert.Equal("Explosion", Find("Explosion").GetComponent<Animator>().currentState);

            Do("click CannonBall40", "wait 1");
            Assert.Equal(BattleState.WON, Battle.state);
        }

        [Fact]
        public void LuxureUpgradeMayGiveTheCannonBallBack()
        {
            Bool("idoleLuxure").Value = true;
            Bool("idoleLuxureSup").Value = true;
            Bool("usableCanonBall40").Value = true;
            Int("banditMaxHP").Value = 1000;
            Fight();
            Assert.Equal(80, Value("actualDamageBig"));

            Do("click CannonBall40");

            Assert.Equal(920, Value("banditCurrentHP"));
            Assert.Equal(Find("CannonBall40") != null, Bool("usableCanonBall40").Value);
        }

        [Fact]
        public void AWinMayDropALootThatIsPickedUp()
        {
            Int("swordDamage").Value = 1000;
            var drops = new[] { ("PotionDrop", "usablePotion"), ("CannonBall20Drop", "usableCanonBall20"), ("CannonBall40Drop", "usableCanonBall40"), ("MoneyBonus", "Bonus_True") };
            for (int i = 0; i < Tries; i++)
            {
                Fight();
                Do("click Sword", "wait 1");
                var shown = drops.Where(d => Find(d.Item1) != null).ToList();
                Assert.True(shown.Count <= 1);
                if (shown.Count == 1)
                {
                    var (drop, flag) = shown[0];
                    int coins = Value("pieceCounter");
                    Do("click " + drop);
                    Assert.Null(Find(drop));
                    Assert.Equal(drop != "MoneyBonus", Bool(flag).Value);
                    Assert.Equal(coins + (drop == "MoneyBonus" ? 25 : 0), Value("pieceCounter"));
                    return;
                }
            }
            Assert.Fail("Nothing ever dropped");
        }

        [Fact]
        public void MoneyBonusLeftOverAddsItsCoinsOnce()
        {
            Bool("Bonus_True").Value = true;
            Load("Fight");

            Assert.Contains("Coins: 55", Do("click MoneyBonus"));
            Assert.False(Bool("Bonus_True").Value);
            Load("Fight");
            Assert.Null(Find("MoneyBonus"));
        }
    }
}
