/*
 * Decides when the ratePause panel is shown. Awake marks it done at once when the ads manager
 * reports a market other than Google, when Rate is saved as 1, or when DateRate holds today's day
 * of the year. Otherwise Update counts timer down in unscaled time, so pausing doesn't stop it,
 * and sets rateTime below zero. StartRatePanel runs a request, and only an error-free reply clears
 * rateTime, saves today's day and shows the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class RateGameTimer : MonoBehaviour
{
    public static RateGameTimer inst;

    public bool rateTime;
    public float timer;
    public GameObject ratePause;

    bool already;
    IEnumerator rate;

    private void Awake()
    {
        inst = this;

        if((AdsManager.Instance && AdsManager.Instance.market != AdsManager.Market.Google) ||
              PlayerPrefs.GetInt("Rate", 0) == 1 || 
              PlayerPrefs.GetString("DateRate", string.Empty) == DateTime.Now.DayOfYear.ToString()) {
            already = true;
            return;
        }

    }

    private void Update()
    {
        if (already) return;

        timer -= Time.unscaledDeltaTime;

        if(timer < 0)
        {
            already = true;
            rateTime = true;
        }

    }

    public void StartRatePanel()
    {
        if(rateTime)
        {
            // Stopping the previous coroutine keeps two requests from running at once.
            if (rate != null) StopCoroutine(rate);
            rate = RatePanel();
            StartCoroutine(rate);
        }
    }

    IEnumerator RatePanel()
    {
        WWW www = new WWW("http://google.com");
        yield return www;

        if(www.error != null)
        {
            yield break;
        }

        rateTime = false;
        PlayerPrefs.SetString("DateRate", DateTime.Now.DayOfYear.ToString());
        ratePause.SetActive(true);
    }

}
