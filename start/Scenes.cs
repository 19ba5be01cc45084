/*
 * Builds each of the four registered scenes in code from GameObjects, TextMeshPro texts, buttons,
 * 2D triggers and game components, and binds those components to shared ScriptableObject assets.
 * The constructor reads starting values of int, bool and string variables from the data file, and
 * Register pairs each scene path with its build method. Add<T> wires a component by reflection:
 * its variable references and GameEvent fields take the shared asset of the same name, or of the
 * name given for that field. GameEvents are made on first request and kept, so every scene that
 * raises or listens on one name uses the same event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ScriptableObjectArchitecture;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The build's scenes, each built in code as its scene file would hold it, and the shared assets
/// (variables and GameEvents) that their components are bound to, made once for the whole run.
/// </summary>
public class Scenes
{
    /// <summary>
    /// Every shared asset by name, whatever its type; one name holds one asset, and a later Make
    /// with the same name replaces the earlier one.
    /// </summary>
    private readonly Dictionary<string, ScriptableObject> _assets = new Dictionary<string, ScriptableObject>();

    /// <summary>
    /// The data file shipped beside the start.
    /// </summary>
    public static string DataFile => Path.Combine(AppContext.BaseDirectory, "GameData.txt");

    /// <summary>
    /// Makes the shared variables with the starting values of the data file (lines "type name value").
    /// </summary>
    public Scenes(string dataFile)
    {
        // Each line splits into at most three parts, so a string value keeps its spaces: "string
        // greeting hello world" gives greeting = "hello world". Lines starting with # or with
        // fewer than three parts are skipped, as are unknown types; int.Parse and bool.Parse throw
        // on a bad value and the exception leaves the constructor.
        foreach (var line in File.ReadAllLines(dataFile))
        {
            var parts = line.Split(' ', 3);
            if (line.StartsWith("#") || parts.Length < 3)
            {
                continue;
            }
            switch (parts[0])
            {
                case "int":
                    Make<IntVariable>(parts[1]).Value = int.Parse(parts[2]);
                    break;
                case "bool":
                    Make<BoolVariable>(parts[1]).Value = bool.Parse(parts[2]);
                    break;
                case "string":
                    Make<StringVariable>(parts[1]).Value = parts[2];
                    break;
            }
        }
    }

    private T Make<T>(string name) where T : ScriptableObject
    {
        var asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        _assets[name] = asset;
        return asset;
    }

    /// <summary>
    /// The shared asset of that name; a GameEvent is made the first time it is asked for.
    /// </summary>
    public T Get<T>(string name) where T : ScriptableObject
    {
        // Only an untyped GameEvent is made on demand; a missing variable throws
        // KeyNotFoundException, and an asset of another type stored under the name fails the cast.
        if (!_assets.ContainsKey(name) && typeof(T) == typeof(GameEvent))
        {
            Make<GameEvent>(name);
        }
        return _assets.TryGetValue(name, out var asset) ? (T)asset : throw new KeyNotFoundException("No shared asset " + name);
    }

    public void Register()
    {
        // Each scene path is paired with the method that builds that scene.
        SceneManager.RegisterScene("Assets/Scenes/Intro.unity", Intro);
        SceneManager.RegisterScene("Assets/Scenes/Menu.unity", Menu);
        SceneManager.RegisterScene("Assets/Scenes/Lobby.unity", Lobby);
        SceneManager.RegisterScene("Assets/Scenes/Fight.unity", Fight);
    }

    // MARK: scenes

    private void Intro()
    {
        var logo = new GameObject("IntroLogo");
        logo.AddComponent<VideoPlayer>().clip = new VideoClip(3);
        logo.AddComponent<IntroLogo>();
    }

    private void Menu()
    {
        var records = Add<HighScore>(new GameObject("HighScore"));
        records.affiBoss = Text("BossRecord", string.Empty);
        records.affiBandit = Text("BanditRecord", string.Empty);

        var buttons = new GameObject("Buttons").AddComponent<BoutonPlay>();
        var play = UIButton("Play", "Jouer");
        play.onClick.AddListener(buttons.traitebutton);
        UIButton("Quit", "Quitter").onClick.AddListener(buttons.Quitter);
        // The help text is built inactive and only its GameObject is handed to OnMousePassing on
        // the Play button.
        play.gameObject.AddComponent<OnMousePassing>().message = Text("PlayHelp", "Parcourez la route : soignez-vous, achetez chez le marchand, battez les bandits.", null, false).gameObject;

        Avatar(0f);

        // All twelve icons are built inactive through Icon, so Look and Report show none of them
        // until something activates them.
        var idols = Add<Activated>(new GameObject("Idols"));
        idols.IdoleDoree = Icon("IconDoree", "Idole doree");
        idols.IdoleDoreeSup = Icon("IconDoreeSup", "Idole doree +");
        idols.IdoleDeLuxure = Icon("IconLuxure", "Idole de luxure");
        idols.IdoleDeLuxureSup = Icon("IconLuxureSup", "Idole de luxure +");
        idols.IdoleDeVie = Icon("IconVie", "Idole de vie");
        idols.IdoleDeVieSup = Icon("IconVieSup", "Idole de vie +");
        idols.IdoleDeForce = Icon("IconForce", "Idole de force");
        idols.IdoleDeForceSup = Icon("IconForceSup", "Idole de force +");
        idols.Idolebob = Icon("IconBob", "Idole de Bob");
        idols.Idolepoulpe = Icon("IconPoulpe", "Idole du poulpe");
        idols.Idolesquelette = Icon("IconSquelette", "Idole du squelette");
        idols.Idolebandit = Icon("IconBandit", "Idole du bandit");
    }

    private void Lobby()
    {
        // Layout along x: heal spot at -4, avatar at 0, merchant at 4, road ends at -8.5 and 8.5;
        // the tags Heal and Dialogue mark the two spots.
        var avatar = Avatar(0f);
        Trigger("HealSpot", -4f).tag = "Heal";
        var merchant = Trigger("Merchant", 4f);
        merchant.tag = "Dialogue";
        avatar.marchand = merchant.AddComponent<Animator>();
        avatar.eTexte = Text("EPrompt", "Appuyez sur E pour parler au marchand");
        avatar.bulleDialogue = Text("SpeechBubble", "Bienvenue, voyageur ! Voyez mes articles.").gameObject;

        Label("Coins", "piecesText");
        Label("BossShards", "piecesTextBoss");
        // Given pairs rename bindings: the field currentPV is bound to the variable
        // avatarCurrentPV and maxHP to avatarMaxPV, while other reference fields keep their own
        // names.
        var life = Add<UpdateLifeAvatarUI>(new GameObject("LifeLabels"), ("currentPV", "avatarCurrentPV"), ("maxHP", "avatarMaxPV"));
        life.currentPVText = Text("HP", string.Empty);
        life.maxHPText = Text("MaxHP", string.Empty);
        var damage = Add<UpdateDamageUI>(new GameObject("DamageLabels"));
        damage.swordDamageText = Text("SwordDamage", string.Empty);
        damage.pistolDamageText = Text("PistolDamage", string.Empty);
        damage.petitCanonDamageText = Text("CannonBall20Damage", string.Empty);
        damage.grosCanonText = Text("CannonBall40Damage", string.Empty);
        damage.healPotionText = Text("PotionHeal", string.Empty);
        avatar.shop = Shop(damage);

        // Both road ends raise the same _goFight event, and the one FightLoader listener turns it
        // into loading Fight.
        Add<OnTriggerEventRaise>(Trigger("RoadEndLeft", -8.5f), ("collisionEvent", "_goFight"));
        Add<OnTriggerEventRaise>(Trigger("RoadEndRight", 8.5f), ("collisionEvent", "_goFight"));
        Listen(new GameObject("FightLoader"), "_goFight", () => SceneManager.LoadScene("Fight"));
    }

    private GameObject Shop(UpdateDamageUI damageLabels)
    {
        var panel = new GameObject("Shop");
        // The panel is deactivated before anything is added under it, so the whole shop starts
        // hidden.
        panel.SetActive(false);
        var shop = Add<Shop>(panel, ("healingPotion", "usablePotion"), ("littleCanon", "usableCanonBall20"), ("bigCanon", "usableCanonBall40"));
        // Prices must be set before the Offer calls below, which copy each price into its button
        // label once; changing a price later does not relabel the button.
        shop.bonusPrice1 = 20;
        shop.bonusPrice2 = 15;
        shop.bonusPrice3 = 15;
        shop.bonusPrice4 = 40;
        shop.bonusPrice5 = 40;
        shop.bonusPrice6 = 40;
        shop.bonusPrice7 = 40;
        shop.bonusPrice8 = 10;
        shop.bonusPrice9 = 10;
        shop.bonusPrice10 = 20;
        shop.bonusPrice11 = 80;
        shop.bonusPrice12 = 80;
        shop.bonusPrice13 = 80;
        shop.bonusPrice14 = 80;
        shop.bonusPrice15 = 1;
        shop.bonusPrice16 = 1;
        shop.bonusPrice17 = 1;
        shop.bonusPrice18 = 1;
        shop.bonusPrice19 = 1;
        shop.warning = Text("Warning", "Pas assez pour cet achat !", panel, false).gameObject;
        shop.warningFull = Text("WarningFull", "Vous en avez deja un !", panel, false).gameObject;
        UIButton("Close", "Fermer", panel).onClick.AddListener(shop.CloseShop);

        // Three pages share one panel: consumables start active, the idol and boss-shard pages
        // start inactive, and the page buttons call the shop's page switches.
        var page = shop.consummableShop = Child("Consumables", panel);
        // Each offer button gets its BonusNManagement method first and the UpdateDamage refresh of
        // the Lobby damage labels second.
        Offer("BuyPistol", "Pistolet / +4 degats", shop.bonusPrice1, page, shop.Bonus1Management, damageLabels);
        Offer("BuyLife", "+15 PV max", shop.bonusPrice2, page, shop.Bonus2Management, damageLabels);
        Offer("BuySword", "+3 degats d'epee", shop.bonusPrice3, page, shop.Bonus3Management, damageLabels);
        Offer("BuyPotion", "Potion de soin", shop.bonusPrice8, page, shop.Bonus8Management, damageLabels);
        Offer("BuyCannonBall20", "Boulet de 20", shop.bonusPrice9, page, shop.Bonus9Management, damageLabels);
        Offer("BuyCannonBall40", "Boulet de 40", shop.bonusPrice10, page, shop.Bonus10Management, damageLabels);
        UIButton("ToIdols", "Idoles", page).onClick.AddListener(shop.ChangePagetoIdole);
        UIButton("ToBossShards", "Eclats de boss", page).onClick.AddListener(shop.ChangePagetoBossShard);

        page = shop.idoleShop = Child("IdolOffers", panel, false);
        shop.idoleDeLuxure = Offer("BuyIdolLuxure", "Idole de luxure", shop.bonusPrice4, page, shop.Bonus4Management, damageLabels);
        shop.idoleDeDoree = Offer("BuyIdolDoree", "Idole doree", shop.bonusPrice5, page, shop.Bonus5Management, damageLabels);
        shop.idoleDeVie = Offer("BuyIdolVie", "Idole de vie", shop.bonusPrice6, page, shop.Bonus6Management, damageLabels);
        shop.idoleDeForce = Offer("BuyIdolForce", "Idole de force", shop.bonusPrice7, page, shop.Bonus7Management, damageLabels);
        shop.idoleDeLuxureSup = Offer("BuyIdolLuxureSup", "Idole de luxure +", shop.bonusPrice11, page, shop.Bonus11Management, damageLabels);
        shop.idoleDeDoreeSup = Offer("BuyIdolDoreeSup", "Idole doree +", shop.bonusPrice12, page, shop.Bonus12Management, damageLabels);
        shop.idoleDeForceSup = Offer("BuyIdolForceSup", "Idole de force +", shop.bonusPrice13, page, shop.Bonus13Management, damageLabels);
        shop.idoleDeVieSup = Offer("BuyIdolVieSup", "Idole de vie +", shop.bonusPrice14, page, shop.Bonus14Management, damageLabels);
        UIButton("IdolsBack", "Retour", page).onClick.AddListener(shop.ChangePagetoConsummable);

        page = shop.bossShardShop = Child("BossShardOffers", panel, false);
        shop.idoleBandit = Offer("BuyIdolBandit", "Idole du bandit", shop.bonusPrice15, page, shop.Bonus15Management, damageLabels);
        shop.idoleBob = Offer("BuyIdolBob", "Idole de Bob", shop.bonusPrice16, page, shop.Bonus16Management, damageLabels);
        shop.idolePoulpe = Offer("BuyIdolPoulpe", "Idole du poulpe", shop.bonusPrice17, page, shop.Bonus17Management, damageLabels);
        shop.idoleSquelette = Offer("BuyIdolSquelette", "Idole du squelette", shop.bonusPrice18, page, shop.Bonus18Management, damageLabels);
        // The one boss-shard offer not stored on a shop field.
        Offer("ShardsToCoins", "100 pieces", shop.bonusPrice19, page, shop.Bonus19Management, damageLabels);
        UIButton("ShardsBack", "Retour", page).onClick.AddListener(shop.ChangePagetoConsummableBack);
        return panel;
    }

    private void Fight()
    {
        var battle = new GameObject("BattleSystem");
        // The field tentacle is bound to the shared idolepoulpe asset instead of one named
        // tentacle.
        var system = Add<BattleSystem>(battle, ("tentacle", "idolepoulpe"));
        var avatar = Avatar(-4f);
        avatar.battlesystem = battle;
        system.avatar = avatar.gameObject;
        system.avataranim = avatar.GetComponent<Animator>();
        // The bandit starts active at level 1 and the boss inactive at level 5.
        system.bandito = Enemy("Bandit", "Bandit", 1, true);
        system.bossBandit = Enemy("Boss", "Chef des bandits", 5, false);
        system.banditAnim = system.bandito.GetComponent<Animator>();
        system.bossBanditAnim = system.bossBandit.GetComponent<Animator>();
        system.animators.Add(new RuntimeAnimatorController());
        system.animatorsBoss.Add(new RuntimeAnimatorController());
        system.fightinfo = Text("FightInfo", string.Empty);
        system.gameOver = Text("GameOver", "Game Over", null, false).gameObject;
        Label("Coins", "piecesText");

        // ATH holds both HUDs and the action buttons; the pistol button starts inactive.
        var hud = system.ATH = new GameObject("ATH");
        system.avatarATH = Hud("Avatar", "Heros", hud);
        system.ennemiATH = Hud("Enemy", string.Empty, hud);
        UIButton("Sword", "Epee", hud).onClick.AddListener(system.OnAttackButton);
        var pistol = UIButton("Pistol", "Pistolet", hud, false);
        pistol.onClick.AddListener(system.OnAttackPistolButton);
        system.pistolAttack = pistol.gameObject;

        // One Explosion animator is shared by both cannonball buttons.
        var explosion = new GameObject("Explosion").AddComponent<Animator>();
        var potion = UIButton("Potion", "Potion de soin", hud);
        var heal = Add<Heal>(potion.gameObject, ("avatarCurrentHP", "avatarCurrentPV"), ("avatarMaxHP", "avatarMaxPV"));
        var usablePotion = Add<Usable>(potion.gameObject);
        potion.onClick.AddListener(heal.Healing);
        var ball20 = UIButton("CannonBall20", "Boulet de 20", hud);
        // A given string names the asset for a variable reference field such as damage (here
        // damage20); for a field of any other type the given value, string or not, is stored as
        // is, as with the explosion animator.
        var damage20 = Add<Damage>(ball20.gameObject, ("damage", "damage20"), ("damageObjectAnimation", explosion), ("animationName", "Explosion"));
        var usableBall20 = Add<UsableCanonBall20>(ball20.gameObject);
        ball20.onClick.AddListener(damage20.DamageEnemmy);
        var ball40 = UIButton("CannonBall40", "Boulet de 40", hud);
        var damage40 = Add<Damage40>(ball40.gameObject, ("damage", "damage40"), ("damageObjectAnimation", explosion), ("animationName", "Explosion"));
        var usableBall40 = Add<UsableCanonBall40>(ball40.gameObject);
        ball40.onClick.AddListener(damage40.DamageEnemmy);

        system.Potion = Drop("PotionDrop", "Potion a ramasser", usablePotion.usablePotionTrue);
        system.CanonBall20 = Drop("CannonBall20Drop", "Boulet de 20 a ramasser", usableBall20.usableCanonBall20True);
        system.CanonBall40 = Drop("CannonBall40Drop", "Boulet de 40 a ramasser", usableBall40.usableCanonBall40True);
        var money = UIButton("MoneyBonus", "Bourse de pieces");
        var bonus = Add<Money_Bonus>(money.gameObject);
        bonus.Money_bonus = money.gameObject;
        money.onClick.AddListener(bonus.MoneyBonus);
        system.Money_Bonus = money.gameObject;

        // All fight listeners sit on BattleSystem: _updateATH and _deathEnemy call BattleSystem,
        // _deathAvatar returns to Menu, and _leaveFight, raised by the Exit trigger at 8.5,
        // returns to Lobby.
        Listen(battle, "_updateATH", system.UpdateATHListenner);
        Listen(battle, "_deathEnemy", system.DeathEventListenner);
        Listen(battle, "_deathAvatar", () => SceneManager.LoadScene("Menu"));
        Add<OnTriggerEventRaise>(Trigger("Exit", 8.5f), ("collisionEvent", "_leaveFight"));
        Listen(battle, "_leaveFight", () => SceneManager.LoadScene("Lobby"));
    }

    // MARK: parts

    /// <summary>
    /// The hero with its animator, collider and the six road signs.
    /// </summary>
    private MoveAvatar Avatar(float x)
    {
        // Add<MoveAvatar> binds the avatar's variable and event fields; Lobby later sets its
        // merchant, dialogue and shop fields, and Fight links it to the battle system. The six
        // signs are root texts that start active.
        var go = new GameObject("Avatar");
        go.transform.position = new Vector3(x, 0f, 0f);
        go.AddComponent<Animator>();
        go.AddComponent<BoxCollider2D>();
        var avatar = Add<MoveAvatar>(go);
        avatar.avatarlvl = 1;
        avatar.panneauSoinLeft = Text("SignHealLeft", "<- Soin").gameObject;
        avatar.panneauMarchandLeft = Text("SignMerchantLeft", "<- Marchand").gameObject;
        avatar.panneauFightLeft = Text("SignFightLeft", "<- Combat").gameObject;
        avatar.panneauSoinRight = Text("SignHealRight", "Soin ->").gameObject;
        avatar.panneauMarchandRight = Text("SignMerchantRight", "Marchand ->").gameObject;
        avatar.panneauFightRight = Text("SignFightRight", "Combat ->").gameObject;
        return avatar;
    }

    private GameObject Enemy(string name, string enemyName, int level, bool active)
    {
        var go = new GameObject(name);
        go.AddComponent<Animator>();
        // Both enemies bind maxPV to the one shared banditMaxHP variable.
        var enemy = Add<Ennemi>(go, ("maxPV", "banditMaxHP"));
        enemy.enneminame = enemyName;
        enemy.ennemilvl = level;
        go.SetActive(active);
        return go;
    }

    private BattleATH Hud(string name, string title, GameObject parent)
    {
        // Each HUD is a child of the given parent, with name, level and HP slider as its own
        // children, so Report prints the slider as value/max.
        var hud = Add<BattleATH>(Child(name + "HUD", parent));
        hud.nameText = Text(name + "Name", title, hud.gameObject);
        hud.levelText = Text(name + "Level", string.Empty, hud.gameObject);
        hud.Pvbarre = Child(name + "HP", hud.gameObject).AddComponent<Slider>();
        return hud;
    }

    /// <summary>
    /// A coin label that UpdateText refreshes on _updateText.
    /// </summary>
    private void Label(string name, string variable)
    {
        // The initial text is the variable's value when the scene is built.
        var text = Text(name, Get<StringVariable>(variable).Value);
        var label = Add<UpdateText>(text.gameObject, ("piecesText", variable));
        Listen(text.gameObject, "_updateText", label.UpdateTextUI);
    }

    private GameObject Offer(string name, string label, int price, GameObject page, UnityAction buy, UpdateDamageUI damageLabels)
    {
        // The label holds the price fixed at build time, e.g. "Potion de soin : 10".
        var button = UIButton(name, label + " : " + price, page);
        button.onClick.AddListener(buy);
        button.onClick.AddListener(damageLabels.UpdateDamage);
        return button.gameObject;
    }

    /// <summary>
    /// A loot button, hidden until the fight is won; picking it up hides it.
    /// </summary>
    private GameObject Drop(string name, string label, UnityAction take)
    {
        var button = UIButton(name, label, null, false);
        button.onClick.AddListener(take);
        // The take action is added before the Dissapearing response, so it comes first in the
        // button's listener list.
        button.onClick.AddListener(button.gameObject.AddComponent<Dissapearing>().DisappearOnRaise);
        return button.gameObject;
    }

    private static GameObject Icon(string name, string label)
    {
        return Text(name, label, null, false).gameObject;
    }

    private static GameObject Child(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at scene root, where Report and Look start their search.
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        // An inactive object is skipped by Report and Look together with its children.
        go.SetActive(active);
        return go;
    }

    private static TMP_Text Text(string name, string text, GameObject parent = null, bool active = true)
    {
        // Every text is a TextMeshProUGUI on its own new object, so the object name is what Report
        // and Look print before the text.
        var label = Child(name, parent, active).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A button whose label is its own text.
    /// </summary>
    private static Button UIButton(string name, string label, GameObject parent = null, bool active = true)
    {
        // Text and Button share one object, so the click command finds it by the same name Report
        // prints.
        var button = Text(name, label, parent, active).gameObject.AddComponent<Button>();
        return button;
    }

    private static GameObject Trigger(string name, float x)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, 0f, 0f);
        // Look prints this x for any object with a 2D collider.
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        return go;
    }

    private void Listen(GameObject go, string gameEvent, UnityAction response)
    {
        var listener = go.AddComponent<GameEventListener>();
        // Get makes the event on first use, so a listener may be set up before anything that
        // raises it.
        listener.Event = Get<GameEvent>(gameEvent);
        listener.Response.AddListener(response);
    }

    /// <summary>
    /// Adds a component and binds each of its reference and GameEvent fields to the shared asset of
    /// the same name, or of the name given for that field; other given fields get the given value.
    /// </summary>
    private T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        var component = go.AddComponent<T>();
        // GetFields with NonPublic returns private fields declared on T itself, not private fields
        // of base classes, so only those and inherited non-private fields are bound.
        foreach (var field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            // A field with no given entry gets the default tuple, whose field is null; a given
            // value that is not a string leaves the asset name as the field's own name.
            var given = fields.FirstOrDefault(f => f.field == field.Name);
            var name = given.value as string ?? field.Name;
            // Reference fields turn off their constant and point at the shared variable; Get
            // throws if the data file made no variable of that name, so each such field of a built
            // component needs a matching line.
            if (field.FieldType == typeof(IntReference))
            {
                field.SetValue(component, new IntReference { UseConstant = false, Variable = Get<IntVariable>(name) });
            }
            else if (field.FieldType == typeof(BoolReference))
            {
                field.SetValue(component, new BoolReference { UseConstant = false, Variable = Get<BoolVariable>(name) });
            }
            else if (field.FieldType == typeof(StringReference))
            {
                field.SetValue(component, new StringReference { UseConstant = false, Variable = Get<StringVariable>(name) });
            }
            else if (field.FieldType == typeof(GameEvent))
            {
                // Event fields always find an event, since a missing GameEvent is created.
                field.SetValue(component, Get<GameEvent>(name));
            }
            else if (given.field != null)
            {
                // Any other field changes only when given; the value must fit the field type or
                // SetValue throws.
                field.SetValue(component, given.value);
            }
        }
        return component;
    }
}
