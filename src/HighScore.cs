/*
 * Shows an online leaderboard that is fetched as XML in pages of 30 rows and laid out as animated
 * rows under a scroll content. Awake wires the buttons and reads the device mark, and Start hides
 * the page buttons and builds the URLs from Global's templates before loading page 1. GetData
 * reads the total count, starts a separate request for this device's score and hands the rows to
 * ShowData. ShowData creates one row per player, and each row's fill coroutine sets its texts when
 * the fill completes. SearchStage walks through the pages until it finds the row whose mark
 * matches this device. The static helpers call methods of the Android activity, and InfoPlayer and
 * Global hold the row fields, URL templates and pref keys.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;

public class HighScore : MonoBehaviour
{
    public static HighScore Instance;
    public RectTransform Content;
    public GameObject ItemPlayer;
    public GameObject ButtonLoad;
    public Button btnNext;
    public Button btnPrev;
    public Button btnOk;
    public Text message;
    string StrURL;
    string url_myscore;
    List<InfoPlayer> ListPlayer = new List<InfoPlayer>();
    /// <summary>
    /// This device's unique identifier; it is appended to the my-score URL and compared with each
    /// row's mark during the search.
    /// </summary>
    string mark;
    public int count, countpage, myscore;
    public int page, searchpage;
    bool searchLeft;
    /// <summary>
    /// Row i sits at local y = -i * 60 - 50, so the third row (i = 2) is at -170.
    /// </summary>
    float pos_y = -50;
    float dis_y = 60;
    public ManHinh _manhinh;

    public Sprite title1, title2, title3;

    public AudioSource audioClick;
    ManagerMusic managerMusic;

    void Awake()
    {
        managerMusic = new ManagerMusic();
        Instance = this;
        this.message.text = string.Empty;
        this.mark = SystemInfo.deviceUniqueIdentifier;
        page = 1;

        // The load button is shown only after a failed request, and clicking it requests the
        // current page again.
        this.ButtonLoad.GetComponent<Button>().onClick.AddListener(() =>
        {
            StartCoroutine(GetData(StrURL + page));
        });

        this.btnNext.onClick.AddListener(() =>
        {
            if (managerMusic.GetSound())
            {
                audioClick.Play();
            }

            GoToPage(1);//tang
        });

        this.btnPrev.onClick.AddListener(() =>
        {
            if (managerMusic.GetSound())
            {
                audioClick.Play();
            }

            GoToPage(-1);//giam
        });
    }

    void Start()
    {
        // Both page buttons stay hidden until the last row of a page finishes its fill in finish.
        btnNext.gameObject.SetActive(false);
        btnPrev.gameObject.SetActive(false);
        ReadData();
    }

    void LoadPage1()
    {
        StartCoroutine(GetData(StrURL + 1));
    }
    /// <summary>
    /// The reply body is parsed as a bare integer into myscore. On a request error, the error text
    /// and the retry button are shown instead.
    /// </summary>
    IEnumerator GetMyScore(string Url)
    {
        WWW www = new WWW(Url);
        yield return www;
        if (www.error != null)
        {
            message.text = "Internet connection problems! Please check again!";
            ButtonLoad.SetActive(true);
        }
        else
        {
            string str_score = www.text;
            myscore = int.Parse(str_score);
        }
    }
    IEnumerator GetData(string Url)
    {
        message.text = "Loading...";
        WWW www = new WWW(Url);
        yield return www;
        if (www.error != null)
        {
            message.text = "Internet connection problems! Please check again!";
            ButtonLoad.SetActive(true);
        }
        else
        {
            ButtonLoad.SetActive(false);
            XDocument doc = XDocument.Parse(www.text);
            // Only the count attribute of the first results element is read. (count + 29) / 30
            // rounds up to whole pages of 30, so 61 entries give 3 pages and 0 entries give 0.
            string str_count = doc.Descendants("results").Select(x => x.Attribute("count").Value).ToList()[0];
            count = int.Parse(str_count);
            this.countpage = (count + 29) / 30;
            // This request runs as its own coroutine beside this one, so myscore may be set after
            // the rows are already shown.
            StartCoroutine(GetMyScore(url_myscore + mark));

            var items = from x in doc.Descendants("items")
                        select new InfoPlayer
                        {
                            Id = x.Element("id").Value,
                            Name = x.Element("name").Value,
                            Score = x.Element("score").Value,
                            Email = x.Element("email").Value,
                            Mark = x.Element("mark").Value,
                            Pos = x.Element("pos").Value,
                        };
            ListPlayer = items.ToList();
            message.text = string.Empty;
            ShowData();
        }
    }
    /// <summary>
    /// Requests one page per call, starting at searchpage, and looks for a row whose mark equals
    /// this device's mark. Each miss moves one page and starts the coroutine again, and leaving
    /// 0..countpage ends the walk with Not Found and reloads page 1. With 7 pages, starting at page
    /// 5 and moving right, it requests pages 5, 6 and 7, then stops when it reaches 8.
    /// </summary>
    IEnumerator GetMyProfile()
    {
        message.text = string.Format("Searching...({0})", searchpage);
        if (searchpage > countpage || searchpage < 0)
        {
            message.text = "Not Found!";
            LoadPage1();
            yield return 0;
        }
        else
        {

            ButtonLoad.SetActive(false);
            print(searchpage);
            WWW www = new WWW(StrURL + searchpage);
            yield return www;
            if (www.error != null)
            {
                message.text = "Internet connection problems! Please check again!";
                ButtonLoad.SetActive(true);
            }
            else
            {
                message.text = string.Empty;
                XDocument doc = XDocument.Parse(www.text);

                // The direction is chosen only on the page saved under my_page. If that page's
                // first score is above the saved max score, later misses step to lower page
                // numbers; otherwise they step to higher ones. On any other page, the previous
                // direction stays.
                if (PlayerPrefs.GetInt(Global._pf_my_page) == this.searchpage)
                {
                    string str_score = doc.Descendants("items").Select(x => x.Element("score").Value).Take(1).ToArray()[0];
                    int score = int.Parse(str_score);
                    if (score > PlayerPrefs.GetInt(Global._pf_max_score))
                    {
                        this.searchLeft = true;
                    }
                    else
                    {
                        this.searchLeft = false;
                    }
                }

                var item = doc.Descendants("items").Where(x => x.Element("mark").Value == mark).Select(x => new InfoPlayer
                {
                    Id = x.Element("id").Value,
                    Name = x.Element("name").Value,
                    Score = x.Element("score").Value,
                    Email = x.Element("email").Value,
                    Mark = x.Element("mark").Value,
                    Pos = x.Element("pos").Value,
                }).ToList();
                // On a hit, the searched page becomes current and the whole page, not only the
                // matching row, replaces the list.
                if (item.Count > 0)
                {
                    this.page = searchpage;
                    this.ListPlayer.Clear();
                    var items = from x in doc.Descendants("items")
                                select new InfoPlayer
                                {
                                    Id = x.Element("id").Value,
                                    Name = x.Element("name").Value,
                                    Score = x.Element("score").Value,
                                    Email = x.Element("email").Value,
                                    Mark = x.Element("mark").Value,
                                    Pos = x.Element("pos").Value,
                                };
                    this.ListPlayer = items.ToList();
                    this.ShowData();
                }
                else
                {
                    if (this.searchLeft)
                    {
                        this.searchpage--;
                    }
                    else
                    {
                        this.searchpage++;
                    }

                    StartCoroutine(this.GetMyProfile());
                }
            }
        }
    }
    internal void SearchStage()
    {
        this.searchpage = 1;
        if (PlayerPrefs.HasKey(Global._pf_my_page))
        {
            this.searchpage = PlayerPrefs.GetInt(Global._pf_my_page);
        }

        StartCoroutine(this.GetMyProfile());
    }

    /// <summary>
    /// The value is a step of +1 or -1 from the buttons, and the move happens only if the new page
    /// lies in 1..countpage. On page 3 of 3, the next button therefore does nothing.
    /// </summary>
    internal void GoToPage(int value)
    {
        int nextPage = page + value;
        if (nextPage > 0 && nextPage <= this.countpage)
        {
            switch (value)
            {
                case 0:
                    page = 1; break;
                case -1:
                    page--;
                    break;
                case 1:
                    page++;
                    break;
                default:
                    break;
            }

            if (Content.transform.childCount > 0)
            {
                // Destroy takes effect at the end of the frame, so childCount stays the same
                // during the loop and each index still names a child.
                for (int i = 0; i < Content.transform.childCount; i++)
                {
                    Destroy(Content.transform.GetChild(i).gameObject);
                }
            }
            StartCoroutine(GetData(StrURL + page));
        }
    }

    void ShowData()
    {
        for (int i = 0; i < Content.transform.childCount; i++)
        {
            Destroy(Content.transform.GetChild(i).gameObject);
        }
        if (ListPlayer.Count > 0)
            page = (int.Parse(ListPlayer[0].Pos) / 30) + 1;//tra ve trang
        float width = ItemPlayer.GetComponent<RectTransform>().rect.width;
        // The content is 60 units tall per row, so 30 rows give 1800. Its y is then reset to 0 to
        // bring the top into view.
        float height = ListPlayer.Count * dis_y;
        Content.sizeDelta = new Vector2(width, height);
        Content.transform.position = new Vector2(Content.transform.position.x, 0);
        for (int i = 0; i < ListPlayer.Count; i++)
        {
            GameObject item = ICTools.AddChild(Content.gameObject, ItemPlayer);
            item.transform.localPosition = new Vector3(330, -i * dis_y + pos_y);

            Image img = item.GetComponent<Image>();
            // Even and odd rows fill from opposite ends.
            img.fillOrigin = (i % 2 == 0) ? 0 : 1;
            // Only the last row's coroutine is told it is last, and that coroutine is what shows
            // the page buttons.
            StartCoroutine(finish(0, img, ListPlayer[i], i == ListPlayer.Count - 1));
        }
    }

    /// <summary>
    /// Each call waits one frame. While value is below 1, it raises the fill and starts a fresh
    /// coroutine with the new value; otherwise it fills in the row's texts. The step is four times
    /// the unscaled frame time read before the wait, so the fill takes about a quarter second
    /// (about 15 frames at 60 per second) and still runs when the time scale is 0.
    /// </summary>
    IEnumerator finish(float value, Image img, InfoPlayer _player, bool last = false)
    {
        float delta = Time.unscaledDeltaTime * 4;
        yield return null;
        if (value < 1)
        {
            value += delta;
            img.fillAmount = value;
            StartCoroutine(finish(value, img, _player,last));
        }
        else
        {
            // The row prefab needs children named Title, Order, Name and Score, which FindChild
            // looks up by name.
            Image title = img.transform.FindChild("Title").GetComponent<Image>();
            Text order = img.transform.FindChild("Order").GetComponent<Text>();
            Text Name = img.transform.FindChild("Name").GetComponent<Text>();
            Text Score = img.transform.FindChild("Score").GetComponent<Text>();

            if (_player.Pos.Equals("1"))
            {
                title.sprite = title1;
                order.enabled = false;
            }
            else if (_player.Pos == "2")
            {
                title.sprite = title2;
                order.enabled = false;
            }
            else if (_player.Pos == "3")
            {
                title.sprite = title3;
                order.enabled = false;
            }
            else
            {
                // Ranks 1 to 3 get the medal sprites above; from rank 100 on, the title image is
                // hidden as well.
                int pos = int.Parse(_player.Pos);
                if (pos >= 100)
                {
                    title.enabled = false;
                }
                order.text = _player.Pos;
            }
            img.gameObject.name = _player.Pos;
            order.text = _player.Pos;
            Name.text = _player.Name;
            Score.text = _player.Score;

            if (last == true)
            {
                this.btnNext.gameObject.SetActive(true);
                this.btnPrev.gameObject.SetActive(true);
            }
        }
    }

    float LoadImg(float value, GameObject go, InfoPlayer _player)
    {
        if (value < 1)
        {
            value += Time.deltaTime;
            LoadImg(value, go, _player);
        }
        if (value >= 1)
        {
            value = 1;
            Image title = go.transform.FindChild("Title").GetComponent<Image>();
            Text order = go.transform.FindChild("Stage").GetComponent<Text>();
            Text Name = go.transform.FindChild("Name").GetComponent<Text>();
            Text Score = go.transform.FindChild("Score").GetComponent<Text>();
            if (_player.Pos.Equals("1"))
            {
                title.sprite = title1;
                order.enabled = false;
            }
            else if (_player.Pos == "2")
            {
                title.sprite = title2;
                order.enabled = false;
            }
            else if (_player.Pos == "3")
            {
                title.sprite = title3;
                order.enabled = false;
            }
            else
            {
                order.text = _player.Pos;
            }
            go.name = _player.Pos;
            Name.text = _player.Name;
            Score.text = _player.Score;
        }
        return value;
    }

    private void ReadData()
    {
        // Global.id fills the {0} game id slot of both templates, and the page number or mark is
        // appended to the end later.
        StrURL = string.Format(Global.url_top, Global.id);
        url_myscore = string.Format(Global.url_get, Global.id);

        LoadPage1();
    }

    private IEnumerator PostHighScore(string _url)
    {
        WWW hs_get = new WWW(_url);
        yield return hs_get;
    }

    void UpHighScore()
    {
        string email = PlayerPrefs.GetString(Global._pf_email);
        string _name = PlayerPrefs.GetString(Global._pf_name);
        if (string.IsNullOrEmpty(_name))
        {
            _name = "Player";
        }
        // The arguments follow url_up's placeholders: {0} is the saved max score, {1} the escaped
        // name, {2} the device id, {3} the escaped email and {4} the game id.
        string url = string.Format(Global.url_up, PlayerPrefs.GetInt(Global._pf_max_score), System.Uri.EscapeDataString(_name), SystemInfo.deviceUniqueIdentifier, System.Uri.EscapeDataString(email), Global.id);
        StartCoroutine(PostHighScore(url));
    }

    /// <summary>
    /// On Android, this asks the current Unity player activity for the email through its getEmail
    /// method; on other platforms the result is empty. In both cases the result is stored under the
    /// email key.
    /// </summary>
    public static string getEmail()
    {
        string email = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
            email = activity.Call<string>("getEmail");
        }

        PlayerPrefs.SetString(Global._pf_email, email);

        return email;
    }

    public static string getName()
    {
        string value = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
            value = activity.Call<string>("getName");
        }

        PlayerPrefs.SetString(Global._pf_name, value);
        return value;
    }

    public static void ShowAdmodFull()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            print("abc");
            AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("showFullAds");
        }
    }

    public static void ExitGame()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("showDialogGame");
        }
    }
}

/// <summary>
/// One leaderboard row as read from the XML. Every field stays a string, and Pos, the rank, is
/// parsed only where a number is needed.
/// </summary>
public class InfoPlayer
{
    public string Id;
    public string Name;
    public string Score;
    public string Email;
    public string Mark;
    public string Pos;
}

public class Global
{
    /// <summary>
    /// Example.Init replaces the host part of all three templates at startup. {4} here and {0} in
    /// the other two take the game id.
    /// </summary>
    public static string url_up = "http://score.example:8089/sc/score.jsp?partner_id=1&game_id={4}&score={0}&name={1}&mark={2}&email={3}";
    public static string url_top = "http://score.example:8089/sc/GetDC?game_id={0}&page=";
    public static string url_get = "http://score.example:8089/sc/getDiem?game_id={0}&mark=";

    public static int id = 456;

    //forsave
    public static string _pf_my_page = "my_page";
    public static string _pf_max_score = "max_score";
    public static string _pf_email = "email";
    public static string _pf_name = "name";
}
