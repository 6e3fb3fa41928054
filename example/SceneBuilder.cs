/*
 * Builds each scene's objects in code and registers the builders with EngineHost by scene name, so
 * loading "menu", "game", "RateMe" or "Push" runs the matching builder. MakePersistent goes to
 * EngineHost.Build and creates the rate-me dialog plus a GoogleAnalytics object kept with
 * DontDestroyOnLoad. The builders share small factories that parent and place objects, add sprites
 * and square colliders, make world and UI buttons, and make a view with its audio sources and
 * fader. Fields that link components to each other are assigned right after creation, before any
 * frame runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenveFen;
using RateMePlugin;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ButType = C_Enums.ButType;

namespace Example
{
    // The scenes as the editor would have saved them, built in code with blank sprites and silent clips.
    // UI lives under roots scaled 1/360, so its positions are pixels from the screen's centre.
    public static class SceneBuilder
    {
        /// <summary>
        /// These names match the Scenes enum values, which SceneLoader turns into scene names with
        /// ToString.
        /// </summary>
        public static void Register()
        {
            EngineHost.RegisterScene("menu", Menu);
            EngineHost.RegisterScene("game", Game);
            EngineHost.RegisterScene("RateMe", RateMe);
            EngineHost.RegisterScene("Push", Push);
        }

        public static void MakePersistent()
        {
            Transform root = Ui("RateMe");
            RateMeModule rate = root.gameObject.AddComponent<RateMeModule>();
            // Each clip holds seconds × 8000 samples, so 3 s gives 24000.
            rate.snd_en = Clip("snd_en", 3); rate.snd_fr = Clip("snd_fr", 3); rate.snd_pt = Clip("snd_pt", 3);
            rate.snd_ru = Clip("snd_ru", 3); rate.snd_sp = Clip("snd_sp", 3);
            GameObject panel = Obj("Panel", root, 0, 0, typeof(RectTransform), typeof(PanelScript));
            panel.GetComponent<Image>().color = Color.clear;
            // The panel starts inactive, so its dialogue, stars and buttons don't run until it is
            // shown.
            panel.SetActive(false);
            Transform dialogue = Obj("Dialogue", panel.transform, 0, 0, typeof(RectTransform), typeof(Image)).transform;
            Obj("RateText", dialogue, 0, 80, typeof(RectTransform), typeof(TextScript));
            // Stars sit 70 px apart around the centre: Star1 at -140 and Star5 at 140. Only Star4
            // and Star5 are positive.
            for (int i = 1; i <= 5; i++)
                Obj("Star" + i, dialogue, (i - 3) * 70, 0, typeof(RectTransform), typeof(StarScript)).GetComponent<StarScript>().positive = i >= 4;
            Obj("Close", dialogue, 180, 130, typeof(RectTransform), typeof(Image), typeof(CloseButton));
            Obj("Rate", dialogue, 0, -90, typeof(RectTransform), typeof(Image), typeof(RateButtonScript), typeof(LikeButton));
            GameObject.DontDestroyOnLoad(new GameObject("GoogleAnalytics", typeof(GoogleAnalytics)));
        }

        static void Menu()
        {
            Cam();
            // The buttons come before View, so "music" names the button first and its AudioSource child second.
            But(ButType.play, null, 0, 0.1f, 0.6f);
            // Keeps the music button, because the sound icon is built as its child after View
            // exists.
            GameObject music = But(ButType.music, null, -1.3f, -0.7f, 0.4f);
            But(ButType.rate, null, -0.45f, -0.7f, 0.4f);
            But(ButType.admob, null, 0.45f, -0.7f, 0.4f);
            But(ButType.exit, null, 1.3f, -0.7f, 0.4f);
            C_View view = View(C_Enums.GameType.menu);
            // The icon gets no sprite and no collider (box 0). The view holds the two sprites to
            // choose from.
            view._spRenSound = Thing("Sound", music.transform, 0, 0, null, 0).GetComponent<SpriteRenderer>();
            view._spriteSoundOn = Sp("sound_on");
            view._spriteSoundOff = Sp("sound_off");
            Transform ui = Ui("Canvas");
            view._promoW = Obj("Promo", ui, 0, 250, typeof(RectTransform), typeof(Image));

            SettingsPanel settings = Obj("Settings", ui, 0, 0, typeof(SettingsPanel)).GetComponent<SettingsPanel>();
            settings.promoCanvas = view._promoW;
            settings.blocker = Obj("Blocker", settings.transform, 0, 0, typeof(RectTransform), typeof(Image), typeof(CanvasBlocker));
            settings.pannel = (RectTransform)Obj("SettingsPanel", settings.transform, 0, 0, typeof(RectTransform), typeof(Image)).transform;
            string[] toggles = { "MusicToggle", "SoundsToggle", "VibroToggle" };
            // Rows step down 80 px: Music at 80, Sounds at 0, Vibro at -80. The index doubles as
            // the AudioToggle.Toggles value, so the names must follow that enum's order.
            for (int i = 0; i < 3; i++)
                Tgl<AudioToggle>(toggles[i], settings.pannel, 0, 80 - 80 * i).ToggleType = (AudioToggle.Toggles)i;
            // Sits at the canvas's top right, 560 px right and 300 px up from the centre.
            Btn("SettingsButton", ui, 560, 300, settings.OpenSettingsPannel);

            GameObject langButton = Btn("LangButton", ui, -560, 300, null);
            // One blank sprite per Languages.Language name, in enum order, so English comes first.
            langButton.AddComponent<LangButton>().lang_array = Enum.GetNames(typeof(Languages.Language)).Select(Sp).ToArray();
            SlidingPanel slider = Obj("LangPanel", langButton.transform, 0, 0, typeof(RectTransform), typeof(SlidingPanel)).GetComponent<SlidingPanel>();
            ((RectTransform)slider.transform).sizeDelta = new Vector2(300, 400);
            slider.slide_direction = new Vector2(0, -1);
            slider.Rotator = (RectTransform)Obj("LangArrow", langButton.transform, 60, 0, typeof(RectTransform), typeof(Image)).transform;
            ScrollRect scroll = Obj("LangScroll", slider.transform, 0, 0, typeof(RectTransform), typeof(ScrollRect)).GetComponent<ScrollRect>();
            scroll.content = (RectTransform)Obj("LangContent", scroll.transform, 0, 0, typeof(RectTransform)).transform;
            // Toggles step down 60 px per enum value from 150, so English sits at 150 and Spanish,
            // the sixth, at -150.
            foreach (Languages.Language lang in Enum.GetValues(typeof(Languages.Language)))
                Tgl<LangToggle>(lang.ToString(), scroll.content, 0, 150 - 60 * (int)lang).lang = lang;
            // The language button opens the slider. Btn gave it no listener of its own.
            langButton.GetComponent<Button>().onClick.AddListener(slider.ShowMenu);

            PN_CanvasCompatibility push = Obj("PushLink", ui, 560, 200, typeof(PN_CanvasCompatibility)).GetComponent<PN_CanvasCompatibility>();
            Btn("News", push.transform, 0, 0, push.NewsBtn);

            Transform quitCanvas = Ui("QuitCanvas");
            QuitMenu quit = Obj("QuitMenu", quitCanvas, 0, 0, typeof(QuitMenu), typeof(KeyListener)).GetComponent<QuitMenu>();
            // Reads the View's music source, so View must be built earlier in this method.
            quit.music = view.mc_audio.au_music.gameObject;
            // This raycaster is what ShowMenu turns on and off, and Host.Click refuses clicks
            // under it while it is disabled.
            quit.PanelRaycaster = quitCanvas.gameObject.AddComponent<GraphicRaycaster>();
            quit.BackObject = Obj("QuitBack", quit.transform, 0, 0, typeof(RectTransform));
            quit.BackPanel = Obj("QuitShade", quit.BackObject.transform, 0, 0, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            quit.QuitMenuPanel = (RectTransform)Obj("QuitPanel", quit.BackObject.transform, 0, 0, typeof(RectTransform), typeof(Image)).transform;
            // OK and Cancel sit 160 px apart on the quit panel.
            Btn("OK", quit.QuitMenuPanel, -80, 0, quit.OkPressed);
            Btn("Cancel", quit.QuitMenuPanel, 80, 0, quit.CancelPressed);
        }

        static void Game()
        {
            Cam();
            C_View view = View(C_Enums.GameType.game);
            // The star has sprite "star" and no collider, and the view keeps what
            // EngineHost.Prefab returns for it.
            view._starOR = EngineHost.Prefab(Thing("Star", null, 0, 0, "star", 0, typeof(C_Star)));
            C_Game game = new GameObject("Game").AddComponent<C_Game>();
            game.mc_view = view;
            // The game and view hold references to each other.
            view.mc_game = game;
            game._obj_loca = new GameObject("Picture", typeof(C_LocaPosition));
            // Two picture templates: one with three pieces, one with four.
            game.ml_locaOb = new List<GameObject> { Picture("Picture3", 3), Picture("Picture4", 4) };
            C_selItem piece = Thing("Piece", null, 0, 0, null, 0, typeof(C_selItem)).GetComponent<C_selItem>();
            piece.m_spRen = piece.GetComponent<SpriteRenderer>();
            // A straight ramp from 0 at time 0 to 1 at time 1.
            piece.ac_curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            game._SelItemOR = EngineHost.Prefab(piece.gameObject);
            C_Ball ball = Thing("Ball", null, 0, 0, "ball", 0.25f, typeof(C_Ball)).GetComponent<C_Ball>();
            ball.tag = "ball";
            ball.m_spRen = ball.GetComponent<SpriteRenderer>();
            // Opacity rises over the first 0.2, holds until 0.7, and falls back to 0 by 1.
            ball.ac_opacity = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.2f, 1), new Keyframe(0.7f, 1), new Keyframe(1, 0));
            game.ml_ballOR = new List<GameObject> { EngineHost.Prefab(ball.gameObject) };

            var left = new GameObject("BorderLeft", typeof(C_AutoBorder));
            left.transform.position = new Vector3(-1.78f, 0, 0);
            for (int i = 1; i <= 4; i++)
            {
                // All four slots are made at the same local point of the left border, each with a
                // 0.4 collider and tag "item". Their renderers and scripts enter the game's lists
                // in order Slot1 to Slot4.
                GameObject slot = Thing("Slot" + i, left.transform, 0.38f, 0, null, 0.4f, typeof(C_ButItem));
                slot.tag = "item";
                game.ml_butItemSpRen.Add(slot.GetComponent<SpriteRenderer>());
                game.ml_butItemMC.Add(slot.GetComponent<C_ButItem>());
            }
            var right = new GameObject("BorderRight", typeof(AutoBorder));
            // The right border is set to the right type, and its exit button sits 0.25 to its left
            // and 0.75 up.
            right.GetComponent<AutoBorder>().me_BorderType = AutoBorder.BorderType.right;
            right.transform.position = new Vector3(1.78f, 0, 0);
            But(ButType.exit, right.transform, -0.25f, 0.75f, 0.3f);
            // A "fish_b" sprite with a 0.3 collider, tagged "fish".
            Thing("fish", null, 1.3f, -0.7f, "fish_b", 0.3f).tag = "fish";
            // On its own canvas 300 px below the centre, and wired to the game's NextLevelButton.
            game.nextSceneButton = Btn("Next", Ui("Canvas"), 0, -300, game.NextLevelButton);
        }

        static void RateMe()
        {
            Cam();
            // RateMe reuses a menu-type view with only a promo image.
            View(C_Enums.GameType.menu)._promoW = Obj("Promo", Ui("Canvas"), 0, 250, typeof(RectTransform), typeof(Image));
        }

        static void Push()
        {
            Cam();
            Transform ui = Ui("PushCanvas");
            PN_CanvasCompatibility push = ui.gameObject.AddComponent<PN_CanvasCompatibility>();
            Btn("Action", ui, 0, -150, push.ActionBtn);
            Btn("Menu", ui, -200, -250, push.MenuButton);
            // The back button returns to the menu through GoToSceneButton.
            Btn("Back", ui, -560, 300, null).AddComponent<GoToSceneButton>().target = Scenes.menu;
        }

        // Four places 1 apart on the picture (the picture root sits near x 0.31), the last off for three pieces.
        static GameObject Picture(string name, int pieces)
        {
            C_locaData loca = new GameObject(name).AddComponent<C_locaData>();
            loca.ml_pos = new List<Transform>();
            loca.ml_sprite = new List<Sprite>();
            loca.ml_spritesmall = new List<Sprite>();
            for (int i = 0; i < 4; i++)
            {
                // Indices 0 to 3 give (-0.5, 0.5), (0.5, 0.5), (-0.5, -0.5), (0.5, -0.5): top row
                // first, left before right.
                GameObject place = Thing("Place" + (i + 1), loca.transform, i % 2 == 0 ? -0.5f : 0.5f, i < 2 ? 0.5f : -0.5f, null, 0.4f);
                place.SetActive(i < pieces);
                loca.ml_pos.Add(place.transform);
                // Places past the piece count stay in ml_pos but get no sprites or proportion.
                // With three pieces, ml_pos has four entries and the other lists have three.
                if (i >= pieces) continue;
                loca.ml_sprite.Add(Sp("big" + (i + 1)));
                loca.ml_spritesmall.Add(Sp("small" + (i + 1)));
                // Proportions grow by 0.05 per piece: 0.45, 0.50, 0.55, 0.60.
                loca.ml_propor.Add(0.45f + 0.05f * i);
            }
            return EngineHost.Prefab(loca.gameObject);
        }

        static C_View View(C_Enums.GameType type)
        {
            var go = new GameObject("View");
            C_Audio audio = go.AddComponent<C_Audio>();
            AudioSource Source(string name, float seconds)
            {
                AudioSource src = Obj(name, go.transform, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>();
                src.clip = Clip(name, seconds);
                return src;
            }
            audio.au_music = Source("music", 3);
            // Only the music source loops. The effect clips are shorter, from 0.2 s to 3 s.
            audio.au_music.loop = true;
            audio.au_but = Source("but", 0.2f);
            audio.au_ballLup = Source("ballLup", 0.3f);
            audio.au_aplodisment = Source("aplodisment", 3);
            audio.au_movingOK = Source("movingOK", 0.5f);
            audio.au_movingNOT = Source("movingNOT", 0.5f);
            audio.au_scaleUP = Source("scaleUP", 0.3f);
            // C_View is added after C_Audio and its sources, and the two are linked both ways
            // before returning.
            C_View view = go.AddComponent<C_View>();
            view.me_gameType = type;
            view.mc_audio = audio;
            audio.mc_view = view;
            GameObject fader = Obj("Fader", go.transform, 0, 0, typeof(GUITexture), typeof(C_SceneFadeInOut));
            // The fader starts fully transparent.
            fader.GetComponent<GUITexture>().color = Color.clear;
            view.mc_sceneFadeInOut = fader.GetComponent<C_SceneFadeInOut>();
            // The fade curve rises from 0 at time 0 to 1 at time 0.5.
            view.mc_sceneFadeInOut.m_curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1));
            return view;
        }

        static void Cam()
        {
            // The MainCamera tag lets Camera.main, used by Host to locate and click objects, find
            // this camera.
            var cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            // Sits 10 units in front of the z = 0 plane where every object here is placed.
            cam.transform.position = new Vector3(0, 0, -10);
        }

        static Transform Ui(string name)
        {
            var root = new GameObject(name);
            // A child at local (560, 300) ends up at world (1.56, 0.83).
            root.transform.localScale = Vector3.one / 360;
            return root.transform;
        }

        static GameObject Obj(string name, Transform parent, float x, float y, params Type[] types)
        {
            var go = new GameObject(name, types);
            // With worldPositionStays false, localPosition is then set relative to the parent. A
            // null parent leaves the object at the root.
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        static GameObject Thing(string name, Transform parent, float x, float y, string sprite, float box, params Type[] types)
        {
            // SpriteRenderer always comes first, ahead of the requested components.
            GameObject go = Obj(name, parent, x, y, new[] { typeof(SpriteRenderer) }.Concat(types).ToArray());
            if (sprite != null) go.GetComponent<SpriteRenderer>().sprite = Sp(sprite);
            // A box of 0 means no collider. Otherwise the collider is box × box × 1.
            if (box > 0) go.AddComponent<BoxCollider>().size = new Vector3(box, box, 1);
            return go;
        }

        static GameObject But(ButType type, Transform parent, float x, float y, float size)
        {
            // The name and sprite follow the enum, so ButType.play gives "play" with sprite
            // "but_play".
            C_ButType but = Thing(type.ToString(), parent, x, y, "but_" + type, size, typeof(C_ButType)).GetComponent<C_ButType>();
            but.tag = "but";
            but.m_scale = 1.1f;
            but.me_butType = type;
            return but.gameObject;
        }

        static GameObject Btn(string name, Transform parent, float x, float y, UnityAction click)
        {
            // Every UI button also gets a ButtonClickSound. A null click leaves onClick for the
            // caller to wire.
            GameObject go = Obj(name, parent, x, y, typeof(RectTransform), typeof(Image), typeof(Button), typeof(ButtonClickSound));
            if (click != null) go.GetComponent<Button>().onClick.AddListener(click);
            return go;
        }

        // ButtonClickSound after the toggle's script, so the state set on enable makes no click.
        static T Tgl<T>(string name, Transform parent, float x, float y) where T : Component
            => Obj(name, parent, x, y, typeof(RectTransform), typeof(Toggle), typeof(T), typeof(ButtonClickSound)).GetComponent<T>();

        static Sprite Sp(string name)
        {
            // A blank 64×64 texture with its pivot at the centre.
            Sprite sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        /// <summary>
        /// A mono clip at 8000 Hz; the sample count is truncated, so 0.2 s gives 1600 samples.
        /// </summary>
        static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false);
    }
}
