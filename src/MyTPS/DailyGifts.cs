using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace MyTPS
{
    /// <summary>
    /// Five-day login gift cycle stored in PlayerPrefs under "Day" and "LastGiftDate".
    /// </summary>
    public class DailyGifts : MonoBehaviour
    {
        [System.Serializable]
        public class DayGift
        {
            public int day;
            public int money;
            public GameObject imageReceived;

            public GameObject btnTake;
            public GameObject receivedText;
            public Button btnBig;
        }

        public List<DayGift> dayGifts;

        public GameObject panelGifts;

        int lastDay;

        public void Init()
        {
            lastDay = PlayerPrefs.GetInt("Day", 1);
            string lastDate = PlayerPrefs.GetString("LastGiftDate", string.Empty);

            // With no saved date, yesterday is assumed so the first gift can be taken. A date
            // saved earlier in the device's own culture is read in it; one that neither culture
            // reads (the language changed since) reads as the earliest date, so the day's gift
            // can be taken.
            DateTime last = DateTime.Now.AddDays(-1);

            if (lastDate != string.Empty && !DateTime.TryParse(lastDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out last))
                DateTime.TryParse(lastDate, out last);

            panelGifts.SetActive(true);

            foreach (var d in dayGifts)
            {
                //если день подарка и он прошел береним от обмана
                if (lastDay == d.day)
                {
                    // Available only on a later calendar date. A later day in an earlier month of
                    // the same year also fails this test, and a moved clock can open it.
                    if (DateTime.Now.Year > last.Year || DateTime.Now.Month > last.Month || (DateTime.Now.Day > last.Day && DateTime.Now.Month == last.Month))
                    {
                        d.btnTake.SetActive(true);
                        d.btnBig.interactable = true;
                        d.imageReceived.SetActive(false);
                        d.receivedText.SetActive(false);
                    }
                    else
                    {
                        d.btnTake.SetActive(false);
                        d.btnBig.interactable = false;
                        d.imageReceived.SetActive(false);
                        d.receivedText.SetActive(false);

                        // Today's gift has already been taken, so the panel is hidden and entries
                        // after this one are not updated.
                        panelGifts.SetActive(false);

                        return;
                    }

                }

                //получен подарок
                if (lastDay > d.day)
                {
                    d.btnTake.SetActive(false);
                    d.imageReceived.SetActive(true);
                    d.receivedText.SetActive(true);
                    d.btnBig.interactable = false;
                }

                //не дошли до подарка
                if (lastDay < d.day)
                {
                    d.btnTake.SetActive(false);
                    d.imageReceived.SetActive(false);
                    d.receivedText.SetActive(false);
                    d.btnBig.interactable = false;
                }
            }
        }

        /// <summary>
        /// Pays the current day's gift and advances the day. Day 5 wraps to 1 because of the "== 6"
        /// check.
        /// </summary>
        public void GiftBtn()
        {
            foreach (var d in dayGifts)
            {
                if (lastDay == d.day)
                {
                    PlayerManager.inst.TakeMoney(d.money);
                    PlayerPrefs.SetInt("Day", d.day + 1 == 6 ? 1 : d.day + 1);
                    // Written as a long date string in the invariant culture and read back in
                    // it, so a change of the device's language or region keeps it readable.
                    PlayerPrefs.SetString("LastGiftDate", DateTime.Now.ToString("D", CultureInfo.InvariantCulture));
                    panelGifts.SetActive(false);

                    PlayerManager.inst.Save(true);
                }
            }
        }
    }

}
