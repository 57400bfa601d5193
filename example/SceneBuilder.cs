/*
 * Builds each scene's objects in code and registers every builder with Engine under its Scenes
 * name. Node and Add create objects under a parent. Wire then uses reflection to fill each
 * still-null public engine-typed field with a new child named after the field. Because of that,
 * fields set by hand must be assigned before Wire so that they are kept. Objects are deactivated
 * only after the wiring and setup that need them.
 */
using System;
using System.Linq;
using System.Reflection;
using SWS;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's three scenes in code, as the editor would have saved them: the real
/// components with their public fields wired, blank sprites for the art, popups hidden, and the
/// prefabs kept under an inactive "Prefabs" object, out of play.
/// </summary>
public static class SceneBuilder
{
    public static void RegisterScenes()
    {
        Engine.RegisterScene(Scenes.MenuScene, BuildMenuScene);
        Engine.RegisterScene(Scenes.LoadingScene, BuildLoadingScene);
        Engine.RegisterScene(Scenes.PlayScene, BuildPlayScene);
    }

    static GameObject Node(string name, Transform parent, bool active = true)
    {
        var o = new GameObject(name);
        o.SetActive(active);
        // Passing false keeps the new object's local position, rotation and scale as set, relative
        // to the parent.
        if (parent != null) o.transform.SetParent(parent, false);
        return o;
    }

    static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        return Node(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Fills each empty public field of an engine type with a child named after the field: a
    /// component, a GameObject with an Image, a Transform, or a blank Sprite.
    /// </summary>
    static T Wire<T>(T owner, Transform at = null)
    {
        // With no `at`, children go under the owner's own transform. A plain object such as
        // EquipmentView is not a Component, so it must pass `at`.
        at = at ?? (owner as Component).transform;
        foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type type = f.FieldType;
            // Fields already set are kept, and so are fields whose type is not declared in
            // GameObject's assembly, such as game classes and numbers.
            if (f.GetValue(owner) != null || type.Assembly != typeof(GameObject).Assembly) continue;
            // Transform is tested before Component and reuses the new node's own transform. Other
            // component types go through AddComponent<T> built by reflection, because T is known
            // only at run time. GameObject fields get an Image, so they appear in Host's show
            // output.
            if (type == typeof(Sprite)) f.SetValue(owner, new Sprite { name = f.Name });
            else if (type == typeof(GameObject)) f.SetValue(owner, Add<Image>(f.Name, at).gameObject);
            else if (type == typeof(Transform)) f.SetValue(owner, Node(f.Name, at).transform);
            else if (typeof(Component).IsAssignableFrom(type))
                f.SetValue(owner, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(Node(f.Name, at), null));
        }
        // The owner is returned for chaining, as in Wire(view).CrossHairZoom.
        return owner;
    }

    static Sprite[] MapPreviews()
    {
        // One blank sprite per map, named from 1 upward: Map1 to Map3 for the three maps.
        return Enumerable.Range(1, MapInfor.Length).Select(i => new Sprite { name = "Map" + i }).ToArray();
    }

    static void BuildMenuScene()
    {
        GameObject camera = Node("Main Camera", null);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFitScreenSize>();
        Transform canvas = Node("Canvas", null).transform;
        // The inactive parent keeps prefab templates such as LevelItem out of play while still
        // leaving them available to clone.
        Transform prefabs = Node("Prefabs", null, false).transform;
        Wire(Add<MoneyUpdater>("Money", canvas));
        Wire(Add<GoldUpdater>("Gold", canvas));
        Wire(Add<MedicKitUpdater>("MedicKit", canvas));
        // The navigator is wired first so its screens exist, and the picker and tabs below are
        // parented to them.
        MenuNavigator navigator = Wire(Add<MenuNavigator>("MenuNavigator", canvas));

        LevelPicker picker = Add<LevelPicker>("LevelPicker", navigator.LevelPickerScreen.transform);
        // These fields are set by hand before Wire(picker), which leaves non-null fields alone.
        picker.MenuNavigator = navigator;
        picker.MapPreviousImages = MapPreviews();
        picker.LevelItemPrefab = Wire(Add<LevelItem>("LevelItem", prefabs)).gameObject;
        Wire(picker);

        TabContent tabs = Add<TabContent>("TabContent", navigator.ShopScreen.transform);
        SlideGuns guns = Add<SlideGuns>("Guns", tabs.transform);
        Wire(guns.gameObject.AddComponent<GunShop>()).SlideGuns = guns;
        ArmorShop armor = Wire(Add<ArmorShop>("Armor", tabs.transform));
        EquipmentShop equipment = Add<EquipmentShop>("Equipment", tabs.transform);
        equipment.Items = Enumerable.Range(1, Store.MEDIC_PACKS.Length)
            .Select(i => Wire(new EquipmentShop.EquipmentView(), Node("Item" + i, equipment.transform).transform)).ToArray();
        equipment.gameObject.AddComponent<MedicKitSeller>();
        tabs.TabContents = new[] { guns.gameObject, armor.gameObject, equipment.gameObject };
        // These tabs are hidden only after wiring and setup, so only the gun tab shows at start.
        armor.gameObject.SetActive(false);
        equipment.gameObject.SetActive(false);
    }

