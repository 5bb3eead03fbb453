/*
 * Builds the whole game scene in code on the stub engine and starts it. It resets the engine loop,
 * then creates the controller with its managers, the scenery, the pedals, the UI objects and the
 * shop price entries. It also registers road pieces, season backgrounds and cars as resources.
 * Fill then sets every empty public Object field of every scene script through Resolve, which
 * keeps one object per name, so equal field names in different scripts share one object. A few
 * panels are closed, Load sends Awake and one frame runs Start. The console program calls Build
 * once, then uses Find and Mixer to look things up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DigitalRuby.RainMaker;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the scene that the scripts expect, in its plainest form, with the prefabs and sprites
/// they load from Resources, then wakes it and runs its first frame.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Length of one simulated frame in seconds: Build runs one frame of it, and the console
    /// program advances time only in steps of this size.
    /// </summary>
    public const float Frame = 0.02f;
    /// <summary>
    /// Screen.dpi is set to this at every Build, so any script that reads it gets the same value on
    /// every run.
    /// </summary>
    public const float Dpi = 420;
    /// <summary>
    /// Width of a road piece's sprite bounds; its ground collider is 2 narrower, so a piece centred
    /// at 0 draws from -10 to 10 but its ground spans only -9 to 9.
    /// </summary>
    public const float PieceWidth = 20;

    /// <summary>
    /// One object per name, created on first request by Resolve; it is cleared at each Build
    /// together with the engine's object list, so a rebuild never hands out objects of the previous
    /// scene.
    /// </summary>
    static readonly Dictionary<string, Object> shared = new Dictionary<string, Object>();

    /// <summary>
    /// Created on first use under the name "mixer", so a script field named mixer and this property
    /// give the same AudioMixer; snapshots made by Resolve are tied to it.
    /// </summary>
    public static AudioMixer Mixer => (AudioMixer)Resolve("mixer", typeof(AudioMixer));

    public static void Build()
    {
        // Clears objects, resources, coroutines and reports and reloads saved preferences from the
        // file, so a second Build starts from the saved state, not from the last scene.
        EngineLoop.Reset();
        shared.Clear();
        Screen.dpi = Dpi;

        // Named creates the object on first request, so every later Named("GameController") or
        // field of that name resolves to this same object.
        GameObject controller = Named("GameController");
        controller.tag = "GameController";
        // Cheats before GestoreLivelli, so a level completed by a cheat is seen in the same frame;
        // GestoreTerreni before GestoreAdsPurchase, so the saved season is read before its name.
        foreach (Type script in new[] { typeof(GestoreGioco), typeof(GestoreUpgrade), typeof(GestoreTerreni), typeof(Cheats), typeof(GestoreLivelli),
                     typeof(GestoreAdsPurchase), typeof(GestoreAchievementsLeaderboard), typeof(GestoreInfo), typeof(Statici) })
            controller.AddComponent(script);
        GameObject start = Named("start");
        start.tag = "start";
        controller.GetComponent<GestoreTerreni>().startT = start.transform;

        GameObject background = Named("SfondoGioco");
        background.AddComponent<Image>();
        background.AddComponent<GestoreSfondi>();
        Named("particlesInverno");
        // Both calls reach the same shared object, so it ends up with the rain script and the
        // intensity script together.
        Named("particlesAutunno").AddComponent<RainScript2D>();
        Named("particlesAutunno").AddComponent<GestoreIntensitaPioggia>();
        Pedal("PedaleAvanti", TipoPedale.avanti);
        Pedal("PedaleRetro", TipoPedale.retromarcia);
        Named("EventSystem").AddComponent<EventSystem>();
        Named("EventSystem").AddComponent<DragCorrector>();
        Named("SuonoBottoni").AddComponent<SuonoBottoni>();
        Named("SuonoBottoni").AddComponent<AudioSource>();
        Named("pannelloCompaMonete").AddComponent<PannelloPurchase>();

        Cheats cheats = controller.GetComponent<Cheats>();
        // One price entry per car: car1 shows "Free" and car i shows i × 5000, e.g. car3 gives
        // "15000"; the returned Text goes straight into the Cheats list.
        for (int i = 1; i <= Statici.numeroAuto; i++)
            cheats.listaPrezziAutoText.Add(ShopItem("car" + i, i == 1 ? "Free" : (i * 5000).ToString()));
        foreach (Stagioni season in Enum.GetValues<Stagioni>())
        {
            // The enum order gives Winter 0, Spring 1, Summer 2, Autumn 3, so Spring costs
            // "20000", Summer "40000", Autumn "60000" and Winter shows "Free".
            cheats.listaPrezziStagioniText.Add(ShopItem(season.ToString(), season == Stagioni.Winter ? "Free" : ((int)season * 20000).ToString()));
            // Three road piece prefabs per season under paths such as "Summer/terreno2", whose
            // sprite carries the same name; Register takes each one out of the scene.
            for (int type = 1; type <= 3; type++)
                Resources.Register(season + "/terreno" + type, RoadPiece(season + "/terreno", type));
            // The background sprite is named after the season alone, e.g. path "Autumn/sfondo"
            // holds a sprite named "Autumn".
            Resources.Register(season + "/sfondo", new Sprite { name = season.ToString() });
        }
        for (int i = 1; i <= Statici.numeroAuto; i++)
            Resources.Register("car" + i, Car("car" + i));

        // ToList takes a copy because Resolve may create new GameObjects while the scripts are
        // filled; objects created during this pass are not filled themselves.
        foreach (GameObject go in EngineLoop.Objects.ToList())
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
                Fill(script);
        // The panels that no script closes at start begin closed, as in the editor's scene.
        foreach (string panel in new[] { "pannelloCompaMonete", "pannelloCompraAuto", "pannelloMenuPrincipale", "pannelloGarageDiPausa", "pannelloCheats" })
            Named(panel).SetActive(false);

        // Load sends Awake only to active objects, so the panels just closed wake when they are
        // first activated; the single Step then runs Start and one FixedUpdate and Update for
        // everything awake.
        EngineLoop.Load();
        EngineLoop.Step(Frame);
    }

    /// <summary>The scene object of that name, preferring an active one.</summary>
    public static GameObject Find(string name) =>
        EngineLoop.Objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();

    /// <summary>
    /// Always the shared GameObject of that name, created active at the root on first request.
    /// </summary>
    static GameObject Named(string name) => (GameObject)Resolve(name, typeof(GameObject));

    // Every inspector field left empty gets the object named after the field, one for each name.
    static void Fill(MonoBehaviour script)
    {
        // Only public instance fields of a Unity Object type whose value is a null reference are
        // set; a field of type Image named SfondoGioco, for example, gets the Image on the object
        // SfondoGioco.
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            if (typeof(Object).IsAssignableFrom(field.FieldType) && field.GetValue(script) == null)
                field.SetValue(script, Resolve(field.Name, field.FieldType));
    }

    static Object Resolve(string name, Type type)
    {
        // Script-typed fields ignore the field name: they get the first script of that type on any
        // scene object, and First throws InvalidOperationException when no scene object has one.
        if (typeof(MonoBehaviour).IsAssignableFrom(type))
            return EngineLoop.Objects.Select(o => o.GetComponent(type)).First(c => c != null);
        // Other components come from the object named after the field, which is created if
        // missing, and the component is added when that object lacks one.
        if (typeof(Component).IsAssignableFrom(type))
            return Named(name).GetComponent(type) ?? Named(name).AddComponent(type);
        // Everything else, such as GameObjects, sprites, the mixer and snapshots, is one instance
        // per name; types other than GameObject need a parameterless constructor for Activator.
        if (!shared.TryGetValue(name, out Object found))
        {
            // The name constructor of GameObject also adds it to the engine's object list, so it
            // becomes part of the scene.
            shared[name] = found = type == typeof(GameObject) ? new GameObject(name) : (Object)Activator.CreateInstance(type);
            found.name = name;
            // Each snapshot is tied to the shared mixer, so TransitionTo sets that mixer's current
            // snapshot, which Describe prints.
            if (found is AudioMixerSnapshot snapshot)
                snapshot.audioMixer = Mixer;
        }
        return found;
    }

    static void Pedal(string name, TipoPedale kind)
    {
        // The pedal's direction and its own AudioSource are set here, so Fill leaves those fields
        // alone.
        Pedale pedal = Named(name).AddComponent<Pedale>();
        pedal.tipoPedale = kind;
        pedal.audioSource = Named(name).AddComponent<AudioSource>();
    }

    static Text ShopItem(string key, string price)
    {
        // A new, unshared object per call, named "Prezzo" plus the key; its child "prezzoText"
        // carries the price Text that is returned.
        var item = new GameObject("Prezzo" + key);
        item.AddComponent<PrezzoAutoStagioni>();
        Text text = Child(item, "prezzoText", 0).AddComponent<Text>();
        text.text = price;
        return text;
    }

    static GameObject Child(GameObject parent, string name, float x)
    {
        var child = new GameObject(name);
        // The parent is set before localPosition, so the child's world position is the parent's
        // position plus x along the axis.
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(x, 0, 0);
        return child;
    }

    static GameObject Car(string name)
    {
        // Tagged Player; the root holds the body, the sound and two wheel joints, the back one
        // assigned first and the front one second.
        var car = new GameObject(name) { tag = "Player" };
        Car script = car.AddComponent<Car>();
        car.AddComponent<Rigidbody2D>();
        car.AddComponent<AudioSource>();
        script.ruotaDietro = car.AddComponent<WheelJoint2D>();
        script.ruotaFrontale = car.AddComponent<WheelJoint2D>();
        foreach ((string wheel, float x) in new[] { ("RuotaDietro", -1f), ("RuotaFrontale", 1f) })
        {
            // Wheels are children at x -1 and +1 with radius 0.5, so the wheelbase is 2 and each
            // wheel is 1 wide.
            GameObject go = Child(car, wheel, x);
            go.AddComponent<CircleCollider2D>().radius = 0.5f;
            go.AddComponent<RuotaATerra>();
        }
        script.centroDiMassa = Child(car, "centroDiMassa", 0).transform;
        // Filled while the car is still in the scene, before Register turns it into an asset;
        // fields set above are already non-null and keep their values.
        Fill(script);
        return car;
    }

    // A flat piece: its ground is 2 narrower than the piece, so at each seam a wheel leaves one
    // piece before it touches the next, and the gap is narrower than the wheelbase.
    static GameObject RoadPiece(string path, int type)
    {
        // Tagged terreno; the path and type give the sprite its name, e.g. "Winter/terreno" and 1
        // give "Winter/terreno1".
        var piece = new GameObject("terreno" + type) { tag = "terreno" };
        SpriteRenderer look = piece.AddComponent<SpriteRenderer>();
        look.sprite = new Sprite { name = path + type };
        look.bounds = new Bounds { size = new Vector3(PieceWidth, 1, 0) };
        piece.AddComponent<BoxCollider2D>().size = new Vector2(PieceWidth - 2, 1);
        GestorePickUpeLimite pickUps = piece.AddComponent<GestorePickUpeLimite>();
        piece.AddComponent<LimiteTerreno>();
        pickUps.elencoPickUp = new List<GameObject>();
        // Three pickups at x -5, 0 and 5: type 3 gets a fuel pickup in the middle and coins at the
        // sides, types 1 and 2 get three coins, each worth 1.
        foreach (float x in new[] { -5f, 0f, 5f })
        {
            TipoPickUp kind = type == 3 && x == 0 ? TipoPickUp.benzina : TipoPickUp.moneta;
            GameObject go = Child(piece, kind.ToString(), x);
            go.tag = "pickUp";
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            // A trigger, so the physics step sends OnTriggerEnter2D rather than a collision when a
            // wheel reaches it.
            box.isTrigger = true;
            box.size = new Vector2(0.5f, 0.5f);
            PickUp pickUp = go.AddComponent<PickUp>();
            pickUp.tipo = kind;
            pickUp.valore = 1;
            pickUps.elencoPickUp.Add(go);
        }
        return piece;
    }
}
