using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes, built in place of Unity's scene files. Scene 0 is the title, scene 1 the
/// main screen: one GameObject per scene behaviour of the game under a 1080x1920 Canvas, with every
/// serialized field wired the way the scene file would have it.
/// </summary>
public static class HostScenes
{
    /// <summary>
    /// TestMode.IsTestMode in the next main scene built.
    /// </summary>
    public static bool TestMode;

    static readonly Assembly Game = typeof(GameSystem).Assembly;

    /// <summary>
    /// MonoBehaviours that are not scene objects: bases, the title scene's, prefab and row classes,
    /// and the SDK classes that make their own objects.
    /// </summary>
    static readonly HashSet<string> NotInMainScene = new HashSet<string> {
        "Popup", "HPopup", "Title", "FBManager", "HUnityCallbacks",
        "Box", "Cat", "CatStand", "ShopElement", "PhotoElement", "AchievementElement", "EventTriggerListener",
        "PrironorSDKController", "PrironorAdController", "PrironorSDKForAndroid", "PrironorSDKForIOS", "AggregationAdManager" };

    public static void BuildTitle()
    {
        new GameObject("Title").AddComponent<Title>();
        new GameObject("FBManager").AddComponent<FBManager>();
        new GameObject("HUnityCallbacks").AddComponent<HUnityCallbacks>();
    }

    public static void BuildMain()
    {
        new Wiring().Build();
    }

