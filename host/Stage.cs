// What each scene of the game holds (Unity keeps it in scene files): installers, scene objects and prefabs, built
// from the game's own types with design data from 006_Evdarel/data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evdarel.Cities;
using Evdarel.Countries;
using Evdarel.Globe;
using Evdarel.MelbeLor.MenuCamera;
using Evdarel.PlatformUtils;
using Evdarel.Superpowers;
using Evdarel.UiSystem;
using Evdarel.UiSystem.BaseTypes;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Scenes = Evdarel.Game.Scenes;

namespace Host
{
    /// <summary>
    /// Builds each scene of the game in code. RegisterAll gives SceneManager one builder per scene;
    /// each builder that adds objects first clears Builder.Known, creates the scene objects and
    /// collects the ones to be found into Builder.Known, then makes a SceneContext whose installers
    /// get their serialized fields from Builder and the design data. The Bootstrap context is kept
    /// and becomes the parent container of MainMenu, GameScene and CrossPromo, so Bootstrap must
    /// load before any of them. The globe prefab is built once and cached; Bootstrap's superpowers,
    /// the menu camera's targets, the cities and GameScene's globe copy all read it.
    /// </summary>
    public static class Stage
    {
        /// <summary>
        /// Cache for Globe(): null until its first call, then returned by every later call, across
        /// scene loads.
        /// </summary>
        private static GameObject _globe;

        /// <summary>
        /// Set only by BuildBootstrap. The MainMenu, GameScene and CrossPromo builders read
        /// Bootstrap.Container, so loading them before Bootstrap dereferences null.
        /// </summary>
        public static SceneContext Bootstrap { get; private set; }

        public static void RegisterAll()
        {
            // SplashScene gets no SceneContext, only one object holding the game's SplashScene
            // component.
            SceneManager.Register(Scenes.SplashScene, _ => new GameObject("SplashScene").AddComponent<Evdarel.Application.SplashScene>());
            SceneManager.Register(Scenes.Bootstrap, _ => BuildBootstrap());
            SceneManager.Register(Scenes.MainMenu, _ => BuildMainMenu());
            // The globe's tiles are injected with GameScene bindings (CountryMaterialsCollection, their TileView and
            // MeshFilter) before their Awake, so the globe is a GameScene object; the menu's scenery holds no game part.
            SceneManager.Register(Scenes.Environment, _ => new GameObject("Scenery"));
            SceneManager.Register(Scenes.GameScene, _ => BuildGameScene());
            SceneManager.Register(Scenes.CrossPromo, _ =>
            {
                // CrossPromo's context has no installers. It only parents the controller's scene
                // to Bootstrap's container.
                Builder.Known.Clear();
                Context(Bootstrap.Container);
                Builder.Add<Evdarel.CrossPromotion.CrossPromotionController>("CrossPromotionController");
            });
        }

        // A scene's SceneContext with new installers of these types; their fields are filled by Finish.
        private static SceneContext Context(DiContainer parent, params Type[] installers)
        {
            // Each installer sits on a child object named after its type. The cast means every
            // type passed must be a MonoInstaller.
            var ctx = new GameObject("SceneContext").AddComponent<SceneContext>();
            ctx.ParentContainer = parent;
            // Null types are skipped, because GameScene passes an installer type that
            // Assembly.GetType may not find.
            foreach (var t in installers.Where(t => t != null))
                ctx.Installers.Add((MonoInstaller)Builder.Child(ctx.transform, t.Name).AddComponent(t));
            return ctx;
        }

        /// <summary>
        /// Called near the end of each builder, after the scene objects exist and are in
        /// Builder.Known. Each installer then has Builder.Apply run on it with 0.
        /// </summary>
        private static void Finish(SceneContext ctx)
        {
            foreach (var installer in ctx.Installers) Builder.Apply(installer, 0);
        }

        /// <summary>
        /// First throws when the context holds no installer of that type. Each builder asks only
        /// for types it passed to Context.
        /// </summary>
        private static T Installer<T>(SceneContext ctx) => ctx.Installers.OfType<T>().First();

