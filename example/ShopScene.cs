// The shop scene built in code: ResourceManager with its SaveSystem, three robots, and the
// ShopManager with its UI.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopScene : SceneBuilder
{
    /// <summary>
    /// Scout, Brute and Sniper, in this order; ResourceManager and ShopManager both get this same
    /// array.
    /// </summary>
    public readonly PlayerSO[] robots = new PlayerSO[3];
    public ResourceManager resources;
    public ShopManager shop;

    public ShopScene(int currency = 250)
    {
        string[] names = { "Scout", "Brute", "Sniper" };
        for (int i = 0; i < robots.Length; i++)
        {
            GameObject model = Engine.Prefab(names[i] + "Model");
            model.AddComponent<Animator>();
            robots[i] = ScriptableObject.CreateInstance<PlayerSO>();
            robots[i].name = robots[i]._name = names[i];
            robots[i].description = "Robot";
            robots[i].shortDesc = names[i] + " robot";
            // Robot i costs 100 times i and has 2 + i in each stat: Scout costs 0 with stats of 2,
            // Brute 100 with 3, and Sniper 200 with 4.
            robots[i].cost = i * 100;
            robots[i].speed = robots[i].damage = robots[i].health = 2 + i;
            robots[i].purchaseNo = i;
            robots[i].trialReset = 60f;
            robots[i].shopPrefab = model;
        }
        // Scout starts equipped, bought, and set as both equippedC and oldPrimary; Sniper starts
        // locked.
        robots[0].equipped = true;
        robots[2].locked = true;
        GameObject manager = Make("ResourceManager");
        manager.AddComponent<SaveSystem>();
        resources = Add<ResourceManager>(manager, "boughtC", new List<PlayerSO> { robots[0] }, "equippedC", robots[0],
            "oldPrimary", robots[0], "currency", currency, "robots", robots);
        Transform ui = Make("UI").transform;
        // The stat maxima of 4 equal Sniper's stats.
        shop = Add<ShopManager>(Make("ShopManager"), "characters", robots, "maxSpeed", 4f, "maxDamage", 4f, "maxHealth", 4f,
            "characterPosG", Make("CharacterPos").transform);
        // TrimStart drops the underscore, so the _name field gets a Text named "name", which
        // Program reads through Text("name").
        foreach (string name in new[] { "_name", "description", "cost", "coins" }) Engine.Set(shop, name, MakeText(name.TrimStart('_'), ui));
        foreach (string name in new[] { "speed", "damage", "health" }) Engine.Set(shop, name, Make(name, ui).AddComponent<Image>());
        foreach (string name in new[] { "_lock", "rightButton", "leftButton", "buyButton", "equipButton", "equipPanel", "equippedP",
            "equippedS", "trialButton", "inTrialButton", "errorPanel", "buyFullGameText" })
        {
            // These controls all start hidden.
            Engine.Set(shop, name, Make(name, ui, false));
        }
        Load();
    }
}
