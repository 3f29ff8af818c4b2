/*
 * Builds the menu scene in code: a canvas holding the main menu and its buttons, the menu music, a
 * shared fade panel, and the settings, high-score and exit panels. Each panel script is wired to
 * the fade, the shared click sound and the menu, and all the panels start hidden. On the first
 * Build in the process it also sends demo score entries through SeedScores and waits for them to
 * finish. The high-score panel gets its row template from Row, which builds it once and keeps it
 * in a static field.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using static Parts;
using UnityEngine.UI;

public static class MenuScene
{
    static GameObject row;
    static bool seeded;

    public static void Build()
    {
        if (!seeded)
        {
            // The flag is set before seeding, so SeedScores runs at most once per process, even if
            // it throws.
            seeded = true;
            SeedScores(100, "demo");
        }
        GameObject canvas = Child("Canvas", null);
        canvas.AddComponent<RectTransform>();

        GameObject menuObject = Child("menu", canvas.transform);
        Menu menu = menuObject.AddComponent<Menu>();
        // This call gives the menu object the animator that the high-score panel's animMenu reads
        // below through GetComponent.
        Animator(menuObject, "OutMenu", 0.5f, "TriggerButton");
        AudioSource click = menuObject.AddComponent<AudioSource>();
        click.clip = new AudioClip("click");
        menu.btnPlay = Button("btnPlay", menuObject.transform, menu.Play);
        menu.btnSetting = Button("btnSetting", menuObject.transform, menu.Setting);
        menu.btnShop = Button("btnShop", menuObject.transform, menu.Shop);
        Button("btnExit", menuObject.transform, menu.ExitGame);

        GameObject music = Child("musicMenu", canvas.transform);
        music.AddComponent<MusicMenu>();
        AudioSource musicSource = music.AddComponent<AudioSource>();
        musicSource.clip = new AudioClip("menuMusic");

        // One fade panel is shared by the menu and by every panel script below.
        GameObject fade = Child("fade", canvas.transform);
        Animator(fade);
        fade.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
        menu.pnFade = fade;

        GameObject pSetting = Child("pSetting", canvas.transform);
        Setting setting = pSetting.AddComponent<Setting>();
        Animator(pSetting, "FadeOut", 0.3f, "TriggerAnimSetting");
        setting.fade = fade;
        setting.menu = menuObject;
        setting.audioClick = click;
        setting.audioBGMenu = musicSource;
        setting.btnSound = Button("btnSound", pSetting.transform, setting.Sound);
        setting.btnMusic = Button("btnMusic", pSetting.transform, setting.Music);
        Button("btnClose", pSetting.transform, setting.Close);
        setting.soundOn = new Sprite("soundOn", 1, 1);
        setting.soundOff = new Sprite("soundOff", 1, 1);
        setting.musicOn = new Sprite("musicOn", 1, 1);
        setting.musicOff = new Sprite("musicOff", 1, 1);
        menu.pnSetting = pSetting;

        GameObject pHighscore = Child("pHighscore", canvas.transform);
        PHighscore panel = pHighscore.AddComponent<PHighscore>();
        HighScore high = pHighscore.AddComponent<HighScore>();
        Animator(pHighscore, "Close", 0.3f, "TriggerAnimSetting");
        panel.fade = fade;
        panel.animMenu = menuObject.GetComponent<Animator>();
        panel.audioClick = click;
        GameObject content = Child("Content", pHighscore.transform);
        high.Content = content.AddComponent<RectTransform>();
        high.ItemPlayer = Row();
        // The load, next and previous buttons get no listener here, and the load button starts
        // hidden.
        high.ButtonLoad = Button("ButtonLoad", pHighscore.transform, null).gameObject;
        high.ButtonLoad.SetActive(false);
        high.btnNext = Button("btnNext", pHighscore.transform, null);
        high.btnPrev = Button("btnPrev", pHighscore.transform, null);
        high.btnOk = Button("btnOk", pHighscore.transform, panel.Close);
        high.message = Child("message", pHighscore.transform).AddComponent<Text>();
        high.audioClick = click;
        high.title1 = new Sprite("title1", 1, 1);
        high.title2 = new Sprite("title2", 1, 1);
        high.title3 = new Sprite("title3", 1, 1);
        menu.pnHighscore = pHighscore;

        GameObject pExit = Child("pExit", canvas.transform);
        PExit exit = pExit.AddComponent<PExit>();
        Animator(pExit, "Out", 0.3f, "TriggerAnimExit");
        exit.fade = fade;
        exit.audioClick = click;
        Button("btnYes", pExit.transform, exit.Yes);
        Button("btnNo", pExit.transform, exit.No);
        menu.pnExit = pExit;

        // All four panels are hidden last, after their scripts and children are wired.
        foreach (GameObject panelObject in new[] { fade, pSetting, pHighscore, pExit })
        {
            panelObject.SetActive(false);
        }
    }

    /// <summary>Players sent to the score server stand-in as the game's url_up does; marks PREFIX1..N.</summary>
    public static void SeedScores(int players, string prefix)
    {
        using (HttpClient client = new HttpClient())
        {
            // Starts one GET per player on a shared client and blocks until all finish; player i
            // fills the template with i × 10, the prefix and index joined by an encoded space, the
            // prefix and index, that same text followed by @mail, and Global.id. Task.WaitAll
            // throws an AggregateException if any request fails.
            Task.WaitAll(Enumerable.Range(1, players).Select(i => client.GetStringAsync(string.Format(Global.url_up,
                i * 10, prefix + "%20" + i, prefix + i, prefix + i + "@mail", Global.id))).ToArray());
        }
    }

    static GameObject Row()
    {
        // Built on the first call and reused afterward: a 600 by 55 row with a Title image and
        // Order, Name and Score texts.
        if (row == null)
        {
            row = Host.Prefab("ItemPlayer");
            row.AddComponent<RectTransform>().sizeDelta = new Vector2(600, 55);
            row.AddComponent<Image>().fillAmount = 0;
            Child("Title", row.transform).AddComponent<Image>();
            foreach (string name in new[] { "Order", "Name", "Score" })
            {
                Child(name, row.transform).AddComponent<Text>();
            }
        }
        return row;
    }

    static Button Button(string name, Transform parent, Action onClick)
    {
        GameObject go = Child(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        // A null handler leaves the button without a listener.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }
}