        private static void BuildBootstrap()
        {
            Builder.Known.Clear();
            // The first Globe() call builds the globe prefab here, and its SuperpowersInfo is the
            // one object Bootstrap's injection is given.
            Builder.Known.Add(Globe().GetComponent<SuperpowersInfo>());
            var ctx = Bootstrap = Context(null, typeof(Evdarel.Application.BootstrapInstaller), typeof(UiControllersInstaller),
                typeof(Evdarel.UiImplementation.Installers.UiInstaller), typeof(Evdarel.Audio.GlobalAudioInstaller),
                typeof(Evdarel.Installation.UtilitiesInstaller), typeof(Evdarel.Hotkeys.HotkeyInstaller),
                typeof(Evdarel.Achievements.AchievementsInstaller), typeof(Evdarel.Ads.AdsInstaller), typeof(PlatformsInstaller),
                typeof(Evdarel.CrossPromotion.CrossPromoInstaller), typeof(Evdarel.NewsBulletin.NewsBulletinInstaller),
                typeof(Evdarel.Analytics.AnalyticsInstaller));

            // Files are sorted ordinally so the table order does not depend on how the file system
            // lists them. Each CSV becomes a TextAsset named after its file, e.g. "units.csv"
            // becomes "units".
            var tables = Directory.GetFiles(Path.Combine(Builder.DataDir, "tables"), "*.csv").OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) }).ToList();
            Builder.Set(Installer<Evdarel.Application.BootstrapInstaller>(ctx), "_staticData", tables);

            // One UI setup, for this build's symbols, listing a prefab per window and group class of the game.
            var settings = ScriptableObject.CreateInstance<UiSettings>();
            settings.name = "UiSettings";
            Builder.Set(settings, "_windowsToRegister", WindowPrefabs());
            // UiSetup is a non-public nested type, so it is made by reflection. The list is built
            // as List<UiSetup> through MakeGenericType so its type matches the installer's field.
            var setupType = typeof(UiControllersInstaller).GetNestedType("UiSetup", System.Reflection.BindingFlags.NonPublic);
            var setup = Activator.CreateInstance(setupType);
            // The setup is tagged with the current preprocessor flags, so it matches this build
            // and is used.
            Builder.Set(setup, "_useWithSymbols", Preprocessor.CurrentFlags);
            Builder.Set(setup, "_settings", settings);
            var setups = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(setupType));
            setups.Add(setup);
            Builder.Set(Installer<UiControllersInstaller>(ctx), "_setups", setups);
            Builder.Set(Installer<Evdarel.UiImplementation.Installers.UiInstaller>(ctx), "_uiPrefab", PrefabAssets.Create("UI", typeof(UiManager)));
            // The Steam installer is made and filled in every build, so PlatformsInstaller always
            // has a reference, whatever symbols are set.
            var steam = ScriptableObject.CreateInstance<Evdarel.Steam.SteamInstaller>(); // installed with BF_STEAM only
            Builder.Apply(steam, 1);
            Builder.Set(Installer<PlatformsInstaller>(ctx), "_steamInstaller", steam);
            Finish(ctx);

            // The event system and its input module are added after the context is finished.
            // Clicks and typing go through EventSystem.current.
            var events = new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
            events.AddComponent<Evdarel.GlobeInput.CustomInputModule>();
        }

        // Each window's root: its controller and canvas, named after its id (Windows.json), fields filled.
        private static List<GameObject> WindowPrefabs()
        {
            // Takes every concrete MonoBehaviour in UiManager's assembly that implements
            // IUiController. The ordinal sort by class name keeps the prefab order the same
            // between runs.
            var types = typeof(UiManager).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && typeof(MonoBehaviour).IsAssignableFrom(t) && typeof(IUiController).IsAssignableFrom(t))
                .OrderBy(t => t.Name, StringComparer.Ordinal);
            var prefabs = new List<GameObject>();
            foreach (var t in types)
            {
                // The id comes from the class's Windows.json entry. A class with no entry or no
                // _id is named after itself.
                var id = (string)Builder.Windows[t.Name]?["_id"] ?? t.Name;
                var root = PrefabAssets.Create(id, typeof(RectTransform), typeof(Canvas), t);
                Builder.Apply(root.GetComponent(t), 0);
                prefabs.Add(root);
            }
            return prefabs;
        }

        private static void BuildMainMenu()
        {
            Builder.Known.Clear();
            var (rig, camera) = CameraRig("MenuCamera");
            // CameraBehaviour and SuperpowerSelectionCamera are added here so they are in
            // Builder.Known. The loop below then finds them rather than adding second copies.
            Builder.Known.AddRange(new UnityEngine.Object[]
            {
                camera, rig.GetComponent<CameraData>(), rig.AddComponent<CameraBehaviour>(), rig.AddComponent<SuperpowerSelectionCamera>(), SuperpowerPositions(),
                MenuCameraDistance()
            });
            // Each camera behaviour is reused if already on the rig, otherwise added, and then
            // filled in by Builder.Apply.
            foreach (var t in new[] { typeof(CameraBehaviour), typeof(SuperpowerSelectionCamera), typeof(CameraRotateBehavior), typeof(CameraResetVerticalBehaviour), typeof(CameraZoomBehavior), typeof(CreditsCamera) })
                Builder.Apply(rig.GetComponent(t) ?? rig.AddComponent(t), 0);
            Builder.Add<Evdarel.UiImplementation.ShowWindowOnStart>("ShowWindowOnStart");
            Finish(Context(Bootstrap.Container, typeof(Evdarel.Game.Session.GameSessionConfigInstaller), typeof(MenuCameraInstaller),
                typeof(Evdarel.Development.Cheats.MainMenuCheatsInstaller)));
        }

        // The menu camera's distance from the globe's centre (MenuCameraDistance.json), shared by both scenes' cameras.
        private static Evdarel.Data.ScriptableData.FloatScriptable MenuCameraDistance()
        {
            // Each call makes a new instance overwritten from MenuCameraDistance.json, so both
            // scenes' cameras read the same value.
            var distance = ScriptableObject.CreateInstance<Evdarel.Data.ScriptableData.FloatScriptable>();
            distance.name = "MenuCameraDistance";
            JsonUtility.FromJsonOverwrite(Builder.Data(distance.name).ToString(), distance);
            return distance;
        }

        // Where the menu camera looks for each superpower: its capital's tile.
        private static SuperpowerPositionData SuperpowerPositions()
        {
            var data = new GameObject("SuperpowerPositions").AddComponent<SuperpowerPositionData>();
            // SuperpowerPosition is a private nested type, so both the entries and their List<>
            // are made by reflection.
            var entry = typeof(SuperpowerPositionData).GetNestedType("SuperpowerPosition", System.Reflection.BindingFlags.NonPublic);
            var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(entry));
            var tiles = Globe().GetComponent<GlobeInfo>().Tiles;
            foreach (var superpower in Globe().GetComponent<SuperpowersInfo>().AvailableSuperpowers)
            {
                var point = Builder.Child(data.transform, superpower.Name).transform;
                // CapitalCountry is used as an index into the globe's tiles, so a capital out of
                // range throws here.
                point.position = tiles[superpower.CapitalCountry].Transform.position;
                var position = Activator.CreateInstance(entry);
                Builder.Set(position, "Name", superpower.Name);
                Builder.Set(position, "Transform", point);
                list.Add(position);
            }
            Builder.Set(data, "_superpowerPositions", list);
            return data;
        }

        // A rig that turns, a shake holder and the camera 15 units out on its local z axis, looking at the globe.
        private static (GameObject rig, Camera camera) CameraRig(string name)
        {
            // The hierarchy is rig, then Shake, then Camera. Turning the rig moves the camera
            // around the origin at its 15-unit offset.
            var rig = new GameObject(name);
            var shake = Builder.Child(rig.transform, "Shake");
            var cam = Builder.Child(shake.transform, "Camera");
            // The MainCamera tag lets code that looks up the main camera find this one.
            cam.tag = "MainCamera";
            cam.transform.localPosition = new Vector3(0f, 0f, -15f);
            var data = rig.AddComponent<CameraData>();
            Builder.Set(data, "_rigTransform", rig.transform);
            Builder.Set(data, "_cameraShake", shake.transform);
            Builder.Set(data, "_cameraTransform", cam.transform);
            // The Camera component is added last and returned with the rig for Builder.Known.
            return (rig, cam.AddComponent<Camera>());
        }

        private static void BuildGameScene()
        {
            Builder.Known.Clear();
            var (rig, camera) = CameraRig("GameCamera");
            // The game camera reads the same menu distance data as the menu, from a fresh
            // instance.
            Builder.Known.AddRange(new UnityEngine.Object[] { camera, rig.GetComponent<CameraData>(), rig.AddComponent<Evdarel.MelbeLor.InGameCamera.GameCameraController>(), MenuCameraDistance() });
            foreach (var t in new[] { typeof(Evdarel.MelbeLor.InGameCamera.GameCameraController), typeof(Evdarel.MelbeLor.InGameCamera.ZoomInOutCameraBehaviour), typeof(Evdarel.MelbeLor.InGameCamera.CameraInitialPositionSetter) })
                Builder.Apply(rig.GetComponent(t) ?? rig.AddComponent(t), 0);
            // GameScene gets a copy of the cached prefab. Setting the name drops the copy suffix;
            // the prefab itself stays as Bootstrap's superpowers reference.
            UnityEngine.Object.Instantiate(Globe()).name = "Globe";
            // Weapon prefabs are built and registered with Addressables each time GameScene is
            // built.
            WeaponPrefabs();
            Builder.Known.Add(Cities());
            Builder.Known.Add(InputSettings());
            Builder.Known.Add(Builder.Add<Evdarel.Development.GameConsole>("GameConsole")); // the cheats console (Tab)
            foreach (var t in new[] { typeof(Evdarel.CrossPromotion.GameEndCrossPromoAnimation), typeof(Evdarel.UiImplementation.RadialUi.RadialUiView) })
            {
                // Each of these views gets its own object with a RectTransform and a Canvas. It is
                // added to Builder.Known, then filled by Builder.AddTo with 0.
                var go = new GameObject(t.Name, typeof(RectTransform), typeof(Canvas));
                // The radial menu stands in the world over its nation (RadialUiView.Init gives its canvas the camera).
                if (t == typeof(Evdarel.UiImplementation.RadialUi.RadialUiView)) go.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
                Builder.Known.Add(go.AddComponent(t));
                Builder.AddTo(go, t, 0);
            }

            // The last type is looked up by name. If it is not found it is null, and Context skips
            // it.
            var ctx = Context(Bootstrap.Container, typeof(Evdarel.Nations.NationsInstaller), typeof(Evdarel.GlobeInput.InputInstaller),
                typeof(Evdarel.MelbeLor.InGameCamera.CameraInstaller), typeof(Evdarel.Audio.GameplayAudioInstaller),
                typeof(Evdarel.Superweapons.NationFire.NationFireInstaller), typeof(Evdarel.UiImplementation.Announcements.AnnouncementsInstaller),
                typeof(Evdarel.UiImplementation.Installers.GameWidgetsInstaller), typeof(Evdarel.UiImplementation.RadialUi.RadialUiInstaller),
                typeof(Evdarel.Game.Scenes).Assembly.GetType("Evdarel.Game.GameSceneInstaller"));
            // The baked weapon data installer is a ScriptableObject, so it goes into the separate
            // ScriptableObjectInstallers list.
            var baked = ScriptableObject.CreateInstance<Evdarel.BakedData.WeaponBakedDataInstaller>();
            Builder.Apply(baked, 0);
            ctx.ScriptableObjectInstallers.Add(baked);
            Finish(ctx);
            // The radial's positioner spaces the options by the button prefab's rectangle.
            var radial = Installer<Evdarel.UiImplementation.RadialUi.RadialUiInstaller>(ctx);
            // This runs after Finish, so the installer's radial UI and button prefab fields are
            // already filled. It reaches two levels into the installer's objects.
            Builder.Set(Builder.Get(Builder.Get(radial, "_radialUi"), "_radialUiPositioner"), "_buttonRectTransform",
                ((GameObject)Builder.Get(radial, "_radialButtonPrefab")).transform);
            // The charred-earth painter stamps one of its brush textures per impact: a blank one.
            var nations = Installer<Evdarel.Nations.NationsInstaller>(ctx);
            // Get returns the settings value, and the edited value is written back with Set. This
            // holds even if Settings is a struct.
            var charred = (Evdarel.VisualEffects.GlobeEffects.CharredEarthPainter.Settings)Builder.Get(nations, "_charredPainterSettings");
            charred.RevealTextures = new Texture[] { new Texture2D() };
            Builder.Set(nations, "_charredPainterSettings", charred);
        }

        // The globe input's physics masks: countries are the tiles' layer, the globe its sphere's.
        private static Evdarel.GlobeInput.ContextualInputSettings InputSettings()
        {
            var settings = ScriptableObject.CreateInstance<Evdarel.GlobeInput.ContextualInputSettings>();
            // With layers 8, 9 and 10 the clickable mask is 256 | 512 | 1024 = 1792, so rockets
            // can be clicked as well as countries and the globe.
            Builder.Set(settings, "_clickableMask", (LayerMask)(1 << CountryLayer | 1 << GlobeLayer | 1 << RocketLayer));
            Builder.Set(settings, "_sphereCastRadius", 0.05f);
            var pair = typeof(Evdarel.GlobeInput.ContextualInputSettings).GetNestedType("ConstraintMaskPair", System.Reflection.BindingFlags.NonPublic);
            var pairs = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(pair));
            // Only Country and Globe constraints get a layer pair. The rocket layer is in the
            // clickable mask but in no constraint pair.
            foreach (var (constraint, layer) in new[] { (Evdarel.GlobeInput.ExpectedPositionConstraint.Country, CountryLayer), (Evdarel.GlobeInput.ExpectedPositionConstraint.Globe, GlobeLayer) })
            {
                var p = Activator.CreateInstance(pair);
                Builder.Set(p, "_constraint", constraint);
                Builder.Set(p, "_layer", (LayerMask)(1 << layer));
                pairs.Add(p);
            }
            Builder.Set(settings, "_constraintToLayerMapping", pairs);
            return settings;
        }

        // The cities (CitiesData.json), each with a view just above its country's tile.
        private static CitiesData Cities()
        {
            var data = Builder.Add<CitiesData>("CitiesData");
            var tiles = Globe().GetComponent<GlobeInfo>().Tiles;
            var json = (JArray)Builder.Data(nameof(CitiesData))["_cities"];
            // The private _cities list is read by reflection. Its length sets the loop, and the
            // JSON array must have at least as many entries.
            var cities = (List<CityData>)typeof(CitiesData).GetField("_cities", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(data);
            for (int i = 0; i < cities.Count; i++)
            {
                var city = cities[i];
                city.View = Builder.Add<CityView>("City " + i, data.transform);
                // The view sits 1% further from the centre than its country's tile, e.g. a tile at
                // (0, 0, 5) puts the city at (0, 0, 5.05).
                city.View.transform.position = tiles[(int)json[i]["Country"]].Transform.position * 1.01f;
                // Writing the element back keeps the new View even if CityData is a struct.
                cities[i] = city;
            }
            return data;
        }

        // The globe prefab (GlobeInfo.json tiles and graph, SuperpowersInfo, DamagePointMeshContainer): GameScene holds a
        // copy, BootstrapInstaller._superpowers points at it.
        public static GameObject Globe()
        {
            // Built once; later calls, from any scene, return the same object.
            if (_globe != null) return _globe;
            _globe = PrefabAssets.Create("Globe", typeof(SuperpowersInfo), typeof(Evdarel.Countries.DamageSystem.DamagePointMeshContainer));
            _globe.layer = GlobeLayer;
            // The globe's sphere collider sits on GlobeLayer, which the input settings' Globe
            // constraint masks for.
            _globe.AddComponent<SphereCollider>().radius = 4.9f;
            var info = _globe.GetComponent<GlobeInfo>();
            var data = Builder.Data(nameof(GlobeInfo));
            // Each tile's own mesh (its colours are written into it), a quad facing out.
            Mesh Quad() => new Mesh
            {
                vertices = new[] { new Vector3(0f, -0.5f, -0.4f), new Vector3(0f, 0.5f, -0.4f), new Vector3(0f, 0.5f, 0.4f), new Vector3(0f, -0.5f, 0.4f) },
                triangles = new[] { 0, 1, 2, 0, 2, 3 }
            };
            // Tiles are listed in JSON order, so a tile's index is its country id for tap and for
            // the capitals' and cities' lookups.
            var tiles = new List<CountryInfo>();
            foreach (JObject tile in data["_tiles"])
            {
                var go = Builder.Child(_globe.transform, (string)tile["name"]);
                var p = tile["localPosition"];
                go.transform.localPosition = new Vector3((float)p["x"], (float)p["y"], (float)p["z"]);
                go.layer = CountryLayer;
                // Quad() builds a new mesh per call, 1 unit tall and 0.8 wide in the local y-z
                // plane. Each tile and each border owns its own mesh.
                go.AddComponent<MeshFilter>().sharedMesh = Quad();
                go.AddComponent<MeshRenderer>();
                var border = Builder.Child(go.transform, "Border");
                border.AddComponent<MeshFilter>().sharedMesh = Quad();
                border.AddComponent<MeshRenderer>();
                // The tile colliders are on CountryLayer, which is what a tap or click on a
                // country hits.
                go.AddComponent<SphereCollider>().radius = 0.6f;
                var locator = Builder.Child(go.transform, "ArsenalLocator");
                // The locator is a child, so its offset is relative to the tile, e.g. a tile at
                // (0, 0, 5) puts it 0.1 further out.
                locator.transform.localPosition = go.transform.localPosition * 0.02f;
                var country = go.AddComponent<CountryInfo>();
                // The JSON overwrite comes before the locator is set, so the locator reference is
                // not replaced by the tile's data.
                JsonUtility.FromJsonOverwrite(tile.ToString(), country);
                Builder.Set(country, "_arsenalLocator", locator.transform);
                var view = go.AddComponent<TileView>();
                Builder.Set(view, "_borderAnimator", border.AddComponent<Animator>());
                Builder.Apply(view, 1);
                Builder.Apply(country, 1);
                tiles.Add(country);
            }
            Builder.Set(info, "_tiles", tiles.ToArray());
            // Only the graph goes through JsonUtility, so the tile array just set with Builder.Set
            // is left as it is.
            JsonUtility.FromJsonOverwrite(new JObject { ["_graph"] = data["_graph"] }.ToString(), info);
            Builder.Apply(_globe.GetComponent<SuperpowersInfo>(), 0);
            Builder.Apply(_globe.GetComponent<Evdarel.Countries.DamageSystem.DamagePointMeshContainer>(), 0);
            return _globe;
        }

        // A blank Addressables prefab per weapon type and level (WeaponVisuals.json): the pool item and the views its
        // presenters look for ("components", a host-only key).
        private static void WeaponPrefabs()
        {
            // One prefab is made for each level of each weapon visual, keyed by that level's
            // Addressables GUID.
            foreach (var visual in Builder.Data(nameof(Evdarel.Rockets.Data.WeaponVisuals))["_visuals"])
            foreach (var level in visual["_visualData"])
            {
                var guid = (string)level["_prefabReferences"]["m_AssetGUID"];
                var prefab = PrefabAssets.Create(guid);
                // Each space-separated name is looked up first among the game's types, then among
                // UnityEngine's. First throws when a name matches neither.
                foreach (var name in ((string)visual["components"]).Split(' '))
                    Builder.AddTo(prefab, typeof(Evdarel.Rockets.Data.WeaponVisuals).Assembly.GetTypes().Concat(typeof(Animator).Assembly.GetTypes()).First(t => t.Name == name), 1);
                // Each launcher of a dome (IronDomeView's "sizes") turns by its animator, a child of its own.
                foreach (var sam in prefab.GetComponentsInChildren<Evdarel.Superweapons.IronDome.SamView>(true))
                    Builder.AddTo(Builder.Child(sam.transform, "Animator"), typeof(Evdarel.Superweapons.IronDome.SamAnimator), 1).gameObject.AddComponent<Animator>();
                // A rocket in flight can be tapped (manual defence): a small collider on the rockets' layer.
                if (prefab.GetComponent<Evdarel.Rockets.View.RocketView>() != null)
                {
                    // Rockets go on RocketLayer with a 0.2 collider. That layer is in the
                    // clickable mask, so TapRocket's touches can hit them.
                    prefab.layer = RocketLayer;
                    prefab.AddComponent<SphereCollider>().radius = 0.2f;
                }
                // Registering under the GUID lets the game's Addressables loads of that reference
                // find this prefab.
                UnityEngine.AddressableAssets.Addressables.Register(guid, prefab);
            }
        }

        // The physics layers of the country tiles, of the globe's sphere and of the rockets.
        private const int CountryLayer = 8, GlobeLayer = 9, RocketLayer = 10;
    }
}