    /// <summary>
    /// Fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized];
    /// base classes first.
    /// </summary>
    internal static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        var chain = new List<Type>();
        for (Type t = type; t != null && t.Assembly == Game; t = t.BaseType)
        {
            chain.Insert(0, t);
        }
        foreach (Type t in chain)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                {
                    yield return f;
                }
            }
        }
    }

    internal static object Get(object owner, string field)
    {
        return SerializedFields(owner.GetType()).First(f => f.Name == field).GetValue(owner);
    }

    static void Set(object owner, string field, object value)
    {
        SerializedFields(owner.GetType()).First(f => f.Name == field).SetValue(owner, value);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Builds the main scene and wires it. Every field the game leaves null gets what the scene file
    /// would give it; only what nothing generic can know is done by hand (the tables below).
    /// </summary>
    class Wiring
    {
        /// <summary>
        /// Array and list sizes that the scene file fixes and the code only indexes.
        /// </summary>
        static readonly Dictionary<string, int> Sizes = new Dictionary<string, int> {
            { "PopupPhotoBook.PhotoElementList", 10 },
            { "PopupAchievement.AchievementElementList", 6 },
            { "PopupDailySign._items", 7 },
            { "PopupDailySign._spIcons", 2 },
            { "PopupDailyTask._items", 4 },   // HDailyTaskManager.legalTypes
            { "PopupLuckyDraw._imgItems", 6 },
            { "PopupLuckyDraw._txtItems", 6 },
            { "PopupAutoCombine.SpriteButtonDoIt", 2 },
            { "PopupDoubleMoney.SpriteButtonDoIt", 2 } };

        /// <summary>
        /// Fields that name an object another behaviour owns: field -> (behaviour, its field).
        /// </summary>
        static readonly Dictionary<string, string[]> Links = new Dictionary<string, string[]> {
            { "PopupTutorial.ButtonSpawnBox", new[] { "SpawnBox", "ButtonSpawnBox" } },
            { "PopupTutorial.ButtonUpgrade", new[] { "PageClick", "ButtonUpgrade" } },
            { "PopupTutorial.TopCenterGroup", new[] { "PageClick", "TopCenterGroupRectTransform" } },
            { "FixDpi.RectTransformTopCenterGroup", new[] { "PageClick", "TopCenterGroupRectTransform" } },
            { "PopupShopTips.RectTransformRealButtonShop", new[] { "PageClick", "ButtonShop" } },
            { "PopupShop.ImageButtonDicount", new[] { "PopupShop", "ButtonDiscount" } },
            { "PopupSlotBox.ButtonXRectTransform", new[] { "PopupSlotBox", "ButtonClose" } } };

        /// <summary>
        /// Objects the code finds by name.
        /// </summary>
        static readonly Dictionary<string, string> Names = new Dictionary<string, string> {
            { "TestMode.TestGroupRectTransform", "TestGroup" },
            { "PageClick.TopCenterGroupRectTransform", "TopCenterGroup" } };

        /// <summary>
        /// PageClick's menu buttons, which the tutorial hides with the two bottom groups.
        /// </summary>
        static readonly string[] BottomLeft = { "ButtonOptions", "ButtonAlbum", "ButtonAchievement", "ButtonBBS", "ButtonLuckyDraw", "LDButtonShare" };
        static readonly string[] BottomRight = { "ButtonShop", "ButtonDoubleMoney", "_btnSummer", "_btnReplaceBG", "_btnCombine" };

        /// <summary>
        /// Objects a popup shows and hides as a group: owner, group field, fields inside it.
        /// </summary>
        static readonly string[][] Parents = {
            new[] { "PopupLuckyDraw", "LuckyDrawGroup", "DialGroup", "ButtonFree", "ButtonDial", "DialColock", "ImageLight" },
            new[] { "PopupLuckyDraw", "DialGroup", "_imgItems", "_txtItems" },
            new[] { "PopupLuckyDraw", "DialColock", "ClockText" },
            new[] { "PopupLuckyDraw", "RewardGroup", "ImageReward", "TextReward", "ButtonDraw" } };

        GameObject canvas;
        readonly List<MonoBehaviour> sceneBehaviours = new List<MonoBehaviour>();
        readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        readonly Queue<object> queue = new Queue<object>();
        readonly Dictionary<object, GameObject> holders = new Dictionary<object, GameObject>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<(object, string), GameObject> groups = new Dictionary<(object, string), GameObject>();

        public void Build()
        {
            canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(1080, 1920);

            // The scene behaviours, found by reflection. A popup class that PopupManager holds in
            // several fields (PopupTips) gets one object per field, named after the field.
            var types = Game.GetTypes()
                .Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters && !NotInMainScene.Contains(t.Name))
                .OrderBy(t => typeof(Popup).IsAssignableFrom(t)).ThenBy(t => t == typeof(PopupSpecialTutorial)).ThenBy(t => t.Name, StringComparer.Ordinal)
                .ToList();
            var managerFields = SerializedFields(typeof(PopupManager)).ToList();
            var plan = new List<(string name, Type type)>();
            foreach (Type t in types)
            {
                var fields = managerFields.Where(f => f.FieldType == t).ToList();
                if (fields.Count > 1)
                {
                    plan.AddRange(fields.Select(f => (f.Name, t)));
                }
                else
                {
                    plan.Add((t.Name, t));
                }
            }

            // Objects in drawing order (the popups over the main screen), components with the popups
            // first: their Awakes only register themselves, which the others' Awakes may rely on.
            // GameSystem goes before them: it restores the timers that the popups' Starts read
            // (PopupShop's running discount).
            var objects = plan.Select(p => Child(canvas, p.name)).ToList();
            foreach (int i in Enumerable.Range(0, plan.Count).OrderBy(i => plan[i].type == typeof(GameSystem) ? -1 : typeof(Popup).IsAssignableFrom(plan[i].type) ? 0 : 1))
            {
                var behaviour = (MonoBehaviour)objects[i].AddComponent(plan[i].type);
                sceneBehaviours.Add(behaviour);
                holders[behaviour] = objects[i];
            }
            sceneBehaviours.Sort((a, b) => objects.IndexOf(a.gameObject).CompareTo(objects.IndexOf(b.gameObject)));

            ByHand();
            foreach (MonoBehaviour behaviour in sceneBehaviours)
            {
                queue.Enqueue(behaviour);
            }
            while (queue.Count > 0)
            {
                object owner = queue.Dequeue();
                foreach (FieldInfo f in SerializedFields(owner.GetType()))
                {
                    WireField(owner, f);
                }
            }
            AfterWiring();
        }

        MonoBehaviour Scene(string typeName)
        {
            return sceneBehaviours.FirstOrDefault(b => b.GetType().Name == typeName);
        }

        GameObject Prefab(string name, params Type[] components)
        {
            if (!prefabs.TryGetValue(name, out GameObject prefab))
            {
                prefab = Engine.NewPrefab(name);
                foreach (Type t in components)
                {
                    Add(prefab, t);
                }
                prefabs[name] = prefab;
            }
            return prefab;
        }

        Component Add(GameObject go, Type t)
        {
            Component c = go.GetComponent(t);
            if (c != null)
            {
                return c;
            }
            if (t == typeof(Transform) || t == typeof(RectTransform))
            {
                return go.transform;
            }
            if (t.IsAbstract)
            {
                return null;
            }
            if (t == typeof(Button))
            {
                Add(go, typeof(Image));
            }
            c = go.AddComponent(t);
            if (t.Assembly == Game)
            {
                holders[c] = go;
                queue.Enqueue(c);
            }
            return c;
        }

        /// <summary>
        /// What the scene file holds that nothing generic can know, set before the generic wiring.
        /// </summary>
        void ByHand()
        {
            if (TestMode)
            {
                Set(Scene("TestMode"), "IsTestMode", true);
            }

            // The board: twelve stands named CatStand1..CatStand12.
            var group = Scene("CatObjectGroup");
            var stands = (CatStand[])Get(group, "AllCatStands");
            for (int i = 0; i < stands.Length; i++)
            {
                stands[i] = (CatStand)Add(Child(group.gameObject, "CatStand" + (i + 1)), typeof(CatStand));
            }

            // The shop row template, and the ornament book's row template with the children its
            // rows are read by; both stay in the scene, as the code says.
            var shop = Scene("PopupShop");
            Set(shop, "ShopElementGameObject", Row(shop, "ShopElement", typeof(ShopElement)).gameObject);
            var book = Scene("PopupOrnamentBook");
            if (book != null)
            {
                GameObject row = Row(book, "OrnamentElement", typeof(Image)).gameObject;
                Add(Child(row, "ImageIcon"), typeof(Image));
                Add(Child(row, "TextName"), typeof(Text));
                Add(Child(row, "TextCount"), typeof(Text));
                Add(Child(row, "ImageLock"), typeof(Image));
                Set(book, "OrnamentElementGameObject", row);
            }

            // The floating button waits off the screen's left edge, where it goes back after each
            // pass (FloatingButton._InitPosition).
            var floating = Scene("FloatingButton");
            floating.transform.localPosition = new Vector3(-(1080 + ((RectTransform)floating.transform).sizeDelta.x + 10) / 2, 0, 0);

            // The format of a coin prize's amount on the lucky-draw wheel.
            Set(Scene("PopupLuckyDraw"), "_strCoinReward", "{0}");

            // The opening-box effect is a prefab; it only shows.
            Set(Scene("PopupSlotBox"), "ParitcleOpenBox", Prefab("ParitcleOpenBox"));

            // Ornament icons and photos are looked up by the ornament table's icon names.
            var icons = new List<string>();
            var table = Resources.Load("Table/OrnamentData") as TextAsset;
            if (table != null)
            {
                JsonData all = JsonMapper.ToObject(table.text)["all"];
                for (int i = 0; i < all.Count; i++)
                {
                    icons.Add((string)all[i]["icon"]);
                }
            }
            var sprites = Scene("AllCatSprite");
            Set(sprites, "OrnamentIconSprite", icons.Select(Sprite.Create).ToArray());
            Set(sprites, "OrnamentPhotoSprite", icons.Select(Sprite.Create).ToArray());
            var cats = (Sprite[])Get(sprites, "CatSprite");
            for (int i = 0; i < cats.Length; i++)
            {
                cats[i] = Sprite.Create("Cat" + (i + 1));
            }
        }

        Component Row(MonoBehaviour popup, string name, Type component)
        {
            WireField(popup, SerializedFields(popup.GetType()).First(f => f.Name == "MainGroup"));
            GameObject row = Child(Holder(popup), name);
            return Add(row, component);
        }

        /// <summary>
        /// Where an owner's new children go: a popup's main group, else the owner's own object.
        /// </summary>
        GameObject Holder(object owner)
        {
            if (owner is Popup popup && !(Get(popup, "MainGroup") is null))
            {
                return (GameObject)Get(popup, "MainGroup");
            }
            return holders[owner];
        }

        void WireField(object owner, FieldInfo f)
        {
            string key = owner.GetType().Name + "." + f.Name;
            Type type = f.FieldType;
            object value = f.GetValue(owner);

            if (type.IsArray)
            {
                Type element = type.GetElementType();
                var array = (Array)value;
                int size = Sizes.TryGetValue(key, out int n) ? n : array?.Length ?? 0;
                if (array == null || array.Length != size)
                {
                    Array resized = Array.CreateInstance(element, size);
                    if (array != null)
                    {
                        Array.Copy(array, resized, Math.Min(array.Length, size));
                    }
                    array = resized;
                    f.SetValue(owner, array);
                }
                for (int i = 0; i < array.Length; i++)
                {
                    if (IsNull(array.GetValue(i)))
                    {
                        array.SetValue(Make(owner, element, f.Name + i, key + i), i);
                    }
                }
                return;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)value ?? (IList)Activator.CreateInstance(type);
                f.SetValue(owner, list);
                if (Sizes.TryGetValue(key, out int size))
                {
                    while (list.Count < size)
                    {
                        list.Add(Make(owner, type.GetGenericArguments()[0], f.Name + list.Count, key + list.Count));
                    }
                }
                return;
            }
            if (!IsNull(value))
            {
                return;
            }
            if (type == typeof(string))
            {
                // Unity never leaves a serialized string null.
                f.SetValue(owner, "");
                return;
            }
            if (f.DeclaringType == typeof(Popup) && f.Name == "MainGroup")
            {
                GameObject main = Child(holders[owner], "MainGroup");
                main.SetActive(false);
                f.SetValue(owner, main);
                return;
            }
            if (f.DeclaringType == typeof(Popup) && f.Name == "ThisRectTransform")
            {
                f.SetValue(owner, holders[owner].transform);
                return;
            }
            if (key == "GameSystem.Canvas1RectTransform")
            {
                f.SetValue(owner, canvas.transform);
                return;
            }
            if (Links.TryGetValue(key, out string[] link))
            {
                MonoBehaviour source = Scene(link[0]);
                FieldInfo sourceField = SerializedFields(source.GetType()).First(x => x.Name == link[1]);
                WireField(source, sourceField);
                f.SetValue(owner, Convert(sourceField.GetValue(source), type));
                return;
            }
            object made = Make(owner, type, f.Name, key);
            if (made != null)
            {
                f.SetValue(owner, made);
            }
        }

        static bool IsNull(object value)
        {
            return value is UnityEngine.Object o ? o == null : value == null;
        }

        static GameObject ObjectOf(object value)
        {
            return value as GameObject ?? (value as Component)?.gameObject;
        }

        static object Convert(object value, Type type)
        {
            GameObject go = ObjectOf(value);
            if (type == typeof(GameObject))
            {
                return go;
            }
            return typeof(Transform).IsAssignableFrom(type) ? go.transform : go.GetComponent(type);
        }

        /// <summary>
        /// A new value for a field or slot: a scene behaviour is that one instance, a prefab field
        /// the prefab, a GameObject or component a new child named after the field (fields naming
        /// one object, e.g. ButtonShop, ImageButtonShop and ButtonShopScript, share it), a sprite or
        /// material a blank one named after the field, a [Serializable] class a new one whose fields
        /// are wired under a child of its name.
        /// </summary>
        object Make(object owner, Type type, string name, string key)
        {
            if (type == typeof(Sprite))
            {
                return Sprite.Create(name);
            }
            if (type == typeof(Material))
            {
                return new Material { name = name };
            }
            if (type == typeof(GameObject) && (name == "BoxPrefab" || name == "CatPrefab"))
            {
                return name == "BoxPrefab" ? Prefab("Box", typeof(Image), typeof(Box)) : Prefab("Cat", typeof(Image), typeof(Cat));
            }
            if (typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly == Game)
            {
                var same = sceneBehaviours.Where(b => type.IsInstanceOfType(b)).ToList();
                if (same.Count > 0)
                {
                    return same.FirstOrDefault(b => b.gameObject.name == name) ?? same[0];
                }
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = ObjectFor(owner, name, key);
                if (go.GetComponents<Component>().Length == 1 && type == typeof(GameObject))
                {
                    // A button or picture the code only holds as a GameObject still looks like one.
                    string lower = name.ToLowerInvariant();
                    if (lower.Contains("button") || lower.Contains("btn"))
                    {
                        Add(go, typeof(Button));
                    }
                    else if (lower.StartsWith("image") || lower.StartsWith("_img") || lower.StartsWith("img"))
                    {
                        Add(go, typeof(Image));
                    }
                }
                return type == typeof(GameObject) ? go : Add(go, type);
            }
            if (type.Assembly == Game && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object item = Activator.CreateInstance(type, true);
                holders[item] = Child(Holder(owner), name);
                queue.Enqueue(item);
                return item;
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var asset = (UnityEngine.Object)Activator.CreateInstance(type);
                asset.name = name;
                return asset;
            }
            return null;
        }

        /// <summary>
        /// The child a field names. Fields of one owner whose names differ only by an "Image",
        /// "RectTransform" or "Animator" prefix or a "RectTransform", "Animator" or "Script" suffix
        /// name one object, called after the shortest of them.
        /// </summary>
        GameObject ObjectFor(object owner, string name, string key)
        {
            string stem = Stem(name);
            var namesakes = SerializedFields(owner.GetType())
                .Where(x => !x.FieldType.IsArray && (x.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(x.FieldType)) && Stem(x.Name) == stem)
                .Select(x => x.Name).ToList();
            if (namesakes.Count < 2 || !namesakes.Contains(name))
            {
                return Child(Holder(owner), Names.TryGetValue(key, out string given) ? given : name);
            }
            if (!groups.TryGetValue((owner, stem), out GameObject go))
            {
                go = Child(Holder(owner), namesakes.OrderBy(x => x.Length).First());
                groups[(owner, stem)] = go;
            }
            return go;
        }

        static string Stem(string name)
        {
            foreach (string prefix in new[] { "RectTransform", "Animator", "Image" })
            {
                if (name.StartsWith(prefix, StringComparison.Ordinal) && name.Length > prefix.Length && char.IsUpper(name[prefix.Length]))
                {
                    name = name.Substring(prefix.Length);
                }
            }
            foreach (string suffix in new[] { "RectTransform", "Animator", "Script" })
            {
                if (name.EndsWith(suffix, StringComparison.Ordinal) && name.Length > suffix.Length)
                {
                    name = name.Substring(0, name.Length - suffix.Length);
                }
            }
            return name;
        }

        /// <summary>
        /// By hand after the wiring: the children found by name, the groups the tutorial hides, and
        /// the buttons Unity's inspector binds to public methods.
        /// </summary>
        void AfterWiring()
        {
            foreach (GameObject go in Engine.AllObjects.ToArray())
            {
                foreach (var element in go.GetComponents<AchievementElement>())
                {
                    Add(Child(element.GetButtonReward(), "ImageMoneyIcon"), typeof(Image));
                }
            }

            // The tutorial hides the menu with the bottom groups, so the menu buttons sit in them.
            var page = Scene("PageClick");
            var tutorial = Scene("PopupTutorial");
            foreach (var (groupField, buttons) in new[] { ("BottomLeftGroup", BottomLeft), ("BottomRightGroup", BottomRight) })
            {
                var groupObject = (GameObject)Get(tutorial, groupField);
                groupObject.transform.SetParent(page.transform, false);
                foreach (string button in buttons)
                {
                    ((GameObject)Get(page, button)).transform.SetParent(groupObject.transform, false);
                }
            }
            // The exclamation marks start hidden, off the screen where PageClick moves them.
            foreach (string mark in new[] { "ImageExclamationShop", "ImageExclamationAchievement" })
            {
                ((RectTransform)Get(page, mark)).anchoredPosition = Vector2.right * 10000f;
            }

            foreach (string[] parents in Parents)
            {
                MonoBehaviour owner = Scene(parents[0]);
                Transform parent = ObjectOf(Get(owner, parents[1])).transform;
                foreach (string field in parents.Skip(2))
                {
                    object value = Get(owner, field);
                    foreach (object item in value is Array array ? array.Cast<object>() : new[] { value })
                    {
                        ObjectOf(item).transform.SetParent(parent, false);
                    }
                }
            }

            var reward = (PopupDoubleReward)Scene("PopupDoubleReward");
            ((Button)Get(reward, "_btnVideo")).onClick.AddListener(reward.OnClickBtnVideo);
            ((Button)Get(reward, "_btnShare")).onClick.AddListener(reward.OnClickBtnShare);
            var close = (Button)Add(Child(Holder(reward), "_btnClose"), typeof(Button));
            close.onClick.AddListener(reward.OnClickBtnClose);

            var test = (TestMode)Scene("TestMode");
            GameObject testGroup = ((RectTransform)Get(test, "TestGroupRectTransform")).gameObject;
            ((InputField)Get(test, "InputFieldLv")).transform.SetParent(testGroup.transform, false);
            ((InputField)Get(test, "InputFieldCoin")).transform.SetParent(testGroup.transform, false);
            ((Button)Add(Child(testGroup, "ButtonAddLevel"), typeof(Button))).onClick.AddListener(test.AddLevel);
            ((Button)Add(Child(testGroup, "ButtonAddMoney"), typeof(Button))).onClick.AddListener(test.AddMoney);
            ((Button)Add(Child(testGroup, "ButtonSpawnCat"), typeof(Button))).onClick.AddListener(test.SpawnCat);
        }
    }
}
