// Stand-in for the game's scene, which is not in the repo and is not written: builds the objects the start path
// looks up by name or tag, with the scripts Unity would find on them, and fills every serialized field the scene
// would have filled with a blank object of its type (art is missing, so sprites, clips and fonts are blank).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cinemachine;
using Script;
using Script.Evtavel.caching;
using Script.Main;
using Script.Main.BoxUI;
using Script.Main.BoxUI.Preview;
using Script.Main.Guest;
using Script.Main.InputUI;
using Script.Main.Loading;
using Script.Main.MapGame;
using Script.Main.Player;
using Script.Main.Screen;
using Script.Main.SettingUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace Host
{
    public static class StandInScene
    {
        // name, tag, active at start, scripts; children are "parent/child".
        private static readonly (string path, string tag, bool active, Type[] scripts)[] Objects =
        {
            ("EventSystem", null, true, new[] { typeof(EventSystem) }),
            ("Main Camera", "MainCamera", true, new[] { typeof(Camera), typeof(CameraGame) }),
            ("LoadingUI", null, true, new[] { typeof(LoadingUI) }),
            ("NoticeRun", null, true, new[] { typeof(NoticeBar) }),
            ("noticeUI", null, false, new[] { typeof(NoticeUI) }),
            ("Game", null, true, new[] { typeof(MapGameController), typeof(GroupLoop) }),
            ("Map", "map", true, new[] { typeof(CullingMap) }),
            ("LopNhanVat", "lopnhanvat", true, new Type[0]),
            ("LopSkill", "lopskill", true, new Type[0]),
            ("lopzone", null, true, new Type[0]),
            ("BoxUI", null, false, new[] { typeof(BoxUiController) }),
            ("preview", null, false, new[] { typeof(BoxPreViewItemController) }),
            ("preview/ItemPreview", null, true, new[] { typeof(ItemPreViewController) }),
            ("preview/skillPreview", null, true, new[] { typeof(SkillPreViewController) }),
            ("menuUI", null, false, new[] { typeof(MenuBoxUI) }),
            ("background_game", null, true, new[] { typeof(CameraBackground) }),
            ("settingUI", null, false, new[] { typeof(SettingController) }),
            ("inputUI", null, false, new[] { typeof(InputUIController) }),
            ("loginUI", null, false, new[] { typeof(MainLoginController) }),
            ("loginUI/btnLogin", null, true, new[] { typeof(Button) }),
            ("playerUI", null, false, new[] { typeof(MainLoginPlayerController) }),
            ("playerUI/listChar", null, true, new[] { typeof(ScrollRect) }),
            ("playerUI/listChar/content", null, true, new Type[0]),
            ("playerUI/listChar/content/demo", null, false, new Type[0]),
            ("playerUI/listChar/content/demo/namePlayer", null, true, new[] { typeof(TextMeshProUGUI) }),
            ("playerUI/listChar/content/demo/click", null, false, new Type[0]),
            ("playerUI/playGame", null, true, new[] { typeof(Button) }),
            ("playerUI/newPlayer", null, true, new[] { typeof(Button) }),
            ("newPlayerUI", null, false, new[] { typeof(TaoNhanVatMoi) }),
            ("RegUI", null, false, new[] { typeof(DangKyTaiKhoan) }),
            ("FontMain", null, true, new[] { typeof(FontMain) }),
            ("Tipt", null, true, new[] { typeof(Tipt) }),
            ("Languages", null, false, new[] { typeof(LanguagesControllers) }),
            ("InsertToCache", null, true, new[] { typeof(InsertToCacheGameObject) }),

            // objects for the jobs: account and world

            // objects for the jobs: movement and fight

            // objects for the jobs: chat, messages, friends, party

            // objects for the jobs: bag, chest

            // objects for the jobs: market, shop, upgrade, top-up

            // objects for the jobs: clan, quests, events, wheel, dice

            // objects for the jobs: training, skills, rankings, pets, settings, notices, leaving
            ("BoxUI/body", null, true, new Type[0]),
            ("BoxUI/body/renluyen", null, false, new Type[0]),
            ("BoxUI/body/renluyen/renluyen", null, false, new[] { typeof(RenLuyenBoxMenu) }),
            ("BoxUI/body/renluyen/renluyen/prefab", null, true, new[] { typeof(RenLuyenChildController) }),
            ("BoxUI/body/renluyen/renluyen/buttons", null, true, new Type[0]),
            ("BoxUI/body/renluyen/renluyen/buttons/prefabButton", null, true, new[] { typeof(RenLuyenChildButtonUpController) }),
            ("BoxUI/body/learnskill", null, false, new Type[0]),
            ("BoxUI/body/learnskill/learnskill", null, false, new[] { typeof(LearnSkillControllers) }),
            ("BoxUI/body/learnskill/learnskill/prefab", null, true, new[] { typeof(LearnSkillChildControllers) }),
            ("settingUI/settingList", null, true, new Type[0]),
            ("settingUI/settingList/bxh", null, false, new[] { typeof(BXHControllers) }),
            ("settingUI/settingList/bxh/prefab", null, true, new[] { typeof(BXHChildControllers) }),
            ("settingUI/settingList/bxh/prefab/showSpriteUI", null, true, new[] { typeof(ShowSpriteUI) }),
            ("settingUI/settingList/amthanh", null, false, new[] { typeof(Script.Main.SettingUI.UI.AmThanh) }),
            ("settingUI/settingList/FPS", null, false, new[] { typeof(Script.Main.SettingUI.UI.FPS) }),
            ("settingUI/settingList/FPS/fpsChildConponent", null, false, new[] { typeof(Script.Main.SettingUI.UI.ChildConponent.FPSChildConponent) }),
            ("settingUI/settingList/camera", null, false, new[] { typeof(Script.Main.SettingUI.UI.CameraSettingUI) }),
            ("settingUI/settingList/setgame", null, false, new[] { typeof(SettingUISetGame) }),
            ("settingUI/settingList/hideObject", null, false, new[] { typeof(SettingHideObjectGraphics) }),
            ("exitGame", null, true, new[] { typeof(Button), typeof(Script.Main.Screen.TabMenuLeft.submit.ExitGame) }),

            // objects for the jobs: shared pieces and panels

            ("Main", null, true, new[] { typeof(MainController) }),
        };

        // The buttons' click handlers, as the scene wired them.
        private static readonly (string path, Type script, string method)[] Clicks =
        {
            ("loginUI/btnLogin", typeof(MainLoginController), "ClickLogin"),
            ("playerUI/playGame", typeof(MainLoginPlayerController), "BtnVaoGame"),
            ("playerUI/newPlayer", typeof(MainLoginPlayerController), "BtnNewPlayer"),

            // clicks for the jobs: account and world

            // clicks for the jobs: movement and fight

            // clicks for the jobs: chat, messages, friends, party

            // clicks for the jobs: bag, chest

            // clicks for the jobs: market, shop, upgrade, top-up

            // clicks for the jobs: clan, quests, events, wheel, dice

            // clicks for the jobs: training, skills, rankings, pets, settings, notices, leaving
            ("exitGame", typeof(Script.Main.Screen.TabMenuLeft.submit.ExitGame), "Click"),

            // clicks for the jobs: shared pieces and panels
        };

        // Prefabs the game loads from Resources by path: the repo has none, so the blank ones are dressed with their
        // scripts. Their parts are their own, not shared with the scene.
        private static readonly (string path, string part, Type[] scripts)[] Prefabs =
        {
            ("res/clone/spriteSheet", "", new[] { typeof(BoxCollider2D), typeof(SheetPlayer) }),
            ("res/clone/spriteSheet", "body", new Type[0]),
            ("res/clone/spriteSheet", "body/quan", new[] { typeof(SpriteRenderer), typeof(SheetPlayerObject) }),
            ("res/clone/spriteSheet", "body/ao", new[] { typeof(SpriteRenderer), typeof(SheetPlayerObject) }),
            ("res/clone/spriteSheet", "body/tay", new[] { typeof(SpriteRenderer), typeof(SheetPlayerObject) }),
            ("res/clone/spriteSheet", "body/lung", new[] { typeof(SpriteRenderer), typeof(SheetPlayerObject) }),
            ("res/clone/spriteSheet", "body/dau", new[] { typeof(SpriteRenderer), typeof(SheetPlayerObject) }),
            ("res/clone/spriteSheet", "body/toc", new[] { typeof(SpriteRenderer), typeof(SheetPlayerObject) }),
            ("res/clone/spriteSheet", "body/non", new[] { typeof(SpriteRenderer), typeof(SheetPlayerObject) }),
            ("res/clone/spriteAnimation", "", new[] { typeof(PlayerAnimation) }),
        };

        // What the scene put where a field names an abstract engine type.
        private static readonly Dictionary<Type, Type> Concrete = new Dictionary<Type, Type>
        {
            { typeof(Collider2D), typeof(BoxCollider2D) },
        };

        private const int MaxDepth = 4;
        private static readonly Dictionary<Type, Component> Shared = new Dictionary<Type, Component>();
        private static readonly List<(GameObject go, bool active)> Made = new List<(GameObject, bool)>();
        private static readonly Assembly GameAssembly = typeof(MainController).Assembly;

        /// <summary>Builds the scene, then turns its objects on so Awake and OnEnable run as the scene loads.</summary>
        public static void Build()
        {
            Shared.Clear();
            Made.Clear();
            var scripts = new List<Component>();
            var byPath = new Dictionary<string, GameObject>();
            foreach (var (path, tag, active, types) in Objects)
            {
                int cut = path.LastIndexOf('/');
                var go = new GameObject(path.Substring(cut + 1));
                go.SetActive(false);
                if (cut >= 0) go.transform.SetParent(byPath[path.Substring(0, cut)].transform, false);
                if (tag != null) go.tag = tag;
                go.AddComponent<RectTransform>();
                byPath[path] = go;
                Made.Add((go, active));
                foreach (var t in types)
                {
                    var c = go.AddComponent(t);
                    Shared[t] = c;
                    scripts.Add(c);
                }
            }
            foreach (var scroll in scripts.OfType<ScrollRect>()) scroll.content = (RectTransform)scroll.transform.Find("content");
            foreach (var c in scripts) Fill(c, 0, false);
            var parts = new List<Component>();
            foreach (var (path, part, types) in Prefabs)
            {
                var prefab = Resources.Load<GameObject>(path);
                if (part == "")
                {
                    prefab.SetActive(false);
                    prefab.AddComponent<RectTransform>();
                }
                int cut = part.LastIndexOf('/');
                var holder = part == "" ? prefab.transform : Child(cut < 0 ? prefab.transform : prefab.transform.Find(part.Substring(0, cut)), part.Substring(cut + 1));
                parts.AddRange(types.Select(t => holder.gameObject.AddComponent(t)));
            }
            foreach (var c in parts) Fill(c, 0, true);
            foreach (var (path, script, method) in Clicks)
            {
                var handler = Shared[script];
                byPath[path].GetComponent<Button>().onClick.AddListener(() => script.GetMethod(method).Invoke(handler, null));
            }
            foreach (var (go, active) in Made.ToList())
                if (go.transform.parent != null) go.SetActive(active);
            foreach (var (go, active) in Made.ToList())
                if (go.transform.parent == null) go.SetActive(active);
        }

        // Every serialized field still empty gets what the scene would have held: a shared script of the game's
        // own type, or a child object of its own, or a blank asset.
        private static void Fill(Component owner, int depth, bool own)
        {
            for (var type = owner.GetType(); type != null && type.Assembly != typeof(GameObject).Assembly; type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    if (f.GetValue(owner) == null) f.SetValue(owner, Blank(f.FieldType, f.Name, owner, depth, own));
                }
            }
        }

        private static object Blank(Type type, string name, Component owner, int depth, bool own)
        {
            if (Concrete.TryGetValue(type, out var concrete)) type = concrete;
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (typeof(IList).IsAssignableFrom(type) && !type.IsAbstract)
            {
                // Lists of art were filled in the scene: one blank picture or clip stands for them.
                var list = (IList)Activator.CreateInstance(type);
                var item = type.IsGenericType ? type.GetGenericArguments()[0] : null;
                if (item != null && typeof(UnityEngine.Object).IsAssignableFrom(item) && !typeof(Component).IsAssignableFrom(item) && item != typeof(GameObject))
                    list.Add(Blank(item, name, owner, depth, own));
                return list;
            }
            var named = owner.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == name.TrimStart('_') && t != owner.transform);
            if (type == typeof(GameObject)) return (named ?? Child(owner, name)).gameObject;
            if (type == typeof(Transform) || type == typeof(RectTransform)) return named ?? Child(owner, name);
            if (named != null && typeof(Component).IsAssignableFrom(type)) return named.GetComponent(type) ?? named.gameObject.AddComponent(type);
            // A prefab's part points back at the prefab's own pieces.
            for (var up = owner.transform; own && up != null && typeof(Component).IsAssignableFrom(type); up = up.parent)
                if (up.GetComponent(type) != null) return up.GetComponent(type);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || depth >= MaxDepth) return null;
                if (!own && type.Assembly == GameAssembly && Shared.TryGetValue(type, out var shared)) return shared;
                // The game's own panels stand hidden on objects of their own until the game opens them; parts of a
                // panel are its children.
                var holder = type.Assembly == GameAssembly && !own ? Root(type.Name, false) : Child(owner, name);
                var c = holder.gameObject.AddComponent(type);
                if (type.Assembly == GameAssembly && !own) Shared[type] = c;
                if (c is CinemachineVirtualCamera) c.gameObject.AddComponent<CinemachineBasicMultiChannelPerlin>();
                if (c is ScrollRect scroll) scroll.content = (RectTransform)Child(c, "content");
                Fill(c, depth + 1, own);
                return c;
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            if (type.IsClass && type.Assembly == GameAssembly && type.GetCustomAttribute<SerializableAttribute>() != null &&
                type.GetConstructor(Type.EmptyTypes) != null)
                return Activator.CreateInstance(type);
            return null;
        }

        private static Transform Child(Component owner, string name)
        {
            var t = Root(name.TrimStart('_'));
            Made.RemoveAt(Made.Count - 1);
            t.SetParent(owner.transform, false);
            t.gameObject.SetActive(true);
            return t;
        }

        // Built inactive, so that no script wakes before the scene's fields are filled; Build turns it on.
        private static Transform Root(string name, bool active = true)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            go.AddComponent<RectTransform>();
            Made.Add((go, active));
            return go.transform;
        }
    }
}
