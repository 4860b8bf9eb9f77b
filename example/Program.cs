// The start: plays the engine's part for the level scene (no argument) or the shop scene ("shop"),
// and prints what the scene did.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    public static void Main(string[] args)
    {
        // Only a first argument of exactly "shop" opens the shop; anything else, or no argument,
        // plays the level.
        if (args.Length > 0 && args[0] == "shop") Shop();
        else Level();
        Engine.Quit();
    }

    private static void Level()
    {
        var scene = new LevelScene();
        Engine.Step();
        Console.WriteLine("state " + scene.machine.state + ", timeScale " + Time.timeScale);
        scene.machine.UpdateGameState(GameState.Setup);
        // Enemies 2 and 3 are the pair that LevelScene built hidden at y 2.
        Console.WriteLine("left Home: state " + scene.machine.state + ", home camera " + scene["homeCamera"].activeSelf + ", enemies on " + scene.enemies[2].activeSelf + " " + scene.enemies[3].activeSelf);
        Engine.Run(2.1f);
        Console.WriteLine("after 2 s: state " + scene.machine.state + ", joystick shown " + scene.joystick.gameObject.activeSelf);
        scene.machine.pause();
        scene.machine.mapView();
        Console.WriteLine("paused: state " + scene.machine.state + ", timeScale " + Time.timeScale + ", map " + scene["map"].activeSelf + ", minimap " + scene["minimap"].activeSelf);
        scene.machine.resume();
        Console.WriteLine("resumed: state " + scene.machine.state + ", timeScale " + Time.timeScale);

        scene.robot.stopMovement(true);
        // Joystick input is the pointer offset divided by the radius: (0, 50) over (100, 100)
        // gives a Vertical of 0.5.
        scene.joystick.OnPointerDown(new PointerEventData { position = new Vector2(0, 50) });
        Vector3 start = scene.player.transform.position;
        Engine.Run(1f);
        Console.WriteLine("joystick up half way for 1 s: robot moved from " + start + " to " + scene.player.transform.position);
        // Letting go zeroes the input through loseTouch, and clicked then puts the handle back at
        // the centre.
        scene.joystick.OnPointerUp(new PointerEventData());

        scene.weapon.shoot();
        Bullet[] bullets = UnityEngine.Object.FindObjectsOfType<Bullet>();
        // The last Bullet found is taken to be the shot just fired.
        GameObject shot = bullets[bullets.Length - 1].gameObject;
        Console.WriteLine("fired: bullet velocity " + shot.GetComponent<Rigidbody2D>().velocity + ", ammo " + scene.weapon._ammo);
        EnemyBase enemy = scene.enemies[2].GetComponent<EnemyBase>();
        float health = enemy.health;
        // No physics runs here: OnCollisionEnter2D is called through SendMessage with a collision
        // made from the enemy's collider.
        shot.SendMessage("OnCollisionEnter2D", new Collision2D(enemy.GetComponent<Collider2D>()));
        Engine.Step();
        Console.WriteLine("bullet hit " + enemy.name + ": health " + health + " -> " + enemy.health + ", bullet gone " + (shot == null));
    }

    private static void Shop()
    {
        var scene = new ShopScene();
        Engine.Step();
        Console.WriteLine("shop opens on " + scene.Text("name") + ", coins " + scene.Text("coins"));
        // ShopScene prices the robots at 0, 100 and 200 against a starting purse of 250.
        scene.shop.right();
        scene.shop.updateUI();
        Console.WriteLine("next robot " + scene.Text("name") + ", cost " + scene.Text("cost"));
        scene.shop.buy();
        Console.WriteLine("bought: coins " + ResourceManager.instance.currency + ", bought " + scene.robots[1].bought);
        scene.shop.equip();
        // equippedC is the ResourceManager field that ShopScene seeded with Scout.
        Console.WriteLine("equipped: primary " + ResourceManager.instance.equippedC._name + ", saved to " + Application.persistentDataPath + "/save.json");
    }
}
