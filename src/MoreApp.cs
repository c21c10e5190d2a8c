/*
 * Shows a pop-up that promotes another game and pays a coin reward after the player follows its
 * store link. Show posts the ids already recorded under INSTALL_APP_KEY to the more-app API and
 * fills the title, stars and rating count from the JSON reply. It then loads the logo and opens
 * the pop-up, or sets WAIT_TO_SHOW if the shared Constant.WAIT_POPUP flag is already taken.
 * Download_Click opens the store page and arms CLICK_DOWNLOAD. When the app resumes,
 * OnApplicationPause records game_id, hides the pop-up and runs Bonus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MoreApp : MonoBehaviour
{
    string API_MORE_APP = Constant.API_MORE_APP;
    /// <summary>
    /// PlayerPrefs key under which the recorded game ids are kept as one comma-separated string.
    /// </summary>
    string INSTALL_APP_KEY = "INSTALL_APP_KEY2";
    string store_url = string.Empty;
    string logo_url = string.Empty;
    string game_id = string.Empty;
    public RawImage Logo;
    public Text Title, RateNumber;
    public Image[] Stars;
    public Sprite[] StarSprites;
    bool CLICK_DOWNLOAD = false;
    public bool WAIT_TO_SHOW = false;
    public AudioSource _audioSource;
    public AudioClip _bonusClip;
    public Text CoinNumberText;
    /// <summary>
    /// Coroutine that must be started by the caller; it yields twice, once for the API reply and
    /// once for the logo download.
    /// </summary>
    public IEnumerator Show()
    {
        WWWForm form = new WWWForm();
        form.AddField("os", "android");

        string apps = GET_APP();
        Debug.Log("App " + apps);
        form.AddField("game_ids", apps);

        WWW www = new WWW(API_MORE_APP, form);
        yield return www;

        bool RenderComplete = false;

        Dictionary<string, object> MORE_APP_DATA = new Dictionary<string, object>();
        try
        {
            Debug.Log("Diction more app " + www.text);
            MORE_APP_DATA = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;

            // Only store_url and rate_number are checked; a missing game_id, logo, name or rate
            // key throws inside the try, so the catch leaves RenderComplete false and nothing is
            // shown.
            if (MORE_APP_DATA != null && MORE_APP_DATA.ContainsKey("store_url") && MORE_APP_DATA.ContainsKey("rate_number"))
            {
                store_url = MORE_APP_DATA["store_url"] as string;
                game_id = MORE_APP_DATA["game_id"] as string;
                logo_url = Constant.MY_DOMAIN + MORE_APP_DATA["logo"];

                Title.GetComponent<Text>().text = MORE_APP_DATA["name"] as string;
                float rate = float.Parse(MORE_APP_DATA["rate"].ToString());

                if (rate > 0)
                {
                    // For rate 3.6 the loop runs to ceil 4: stars 0–2 are full (3.6 ≥ 0.7, 1.7,
                    // 2.7) and star 3 is half (3.6 > 3.25). For 2.1, star 2 fails both tests and
                    // the loop breaks, leaving it unchanged.
                    for (int i = 0; i < Mathf.Ceil(rate); i++)
                    {
                        Debug.Log("Rate " + rate);

                        if (rate >= i + 0.7)
                        {
                            Stars[i].sprite = StarSprites[0];
                        }
                        else if (rate > i + 0.25)
                        {
                            Stars[i].sprite = StarSprites[1];
                        }
                        else
                        {
                            break;
                        }
                    }

                    RateNumber.text = "(" + MORE_APP_DATA["rate_number"] + ")";
                }
                RenderComplete = true;
            }
        }
        catch (Exception)
        {

        }

        // RenderComplete stays false when the reply did not parse, so no logo request is made and
        // the pop-up stays hidden.
        if (logo_url != null && RenderComplete)
        {
            WWW logo_www = new WWW(logo_url);
            yield return logo_www;
            Logo.GetComponent<RawImage>().texture = logo_www.texture;

            // Constant.WAIT_POPUP lets only one pop-up claim the screen at a time; when it is
            // taken, WAIT_TO_SHOW is set instead of showing.
            if (!Constant.WAIT_POPUP)
            {
                Constant.WAIT_POPUP = true;
                this.gameObject.SetActive(true);
            }
            else
            {
                WAIT_TO_SHOW = true;
            }
        }
    }

    /// <summary>
    /// Acts only after Download_Click. Leaving the app sets PROCESS_OUT_APP; coming back records
    /// game_id, hides the pop-up and pays 50 coins, once per click.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (CLICK_DOWNLOAD)
        {
            Constant.PROCESS_OUT_APP = pauseStatus;

            if (!pauseStatus)
            {
                CLICK_DOWNLOAD = false;
                ADD_APP(game_id);

                GetComponent<Animator>().SetTrigger("hide");
                Invoke("Unactive", 2);

                StartCoroutine(Bonus(50));
            }
        }
    }

    /// <summary>
    /// Arms CLICK_DOWNLOAD so the next resume pays the reward, and releases WAIT_POPUP for other
    /// pop-ups.
    /// </summary>
    public void Download_Click()
    {
        Application.OpenURL(store_url);
        CLICK_DOWNLOAD = true;

        SettingController.CAN_MORE_ACTION = false;
        Constant.WAIT_POPUP = false;
    }

    /// <summary>
    /// Counts the display up in steps of bonus / 5 (10 for 50) every 0.2 s, showing coins +0, +10 …
    /// +40, then adds the real bonus and shows the saved total.
    /// </summary>
    IEnumerator Bonus(int bonus)
    {
        if (SettingController.SOUND_STATE == (int)SettingController.SOUND_ACTIVE.ON)
        {
            _audioSource.PlayOneShot(_bonusClip);
        }

        int plus = bonus / 5;
        int number_coin = TalroDor.BallX.Utils.GetCoins();
        for (int i = 0; i < 5; i++)
        {
            CoinNumberText.text = (number_coin + plus * i).ToString();
            yield return new WaitForSeconds(0.2f);
        }

        TalroDor.BallX.Utils.AddCoins(bonus);
        CoinNumberText.text = TalroDor.BallX.Utils.GetCoins().ToString("#,##");
    }

    public void Cancel_Click()
    {
        SettingController.CAN_MORE_ACTION = false;
        Constant.WAIT_POPUP = false;

        GetComponent<Animator>().SetTrigger("hide");
        Invoke("Unactive", 1);
    }

    void Unactive()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns an empty string when nothing has been recorded yet, so the first request sends an
    /// empty game_ids field.
    /// </summary>
    string GET_APP()
    {
        if (PlayerPrefs.HasKey(INSTALL_APP_KEY))
        {
            return PlayerPrefs.GetString(INSTALL_APP_KEY);
        }
        return string.Empty;
    }

    /// <summary>
    /// Appends with a comma separator: stored "a" plus "b" gives "a,b". An id is appended again if
    /// it is already present.
    /// </summary>
    void ADD_APP(string app_id)
    {
        string storeApp = PlayerPrefs.GetString(INSTALL_APP_KEY);
        PlayerPrefs.SetString(INSTALL_APP_KEY, storeApp.Length > 0 ? storeApp + "," + app_id : app_id.ToString());
    }
}
