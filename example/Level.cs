/*
 * Builds levels in code from src/'s scripts through the stand-in's host members, as a scene file
 * would in Unity. The example program plays the one that Build makes; the tests use the same parts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Level
{
    /// <summary>A game object at (x, y) with a w x h box collider (none when w is 0).</summary>
    public static GameObject Box(float x, float y, float w = 1, float h = 1, bool trigger = false, string tag = "Untagged")
    {
        var obj = new GameObject(tag) { tag = tag };
        obj.transform.position = new Vector3(x, y, 0);
        if (w > 0)
        {
            BoxCollider2D collider = obj.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(w, h);
            collider.isTrigger = trigger;
        }
        return obj;
    }

    /// <summary>A pushable box: tagged Can_move, with a body, an animator and a sprite.</summary>
    public static GameObject Crate(float x, float y)
    {
        GameObject crate = Box(x, y, 1, 1, false, "Can_move");
        crate.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        crate.AddComponent<Animator>();
        crate.AddComponent<SpriteRenderer>();
        return crate;
    }

    /// <summary>The player, standing on a floor whose top is y - 1, with a ledge-grabbing child at its hand.</summary>
    public static GameObject Player(float x, float y)
    {
        GameObject player = Box(x, y, 0.7f, 2, false, "Player");
        player.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        player.AddComponent<PlayerGo>();
        player.AddComponent<move_object>();
        player.AddComponent<inventory>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        Add<climb_script>(Child(player, x + 0.4f, y + 0.9f), "player_main", player);
        return player;
    }

    public static T Add<T>(GameObject obj, params object[] fields) where T : Component, new()
    {
        T component = obj.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            EngineLoop.Set(component, (string)fields[i], fields[i + 1]);
        }
        return component;
    }

    public static GameObject Child(GameObject parent, float x, float y, float w = 0, float h = 0)
    {
        GameObject child = Box(x, y, w, h);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// A programmable object: a kinematic body frozen in place (its script moves it by velocity,
    /// and what stands on it can't push it), a solid w x 0.5 collider with a trigger zone on top.
    /// </summary>
    public static GameObject Programmable(string what, float x, float y, float w, int volue1, int volue2, int volue3)
    {
        GameObject obj = Box(x, y, w, 0.5f);
        BoxCollider2D zone = obj.AddComponent<BoxCollider2D>();
        zone.isTrigger = true;
        zone.size = new Vector2(w, 0.5f);
        zone.offset = new Vector2(0, 0.4f);
        obj.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        obj.GetComponent<Rigidbody2D>().isKinematic = true;
        obj.AddComponent<Animator>();
        obj.AddComponent<SpriteRenderer>();
        Add<coding>(obj, "what_is_it", what, "volue1", volue1, "volue2", volue2, "volue3", volue3);
        return obj;
    }

    /// <summary>A child whose kinematic body holds constraints for a script to copy.</summary>
    public static void Holder(GameObject parent, RigidbodyConstraints2D constraints)
    {
        GameObject holder = Child(parent, parent.transform.position.x, parent.transform.position.y);
        holder.AddComponent<Rigidbody2D>().isKinematic = true;
        holder.GetComponent<Rigidbody2D>().constraints = constraints;
    }

    /// <summary>A platform (c_MoveHorizont or c_MoveVert) with its five children.</summary>
    public static GameObject Platform<T>(float x, float y, float w, int volue1, int volue2, int volue3) where T : Component, new()
    {
        GameObject platform = Programmable(typeof(T) == typeof(c_MoveVert) ? "MovePlatformVertical" : "MovePlatformHorizontal", x, y, w, volue1, volue2, volue3);
        Holder(platform, RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation);
        Holder(platform, RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation);
        Holder(platform, RigidbodyConstraints2D.FreezePosition);
        Child(platform, x - w / 2 - 0.01f, y);
        Child(platform, x + w / 2 + 0.01f, y);
        platform.AddComponent<T>();
        return platform;
    }

    public static GameObject UI(string name)
    {
        var obj = new GameObject(name);
        obj.AddComponent<Image>();
        return obj;
    }

    /// <summary>The coder at (x, y) with its UI and dialogue box; it is enabled, as after the pick-up.</summary>
    public static CoderTrigger Coder(float x, float y, GameObject player, GameObject warning, out GameObject dialogs)
    {
        GameObject coder = Box(x, y, 0.3f, 0.3f, true);
        dialogs = Dialogue(player, coder);
        GameObject coderUI = UI("coderUI");
        coderUI.SetActive(false);
        CoderTrigger trigger = Add<CoderTrigger>(coder, "Player", player, "start_coord", new Vector2(x, y),
            "coderUI", coderUI, "UI_Volue1", UI("UI_Volue1"), "UI_Volue3", UI("UI_Volue3"),
            "UI_Volue2", new GameObject("UI_Volue2").AddComponent<TMP_InputField>(), "warning", warning,
            "dialogs", dialogs, "deniedClip", new AudioClip("denied"), "accessClip", new AudioClip("access"));
        foreach (string packet in "PlatformMoveHorizontalPacket PlatformMoveVerticalPacket GunPacket DatchikPacket ConveerPacket".Split(' '))
        {
            EngineLoop.Set(trigger, packet, UI(packet));
        }
        foreach (string sprite in "s_MoveHorizontal s_MoveVertical s_MoveZ s_Rotate s_Shot s_Gun s_Platform s_Conveer s_BoxInput s_ConveerMove1 s_ConveerMove2 s_OnPlayer s_OnBox s_OnButton s_OnDatchik s_OnBoxZone".Split(' '))
        {
            EngineLoop.Set(trigger, sprite, new Sprite(sprite));
        }
        return trigger;
    }

    /// <summary>The warning line (WarningText and its text), hidden until a script shows it.</summary>
    public static GameObject Warning()
    {
        GameObject warning = new GameObject("warning");
        Add<WarningText>(warning, "warning_text", warning.AddComponent<TextMeshProUGUI>());
        warning.SetActive(false);
        return warning;
    }

    /// <summary>The dialogue box: TextTrigger, a BG image with a text child, and the click catcher.</summary>
    public static GameObject Dialogue(GameObject player, GameObject coder)
    {
        GameObject dialogs = new GameObject("dialogs");
        GameObject background = UI("BG");
        background.GetComponent<Image>().enabled = false;
        background.transform.parent = dialogs.transform;
        TextMeshProUGUI text = new GameObject("text").AddComponent<TextMeshProUGUI>();
        text.enabled = false;
        text.transform.parent = background.transform;
        var click = new GameObject("TextClick");
        Add<TextClick>(click, "dialogs", dialogs);
        click.SetActive(false);
        Add<TextTrigger>(dialogs, "dialog_text", text, "BG", background,
            "TextClick", click, "Player", player, "coder", coder, "AutorNone", new Sprite("AutorNone"),
            "AutorNikita", new Sprite("AutorNikita"), "AutorYunna", new Sprite("AutorYunna"), "AutorSerafim", new Sprite("AutorSerafim"));
        return dialogs;
    }

    /// <summary>The coder pick-up at (x, 1), with its hint text hidden.</summary>
    public static GameObject PickUp(float x, GameObject player, GameObject coder)
    {
        GameObject hint = new GameObject("hint");
        hint.AddComponent<TextMeshProUGUI>().text = "F: the coder";
        hint.SetActive(false);
        GameObject pickUp = Box(x, 1, 1, 2, true);
        pickUp.AddComponent<SpriteRenderer>().sprite = new Sprite("coder");
        Add<CoderPickUp>(pickUp, "coder_trig", coder, "Player", player, "trigger_text", hint,
            "pickUp", new AudioClip("pick_up"), "empty", new Sprite("empty"));
        return pickUp;
    }

    /// <summary>An unlocked door at (x, 1) that leads to "to", with its black fader hidden.</summary>
    public static GameObject Door(float x, GameObject player, GameObject warning, Vector2 to)
    {
        GameObject fader = new GameObject("FaderBlack");
        fader.AddComponent<Animator>();
        fader.SetActive(false);
        GameObject door = Box(x, 1, 1, 2, true);
        Add<DoorTransition>(door, "coord_transiton", to, "FaderBlack", fader, "Player", player,
            "warning", warning, "clip_vent", new AudioClip("vent"), "clip_door", new AudioClip("door"));
        return door;
    }

    /// <summary>
    /// One small level, left to right: a dialogue trigger, a box, a ledge on a high block, the coder
    /// pick-up, a locked door that the coder can open, and past the door a platform to program.
    /// </summary>
    public static GameObject Build(out GameObject warning, out GameObject dialogs)
    {
        Box(17.5f, -0.5f, 45, 1);
        GameObject player = Player(0, 1);
        warning = Warning();
        CoderTrigger coder = Coder(0, -20, player, warning, out dialogs);
        coder.enabled = false;

        Add<TriggerSendText>(Box(3, 1, 1, 2, true), "dialogs", dialogs, "Player", player,
            "text", "[N]A and D walk, Space jumps./[Y]Click (Mouse0) to read on, E to use things.");
        Crate(7, 0.5f);
        Box(14.1f, 2.3f, 0.2f, 0.2f, true, "PointClimb");
        Box(14.5f, 1.2f, 1, 2.4f);

        PickUp(17, player, coder.gameObject);
        GameObject door = Door(20, player, warning, new Vector2(30, 1));
        door.GetComponent<DoorTransition>().isLocked = true;
        Add<coding>(door, "what_is_it", "Door");

        Platform<c_MoveHorizont>(34, 1, 2, 1, 2, 1);
        Box(38.5f, 2, 1, 4);
        return player;
    }
}
