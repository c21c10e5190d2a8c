/*
 * Shows a rate-the-game pop-up and pays a 50-coin reward once the player returns from the rating
 * page. Show opens it only if it can claim Constant.WAIT_POPUP, and otherwise sets WAIT_TO_SHOW.
 * Rate_Click opens the rating page and arms CLICK_RATE. OnApplicationPause then sets
 * SettingController.RATED on resume.
 */
using TalroDor.BallX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class RateApp : MonoBehaviour
{
    bool CLICK_RATE = false;

    public AudioSource _audioSource;
    public AudioClip _bonusClip;
    public bool WAIT_TO_SHOW = false;
    public Text CoinNumberText;

    /// <summary>
    /// Unlike MoreApp.Show this needs no network data, so it decides at once between showing and
    /// waiting.
    /// </summary>
    public void Show()
    {
        Debug.Log("Show rate app");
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

    /// <summary>
    /// Acts only after Rate_Click. Leaving the app sets PROCESS_OUT_APP; returning marks the game
    /// as rated, hides the pop-up and pays 50 coins, once per click.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("Pause " + pauseStatus);
        if (CLICK_RATE)
        {
            Constant.PROCESS_OUT_APP = pauseStatus;

            if (!pauseStatus)
            {
                CLICK_RATE = false;
                SettingController.RATED = true;
                GetComponent<Animator>().SetTrigger("hide");
                Invoke("Unactive", 2);

                StartCoroutine(Bonus(50));
            }
        }
    }

    /// <summary>
    /// Plays the bonus sound when sound is on, counts the coin label up in 0.2 s steps of bonus /
    /// 5, and then stores the bonus and shows the saved total.
    /// </summary>
    IEnumerator Bonus(int bonus)
    {
        if (SettingController.SOUND_STATE == (int)SettingController.SOUND_ACTIVE.ON)
        {
            _audioSource.PlayOneShot(_bonusClip);
        }

        int plus = bonus / 5;
        int number_coin = Utils.GetCoins();
        for (int i = 0; i < 5; i++)
        {
            CoinNumberText.text = (number_coin + plus * i).ToString();
            yield return new WaitForSeconds(0.2f);
        }

        Utils.AddCoins(bonus);
        CoinNumberText.text = Utils.GetCoins().ToString("#,##");
    }

    /// <summary>
    /// Releases WAIT_POPUP so a queued pop-up may claim it, and arms the resume handler that pays
    /// the reward.
    /// </summary>
    public void Rate_Click()
    {
        Application.OpenURL(Constant.RATE_APP_URL);
        CLICK_RATE = true;

        SettingController.CAN_MORE_ACTION = false;
        Constant.WAIT_POPUP = false;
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

}