    static void BuildLoadingScene()
    {
        Transform canvas = Node("Canvas", null).transform;
        Add<LoadingScene>("LoadingScene", canvas);
        LoadingMap map = Add<LoadingMap>("LoadingMap", canvas);
        map.MapPreviousImages = MapPreviews();
        Wire(map);
    }

    static void BuildPlayScene()
    {
        GameObject player = Node("Player", null);
        player.tag = "Player";
        player.AddComponent<Collider>().radius = 2;
        player.AddComponent<MobileInputController>();
        player.AddComponent<FPSInputController>();
        player.AddComponent<SimpleController>();
        GameObject camera = Node("Main Camera", player.transform);
        camera.tag = "MainCamera";
        // The camera rides on the player at an eye height of 1.6.
        camera.transform.localPosition = new Vector3(0, 1.6f, 0);
        camera.AddComponent<Camera>();

        Transform canvas = Node("Canvas", null).transform;
        Transform prefabs = Node("Prefabs", null, false).transform;
        GameView view = Add<GameView>("GameView", canvas);
        view.GameOverPopup = Wire(Add<GameOverPopup>("GameOverPopup", canvas));
        view.CompleledLevelPopup = Wire(Add<CompletedLevelPopup>("CompletedLevelPopup", canvas));
        view.GamePausedPopup = Add<GamePausedPopup>("GamePausedPopup", canvas);
        view.TutorialPopup = Add<TutorialView>("TutorialPopup", canvas);
        // The popups are assigned before Wire(view), so Wire keeps them. Each popup gets an Image
        // and then starts hidden.
        foreach (MonoBehaviour popup in new MonoBehaviour[] { view.GameOverPopup, view.CompleledLevelPopup, view.GamePausedPopup, view.TutorialPopup })
        {
            popup.gameObject.AddComponent<Image>();
            popup.gameObject.SetActive(false);
        }
        // Wire creates CrossHairZoom, which is hidden at once.
        Wire(view).CrossHairZoom.SetActive(false);
        Wire(Add<HeadShotView>("HeadShotView", canvas)).gameObject.AddComponent<AudioSource>();
        Image blood = Add<Image>("PlayerBloodView", canvas);
        // The blood overlay starts as fully transparent red.
        blood.color = new Color(1, 0, 0, 0);
        blood.gameObject.AddComponent<PlayerBloodView>();

        // One bullet template under the inactive Prefabs node is shared by all three enemies.
        AS_Bullet bullet = Add<AS_Bullet>("Bullet", prefabs);
        for (int i = 0; i < 3; i++)
        {
            EnemyView enemy = Add<EnemyView>("Enemy" + (i + 1), null);
            // The enemies stand at x = -10, 0 and 10, all 30 ahead.
            enemy.transform.position = new Vector3(10 * i - 10, 0, 30);
            // The middle enemy faces +x and the outer two face -x.
            enemy.transform.rotation = Quaternion.LookRotation(new Vector3(i == 1 ? 1 : -1, 0, 0));
            enemy.gameObject.AddComponent<splineMove>();
            enemy.gameObject.AddComponent<Animation>();
            enemy.gameObject.AddComponent<Collider>().radius = 1;
            enemy.Bullet = bullet.gameObject;
            enemy.Indicator = Wire(Add<EnemyIndicator>("Indicator", enemy.transform));
            // The Marker is created by the Wire call above and is hidden before play.
            enemy.Indicator.Marker.gameObject.SetActive(false);
            // Wire(enemy) comes last, so Bullet and Indicator are kept. It creates ShootPoint,
            // which is then raised to 1.5.
            Wire(enemy).ShootPoint.localPosition = new Vector3(0, 1.5f, 0);
        }

        GameObject ragdoll = Node("Ragdoll", null);
        ragdoll.AddComponent<RagdollForce>().startingVelocity = new Vector3(0, 2, 5);
        foreach (string part in new[] { "Spine", "Head", "Thigh" }) Add<Rigidbody>(part, ragdoll.transform);
    }
}
