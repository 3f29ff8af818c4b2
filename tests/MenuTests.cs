/*
 * xUnit tests for the Menu scene. Each starts the scene through Example, sets sound and music
 * prefs, clicks buttons and runs simulated time. It then asserts on button tints, animator states,
 * panels, timeScale, prefs, Android activity calls handled by Host, and the leaderboard. Open is
 * the shared setup; given a button, it also clicks it and waits one second so the menu's out
 * animation and its end event have run. The leaderboard tests use the score server at Global's
 * urls, and one redirects url_top to a closed local port to cover failure and recovery.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static GameObject Open(string button = null, int sound = 1, int music = 1)
    {
        Example.Start("Menu");
        // Prefs are written after Example.Start but before the first Host.Frame, so the scene's
        // start code sees these values.
        PlayerPrefs.SetInt("sound", sound);
        PlayerPrefs.SetInt("music", music);
        Host.Frame();
        GameObject menu = Host.Find("menu");
        if (button != null)
        {
            Assert.True(Host.Click(button));
            Host.Run(1);
        }
        return menu;
    }

    static Image Img(string name) => Host.Find(name).GetComponent<Image>();

    static bool Active(string name) => Host.Find(name).activeInHierarchy;

    /// <summary>
    /// Row objects are named by their order number; when the row is absent, the null-conditional
    /// makes the comparison null == row, which is false.
    /// </summary>
    static bool Shown(string row) => Host.Find(row)?.transform.FindChild("Order").GetComponent<Text>().text == row;

    [Theory]
    [InlineData("btnSetting", "pSetting")]
    [InlineData("btnShop", "pHighscore")]
    [InlineData("btnPlay", null)]
    public void M1_MenuButtonPlaysOutThenOpensItsPanelOrLoadsSelect(string button, string panel)
    {
        GameObject menu = Open();
        Assert.True(Host.Click(button));
        // Clicking tints the pressed button red (green and blue zero) and turns off raycasts on
        // the other two while the menu plays OutMenu.
        Assert.Equal(0f, Img(button).color.g);
        Assert.Equal(0f, Img(button).color.b);
        Assert.Equal(2, new[] { "btnPlay", "btnSetting", "btnShop" }.Count(b => !Img(b).raycastTarget));
        Assert.Equal("OutMenu", menu.GetComponent<Animator>().state);
        // The images are captured before the run; for Play the scene changes during it.
        Image[] buttons = new[] { "btnPlay", "btnSetting", "btnShop" }.Select(Img).ToArray();
        Host.Run(1);
        Assert.True(buttons.All(b => b.raycastTarget));
        // After 1 s all three buttons take raycasts again. Play has loaded scene 1; the others
        // show fade and their panel with time frozen.
        if (panel == null)
        {
            Assert.Equal(1, Application.loadedLevel);
            return;
        }
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Active("fade") && Active(panel));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void M2_MenuMusicPlaysOnStartOnlyWhenMusicIsOn(int music)
    {
        Open(null, 1, music);
        // With music 0 in prefs, musicMenu must not be playing after the first frame.
        Assert.Equal(music == 1, Host.Find("musicMenu").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void M3_SettingsToggleSoundAndMusicBothWaysThenClose()
    {
        GameObject menu = Open("btnSetting");
        AudioSource music = Host.Find("musicMenu").GetComponent<AudioSource>();
        Host.Click("btnSound");
        Host.Click("btnMusic");
        // Reading with default 1 proves both prefs were written as 0, not left unset.
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("sound", 1), PlayerPrefs.GetInt("music", 1)));
        Assert.Equal(("soundOff", "musicOff"), (Img("btnSound").sprite.name, Img("btnMusic").sprite.name));
        Assert.False(music.isPlaying);
        Host.Click("btnSound");
        Host.Click("btnMusic");
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("sound"), PlayerPrefs.GetInt("music")));
        Assert.Equal(("soundOn", "musicOn"), (Img("btnSound").sprite.name, Img("btnMusic").sprite.name));
        Assert.True(music.isPlaying);
        // Close starts the fade's FadeOut. After 1 s time runs again, the menu is back in its Menu
        // state, and both panels are hidden.
        Host.Click("btnClose");
        Assert.Equal("FadeOut", Host.Find("fade").GetComponent<Animator>().state);
        Host.Run(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Menu", menu.GetComponent<Animator>().state);
        Assert.False(Active("pSetting") || Active("fade"));
    }

    [Theory]
    [InlineData("btnYes", true)]
    [InlineData("btnNo", false)]
    public void M4_ExitPanelYesQuitsNoHides(string button, bool quits)
    {
        Open();
        Host.Click("btnExit");
        Assert.True(Active("fade") && Active("pExit"));
        Host.Click(button);
        Host.Run(1);
        // Yes requests quit and leaves panel and fade up; No hides them.
        Assert.Equal(quits, Host.quitRequested);
        Assert.Equal(quits, Active("pExit") && Active("fade"));
    }

    [Fact]
    public void M5_LeaderboardShowsRowsAndOwnScoreAndPagesToTheLastPageWhileTimeIsFrozen()
    {
        Example.Init();
        // Uploads 99999 for Me under this device before opening, so Me ranks first on page one.
        Get(string.Format(Global.url_up, 99999, "Me", SystemInfo.deviceUniqueIdentifier, "me@mail", Global.id));
        Open("btnShop");
        HighScore high = Host.Find("pHighscore").GetComponent<HighScore>();
        // btnNext turning active marks the first page as loaded; time stays frozen while the panel
        // is open.
        Assert.True(Host.RunUntil(() => Active("btnNext"), 3));
        Assert.Equal(0f, Time.timeScale);
        Transform first = Host.Find("1").transform;
        Assert.Equal("title1", first.FindChild("Title").GetComponent<Image>().sprite.name);
        // Row 1 shows a title1 sprite instead of its order text, while row 4 shows its number.
        Assert.False(first.FindChild("Order").GetComponent<Text>().enabled);
        Assert.Equal("Me", first.FindChild("Name").GetComponent<Text>().text);
        Assert.Equal("4", Host.Find("4").transform.FindChild("Order").GetComponent<Text>().text);
        Assert.Equal(99999, high.myscore);
        // Prev on the first page leaves page at 1.
        Host.Click("btnPrev");
        Assert.Equal(1, high.page);
        // The scene's 100 demo players and Me: the fourth page is the last, rows 91 to 101.
        foreach (string last in new[] { "60", "90", "101" })
        {
            Host.Click("btnNext");
            Assert.True(Host.RunUntil(() => Shown(last), 3));
        }
        Assert.True(Shown("91") && Host.Find("1") == null);
        // Next on the last page keeps page 4 and its rows.
        Host.Click("btnNext");
        Host.Run(0.5f);
        Assert.Equal(4, high.page);
        Assert.True(Shown("91") && Shown("101"));
        Host.Click("btnOk");
        Host.Run(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Active("pHighscore") || Active("fade"));
    }

    [Theory]
    [InlineData(RuntimePlatform.Android)]
    [InlineData(RuntimePlatform.LinuxPlayer)]
    public void M6_IdentityReadFromTheActivityOnlyOnAndroidByHighscore(RuntimePlatform platform)
    {
        Example.Start("Menu");
        int dialogs = 0;
        Host.platform = platform;
        // On Android the menu copies the handled email and name into prefs on its first frame;
        // elsewhere they stay empty, and HighScore.getEmail follows the same rule.
        Host.Handle("getEmail", a => "x@y");
        Host.Handle("getName", a => "Ann");
        Host.Handle("showDialogGame", a => dialogs++);
        bool android = platform == RuntimePlatform.Android;
        Host.Frame();
        Assert.Equal(android ? ("x@y", "Ann") : ("", ""), (PlayerPrefs.GetString(Global._pf_email), PlayerPrefs.GetString(Global._pf_name)));
        Assert.Equal(android ? "x@y" : "", HighScore.getEmail());
        Assert.Equal(android ? "x@y" : "", PlayerPrefs.GetString(Global._pf_email));
        // cls_public calls the handlers on both platforms; afterwards the name pref is Ann either
        // way, and ExitGame opens one dialog.
        Assert.Equal(("x@y", "Ann"), (cls_public.getEmail(), cls_public.getName()));
        Assert.Equal("Ann", PlayerPrefs.GetString(Global._pf_name));
        cls_public.ExitGame();
        Assert.Equal(1, dialogs);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android)]
    [InlineData(RuntimePlatform.LinuxPlayer)]
    public void ExitButtonOpensTheActivityDialogOnAndroidElseTheExitPanel(RuntimePlatform platform)
    {
        Example.Start("Menu");
        int dialogs = 0;
        Host.platform = platform;
        Host.Handle("getEmail", a => "");
        Host.Handle("getName", a => "");
        Host.Handle("showDialogGame", a => dialogs++);
        Host.Click("btnExit");
        bool android = platform == RuntimePlatform.Android;
        // On Android btnExit calls showDialogGame instead of opening pExit.
        Assert.Equal(android ? 1 : 0, dialogs);
        Assert.Equal(!android, Active("pExit"));
    }

    [Fact]
    public void AClipFiresItsEventAtItsEndWhileTimeRunsOrIsFrozen()
    {
        Open();
        Host.Click("btnSetting");
        Host.Frame();
        // One frame after the click the panel is still hidden; it opens when the out clip ends.
        // The close clip's event also fires while timeScale is 0.
        Assert.False(Active("pSetting"));
        Host.Run(1);
        Assert.True(Active("pSetting"));
        Assert.Equal(0f, Time.timeScale);
        Host.Click("btnClose");
        Host.Run(1);
        Assert.False(Active("pSetting"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void ClickSoundOnlyWhenSoundIsOn(int sound)
    {
        Open(null, sound);
        Host.Click("btnPlay");
        // The menu AudioSource's play count equals the sound pref, 1 or 0.
        Assert.Equal(sound, Host.Find("menu").GetComponent<AudioSource>().plays);
    }

    [Theory]
    [InlineData(1, 0, "soundOn", "musicOff")]
    [InlineData(0, 1, "soundOff", "musicOn")]
    public void SettingsShowTheStoredPrefsOnStart(int sound, int music, string soundSprite, string musicSprite)
    {
        Open("btnSetting", sound, music);
        // The setting buttons' sprites follow prefs written before the first frame.
        Assert.Equal((soundSprite, musicSprite), (Img("btnSound").sprite.name, Img("btnMusic").sprite.name));
    }

    [Fact]
    public void LeaderboardWithoutServerSaysSoAndReloadLoadsOnceOneAnswers()
    {
        Example.Init();
        // Binding port 0 yields a free loopback port. It is released at once, so nothing listens
        // there and the leaderboard request fails.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        string top = Global.url_top;
        // url_top is swapped only while opening and restored in finally, so a failed assertion
        // cannot leave it pointing at the dead port.
        Global.url_top = url + "sc/GetDC?game_id={0}&page=";
        try
        {
            Open("btnShop");
            Assert.True(Host.RunUntil(() => Active("ButtonLoad"), 3));
        }
        finally
        {
            Global.url_top = top;
        }
        Assert.Equal("Internet connection problems! Please check again!", Host.Find("message").GetComponent<Text>().text);
        using (HttpListener server = new HttpListener { Prefixes = { url } })
        {
            server.Start();
            // The listener answers one request with a one-item results document. After ButtonLoad,
            // row 1 must show Ann and the button must hide.
            server.BeginGetContext(r => server.EndGetContext(r).Response.Close(Encoding.UTF8.GetBytes("<results count=\"1\"><items><id>1</id>"
                + "<name>Ann</name><score>7</score><email/><mark>a</mark><pos>1</pos></items></results>"), false), null);
            Host.Click("ButtonLoad");
            Assert.True(Host.RunUntil(() => Host.Find("1")?.transform.FindChild("Name").GetComponent<Text>().text == "Ann", 3));
        }
        Assert.False(Active("ButtonLoad"));
    }

    static void Get(string url)
    {
        using (HttpClient client = new HttpClient())
        {
            // Blocks until the GET finishes; Wait rethrows a failed request as an
            // AggregateException.
            client.GetStringAsync(url).Wait();
        }
    }
}
