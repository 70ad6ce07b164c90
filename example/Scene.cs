// The host's part of the start: the game's first scene (Camera, Canvas with MainCanvas, AppUtils,
// SoundManager with its AudioSource) and a placeholder prefab for every path the game loads,
// standing in for Unity's scene and prefab data, which are not here. One generic builder gives
// each prefab the components the code gets from it and a child for each public field it reads; a
// short list of specifics adds the named children the code finds and the links between parts.
using System;
using System.Linq;
using System.Reflection;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// The order is the character index. Entry i is registered under SrcollItemPathArray[i] and
    /// written into that item's CharTheme, so it must follow GameData's order, e.g. index 2 is
    /// frog.
    /// </summary>
    static readonly string[] Characters = { "mice", "bee", "frog", "dragonfly", "caterpillar", "earthworm", "hedgehog", "snail", "spider" };
    /// <summary>
    /// Used to find the view types and to limit Make's field filling to the game's own components,
    /// so engine components get no placeholder children.
    /// </summary>
    static readonly Assembly Game = typeof(MainCanvas).Assembly;
    /// <summary>
    /// A fresh start on an empty engine. `device` runs before the scene is built: the saved data
    /// and the platform it starts on.
    /// </summary>
    public static void Build(Action device = null)
    {
        // Resetting the host first starts from an empty engine. The fixed seed gives the same
        // random sequence on every start, e.g. the same coin drop positions.
        Host.Reset();
        UnityEngine.Random.InitState(0);
        // The device step runs before any object is created, so the saved PlayerPrefs and the
        // platform are in place before any component reads them.
        device?.Invoke();
        // Prefabs are registered before the canvas is added, so the views MainCanvas opens can
        // already be loaded.
        RegisterPrefabs();

        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        // With a 1920-pixel screen the half-height is 9.6 world units, so 19.2 units fill the
        // view: 100 pixels per unit.
        camera.AddComponent<Camera>().orthographicSize = Screen.height / 200f;
        camera.transform.position = new Vector3(0, 0, -10);

        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        // At scale 0.01 one canvas unit is 0.01 world unit, which is one screen pixel given the
        // camera above.
        canvas.transform.localScale = Vector3.one * 0.01f;
        canvas.AddComponent<MainCanvas>();

        // MainMenuView.Start calls AppUtils.Instance, so this object must exist before the home
        // screen starts.
        new GameObject("AppUtils").AddComponent<AppUtils>();

        var sound = new GameObject("SoundManager");
        // The AudioSource goes on first, so it is already on the object when SoundManager is
        // added.
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>();
    }

    /// <summary>The device is an Android phone, with the stand-in for the ad network's Android side.</summary>
    public static void Android()
    {
        Application.platform = RuntimePlatform.Android;
        AdController.Install();
    }

    /// <summary>
    /// Only types whose direct base is a closed View&lt;T&gt; are found; MainCanvas.IsView walks
    /// the whole base chain.
    /// </summary>
    public static Type[] Views() => Game.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType
        && t.BaseType.GetGenericTypeDefinition() == typeof(View<>)).ToArray();

    // ---- the generic builder ----

    static GameObject Make(string name, params Type[] types)
    {
        var go = new GameObject(name);
        foreach (Type t in types)
        {
            // An Image is placed on the object before SpriteAnimation is added.
            if (t == typeof(SpriteAnimation)) go.AddComponent<Image>();
            go.AddComponent(t);
        }
        // Each still-null public field of a game component gets a child named after it. A
        // GameObject field gets an empty child; a Component field gets a child built by Make in
        // turn, so that child's own fields are filled too. PopupView's mFootCtrl, for example,
        // gets a FootCtrl child whose mCoinCC2D is itself a placeholder. Fields of other types are
        // left alone.
        foreach (var c in go.GetComponents<MonoBehaviour>().Where(c => c.GetType().Assembly == Game))
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Fields that already hold a value keep it and get no placeholder.
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(GameObject)) f.SetValue(c, Child(go, new GameObject(f.Name)));
                else if (typeof(Component).IsAssignableFrom(f.FieldType))
                    f.SetValue(c, Child(go, Make(f.Name, f.FieldType)).GetComponent(f.FieldType));
            }
        return go;
    }

    static GameObject Child(GameObject parent, GameObject child)
    {
        // Passing false keeps the child's local position and scale as they were set, instead of
        // its world position.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static GameObject Add(GameObject parent, string name, params Type[] types) => Child(parent, Make(name, types));

    /// <summary>
    /// Transform.Find returns null for a missing path, so a wrong name ends in an exception rather
    /// than a null result.
    /// </summary>
    static GameObject At(GameObject root, string path) => root.transform.Find(path).gameObject;

    static void Hide(params GameObject[] objects) { foreach (var g in objects) g.SetActive(false); }

    static void Register(string path, Func<GameObject> build) => Resources.Register(path, build);

    // ---- the specifics ----

    static void RegisterPrefabs()
    {
        foreach (Type view in Views())
        {
            // Each view's path is the static Info field on its closed View<T> base, read by
            // reflection.
            string path = (string)view.BaseType.GetField("Info").GetValue(null);
            // The foreach variable is new on each pass, so each builder keeps its own view type.
            Register(path, () => { var v = Make(view.Name, typeof(Image), view); Specifics(v, view.Name); return v; });
        }
        for (int i = 0; i < Characters.Length; i++)
        {
            string name = Characters[i];
            // Copies of the loop values; the lambdas below would otherwise all see the shared i,
            // which is 9 once the loop ends.
            int theme = i;
            // E.g. "Prefabs/DBChar/" + "frog" gives "Prefabs/DBChar/frog".
            Register(AppConst.DBCharResPath + name, () => Character(name));
            // SrcollItemPathArray is indexed by i, so it needs at least nine entries in the same
            // order as Characters.
            Register(GameConst.SrcollItemPathArray[i], () =>
            {
                var item = Make(name, typeof(UnityArmatureComponent), typeof(CharObjData));
                // E.g. the frog item, index 2, gets CharTheme 2.
                item.GetComponent<CharObjData>().CharTheme = theme;
                return item;
            });
            // The older play screen's prefabs.
            Register("Prefabs/" + name, () =>
            {
                var c = Character(name);
                c.AddComponent<RolesCollision>();
                return c;
            });
            Register("Prefabs/" + name + "SkillButton", () => Make(name + "SkillButton", typeof(Image), typeof(Button)));
        }
        Register("Prefabs/DBChar/newFoot", Foot);
        Register("Prefabs/skillWhite", () =>
        {
            var white = Make("skillWhite", typeof(Image), typeof(Button));
            Add(white, "Text", typeof(Text)).GetComponent<Text>().text = "30";
            return white;
        });
        Register("Prefabs/pifu2", () =>
        {
            var foot = Make("pifu2", typeof(UnityArmatureComponent), typeof(BoxCollider2D), typeof(WallsCollision));
            // The bottom collider is tagged with its own name, separate from the leg's main
            // collider.
            Add(foot, "foot_2Bottom", typeof(BoxCollider2D)).tag = "foot_2Bottom";
            return foot;
        });
        foreach (string coin in new[] { "dropCoinsImage", "middleDropImage", "randomDropCoinsImage" })
            Register("Prefabs/" + coin, () => Make(coin, typeof(Image), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(CoinsCollision)));
        Register("Prefabs/FootFrameImage", () => Make("FootFrameImage", typeof(SpriteAnimation)));
        Register("ScoreGuide/Prefabs/ScoreDialog", () => Make("ScoreDialog", typeof(ScoreDialogCtrl)));
        Register("ScoreGuide/Prefabs/FeedbackDialog", () => Make("FeedbackDialog", typeof(FeedbackDialogCtrl)));
    }

    static GameObject Character(string name)
    {
        var c = Make(name, typeof(UnityArmatureComponent), typeof(BoxCollider2D), typeof(Rigidbody2D));
        // Every character built here carries the "role" tag.
        c.tag = "role";
        return c;
    }

    /// <summary>Two legs (foot_2, foot_21), each with its bottom, baffle, front and back colliders and its trigger.</summary>
    static GameObject Foot()
    {
        // Make has already put placeholder children under the trigger for FootEventCtrl's public
        // fields. Drop must read the two collider placeholders through those fields before they
        // are pointed at the leg's own foot_Bottom and foot_Baffle.
        var foot = Make("newFoot", typeof(UnityArmatureComponent));
        foreach (string leg in new[] { "foot_2", "foot_21" })
        {
            var legObj = Child(foot, new GameObject(leg));
            foreach (string part in new[] { "foot_Bottom", "foot_Baffle", "foot_Forhead", "foot_Behind" })
                Add(legObj, part, typeof(BoxCollider2D));
            var tri = Add(legObj, "foot_BottomTri", typeof(BoxCollider2D), typeof(FootEventCtrl));
            var events = tri.GetComponent<FootEventCtrl>();
            Drop(events.mFootBottomBC2D, events.mFootBaffleBC2D);
            events.mFootBottomBC2D = At(legObj, "foot_Bottom").GetComponent<BoxCollider2D>();
            events.mFootBaffleBC2D = At(legObj, "foot_Baffle").GetComponent<BoxCollider2D>();
            for (int i = 1; i <= 13; i++)
            {
                // These are the placeholders made for the mFootPC2D_ fields. Each is renamed, e.g.
                // mFootPC2D_3 becomes footPC2D_3, and given a collider.
                var plate = At(tri, "mFootPC2D_" + i);
                plate.name = "footPC2D_" + i;
                plate.AddComponent<BoxCollider2D>();
            }
        }
        return foot;
    }

    /// <summary>Takes out the placeholder children made for fields that the specifics link elsewhere.</summary>
    static void Drop(params Component[] placeholders)
    {
        // The placeholder is moved to the scene root, not destroyed, so it no longer sits among
        // the prefab's children.
        foreach (var c in placeholders) c.transform.SetParent(null);
    }

    static void Specifics(GameObject v, string view)
    {
        switch (view)
        {
            case "MainMenuView":
                // The guide steps, made as children of lockGuide's own object, are moved under
                // meLockGuideView. MainMenuView.Start then shows or hides them all through that
                // one object. Steps Two to Eight are hidden so only step One shows at first.
                var lockGuide = v.GetComponent<MainMenuView>().mLockGuideCtrl;
                foreach (string g in new[] { "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight" })
                    Child(lockGuide.meLockGuideView, At(lockGuide.gameObject, "meGuide" + g));
                Hide(lockGuide.meGuideTwo, lockGuide.meGuideThree, lockGuide.meGuideFour, lockGuide.meGuideFive,
                    lockGuide.meGuideSix, lockGuide.meGuideSeven, lockGuide.meGuideEight, lockGuide.mSmokeImage.gameObject, lockGuide.mBoxImage.gameObject);
                // Step Four carries a coin text of "300" and a light; step Six has four parts, of
                // which Image and CloseButton start hidden.
                Add(lockGuide.meGuideFour, "CoinsText", typeof(Text)).GetComponent<Text>().text = "300";
                Add(lockGuide.meGuideFour, "LightImage", typeof(Image));
                Add(lockGuide.meGuideFive, "LightImage", typeof(Image));
                foreach (string part in new[] { "Image", "CloseButton", "Tips", "ArrrowImage" })
                    Add(lockGuide.meGuideSix, part, typeof(Image));
                Hide(At(lockGuide.meGuideSix, "Image"), At(lockGuide.meGuideSix, "CloseButton"));
                break;
            case "SelectView":
                var select = v.GetComponent<SelectView>();
                // The dialog gets an Image and starts hidden.
                select.mDialogView.AddComponent<Image>();
                Hide(select.mDialogView);
                // The ScrollView child holds the ScrollRect that Program.Drag finds. Its own name
                // and score placeholders are dropped so it writes to SelectView's texts.
                var scroll = Add(v, "ScrollView", typeof(ScrollRect), typeof(NewSelectSrcollCtrl)).GetComponent<NewSelectSrcollCtrl>();
                Drop(scroll.mNameText, scroll.mScoreText);
                scroll.mNameText = select.mNameText;
                scroll.mScoreText = select.mScoreText;
                // Every public field whose name starts with mItemObj is cast to GameObject and
                // given a SrcollItemData.
                foreach (FieldInfo f in typeof(NewSelectSrcollCtrl).GetFields().Where(f => f.Name.StartsWith("mItemObj")))
                    ((GameObject)f.GetValue(scroll)).AddComponent<SrcollItemData>();
                break;
            case "UnlockView":
                var unlock = v.GetComponent<UnlockView>();
                Hide(unlock.mTipsObj, unlock.mLightObj.gameObject);
                break;
            case "SettingView":
                var setting = v.GetComponent<SettingView>();
                setting.mCloseBtnObj.AddComponent<Image>();
                Hide(setting.mConfirmObj, setting.mHomeBtnObj);
                break;
            case "ADReviveView":
                var revive = v.GetComponent<ADReviveView>();
                Hide(revive.mRatObj, revive.mLoadText);
                break;
            case "GameView":
                // The GameView's colliders are added as named children next to the view's own
                // placeholders.
                Add(v, "holeTop", typeof(BoxCollider2D));
                Add(v, "middleHole", typeof(BoxCollider2D), typeof(MiddleHoleCollision));
                Add(v, "bottomWall", typeof(BoxCollider2D));
                Add(v, "FootFrameImage", typeof(SpriteAnimation));
                break;
            case "PopupView":
                PlayScreen(v.GetComponent<PopupView>());
                break;
        }
    }

    static void PlayScreen(PopupView play)
    {
        // At scale 0.01, -600 canvas units puts the character layer 6 world units below the
        // centre.
        play.mCharLayerObj.transform.localPosition = new Vector3(0, -600, 0);

        var coin = play.mCoinObj;
        // The renamed coin carries exactly what DropCoin and OnGetCoin use: an Image to fade, a
        // CircleCollider2D and a Rigidbody2D. The foot's collider placeholder is dropped and
        // pointed at the coin's collider.
        coin.name = "coin";
        coin.AddComponent<CoinCtrl>();
        coin.AddComponent<Image>();
        coin.AddComponent<CircleCollider2D>();
        coin.AddComponent<Rigidbody2D>();
        Drop(play.mFootCtrl.mCoinCC2D);
        play.mFootCtrl.mCoinCC2D = coin.GetComponent<CircleCollider2D>();
        // CoinHole sits at -650, just under the character layer at -600.
        Add(play.gameObject, "CoinHole", typeof(BoxCollider2D)).transform.localPosition = new Vector3(0, -650, 0);
        Add(play.gameObject, "FootLine", typeof(BoxCollider2D));
        Add(play.gameObject, "bottomWall", typeof(BoxCollider2D));

        // Skill button at the bottom right, pause button at the top left (canvas units are pixels here).
        var skill = play.mSkillBtnCtrl.gameObject;
        skill.AddComponent<Image>();
        // With canvas units as pixels and the origin at the screen centre, the skill button's
        // centre is at press coordinates (940, 160). The pause button at (-450, 850) is at (90,
        // 1810).
        skill.transform.localPosition = new Vector3(400, -800, 0);
        ((RectTransform)skill.transform).sizeDelta = new Vector2(160, 160);
        Add(skill, "Text", typeof(Text));
        Add(skill, "Image", typeof(Image));
        var pause = play.mPauseBtnCtrl.gameObject;
        pause.AddComponent<Image>();
        pause.transform.localPosition = new Vector3(-450, 850, 0);
        ((RectTransform)pause.transform).sizeDelta = new Vector2(120, 120);

        var guide = play.mGuideCtrl;
        // The five tutorial steps are moved under mGuideView, so hiding that one object hides them
        // all.
        foreach (string g in new[] { "One", "Two", "Three", "Four", "Five" })
            Child(guide.mGuideView, At(guide.gameObject, "mGuide" + g));
        foreach (var step in new[] { guide.mGuideTwo, guide.mGuideThree, guide.mGuideFour, guide.mGuideFive })
        {
            step.AddComponent<Image>();
            // The step buttons start non-interactable, so Program.Click does nothing on them until
            // game code enables them.
            step.AddComponent<Button>().interactable = false;
        }
        Add(guide.mGuideFour, "Text", typeof(Text));
        Hide(guide.mGuideView, guide.mGuideTwo, guide.mGuideThree, guide.mGuideFour, guide.mGuideFive);
        // The guide's own button placeholders are dropped and its fields pointed at the real skill
        // and pause buttons laid out above.
        Drop(guide.mPauseBtn.transform, guide.mSkillBtn.transform);
        guide.mPauseBtn = pause;
        guide.mSkillBtn = skill;
    }
}
