/*
 * Gives out cash on a cooldown and can be smashed, with both timestamps kept in PlayerPrefs under
 * keys suffixed by ID so they survive restarts. Init must be called to load them and register on
 * the minimap; Update then counts the remaining seconds down. HitATM breaks the machine at zero
 * health, and ATMMessage, fired when a GG-tagged collider enters the ATMTrigger child, reports the
 * wait or pays out.
 */
using UnityEngine;
using System;

namespace MyTPS
{
    public class ATM : MonoBehaviour
    {
        public GameObject atm;
        public GameObject brokenATM;
        public Transform pos_1, pos_2;

        public AudioClip crash, electro;
        public GameObject item;

        public int ID;
        public float waitCash = 600;
        public float waitDest = 3600;
        public float hp;
        private float curHP;

        /// <summary>
        /// Saved moments as DateTime ticks of 100 ns each; 0 when nothing was saved, which leaves
        /// no wait.
        /// </summary>
        private ulong lastCashTime;
        private ulong destroyTime;
        public float cashMoney = 300;
        private bool cashes;
        private bool destroy;

        private float secCash;
        private float secDest;

        public void Init()
        {
            Minimap.inst.AddObject(transform, 5);
            curHP = hp;
            lastCashTime = ulong.Parse(PlayerPrefs.GetString("LastCash" + ID, "0"));
            destroyTime = ulong.Parse(PlayerPrefs.GetString("Destroy" + ID, "0"));

            // Ticks divided by 10,000,000 give elapsed seconds: cash taken 120 s ago with waitCash
            // 600 leaves secCash 480, so the cooldown is still on.
            secCash = waitCash - (ulong)(DateTime.Now.Ticks - (long)lastCashTime) / 10000000;
            if (secCash > 0)
            {
                cashes = true;
            }

            secDest = waitDest - (ulong)(DateTime.Now.Ticks - (long)destroyTime) / 10000000;
            if (secDest > 0)
            {
                destroy = true;
                // Restores the broken state; zero health also makes HitATM ignore further hits.
                curHP = 0;
                brokenATM.SetActive(true);
                atm.SetActive(false);
            }
        }

        /// <summary>
        /// Only the hit that takes health from above zero to zero or below breaks it: hp 100 hit
        /// for 60 then 50 breaks on the second hit.
        /// </summary>
        public void HitATM(float damage)
        {
            if (curHP <= 0)
                return;

            curHP -= damage;

            if (curHP <= 0)
            {
                GetComponent<AudioSource>().PlayOneShot(crash);
                GetComponent<AudioSource>().PlayOneShot(electro);
                Instantiate(item, pos_1.position, Quaternion.identity);
                Instantiate(item, pos_2.position, Quaternion.identity);

                ObjectPooler.instance.SpawnFromPool("Light", transform.position + Vector3.up * 1.5f, Quaternion.identity);

                brokenATM.SetActive(true);
                atm.SetActive(false);
                destroyTime = (ulong)DateTime.Now.Ticks;
                PlayerPrefs.SetString("Destroy" + ID, destroyTime.ToString());
                destroy = true;

                PoliceManager.inst.PlusStar(1);
            }
        }

        private void Update()
        {
            // The broken state is checked first, so the cash cooldown is not updated while broken;
            // once secDest goes negative the ATM is repaired with full health.
            if (destroy)
            {
                secDest = waitDest - (ulong)(DateTime.Now.Ticks - (long)destroyTime) / 10000000;

                if (secDest < 0)
                {
                    destroy = false;
                    brokenATM.SetActive(false);
                    atm.SetActive(true);
                    curHP = hp;
                }
            }
            else if(cashes)
            {
                secCash = waitCash - (ulong)(DateTime.Now.Ticks - (long)lastCashTime) / 10000000;

                if (secCash < 0)
                {
                    cashes = false;
                }
            }
        }

        public void GiveMoney()
        {
            PlayerManager.inst.TakeMoney((int)cashMoney);
            lastCashTime = (ulong)DateTime.Now.Ticks;
            PlayerPrefs.SetString("LastCash" + ID, lastCashTime.ToString());
            cashes = true;
        }

        public void ATMMessage()
        {
            if (destroy)
                PlayerManager.inst.TextMessage(4, "ATM is broken, wait " + CheckTime(0), true);
            else if(cashes)
                PlayerManager.inst.TextMessage(4, "No money on the account, wait " + CheckTime(1), true);
            else
            {
                RateGameTimer.inst.StartRatePanel();
                PlayerManager.inst.TextMessage(4, "Received cash +" + cashMoney, true);
                GiveMoney();
            }
        }

        /// <summary>
        /// 0 reads secDest, 1 reads secCash, anything else gives an empty string; 754.6 seconds
        /// shows as "12m 34s".
        /// </summary>
        private string CheckTime(int id)
        {
            string time = string.Empty;
            switch(id)
            {
                case 0:
                    time = ((int)secDest / 60).ToString("00") + "m" + " " + ((int)secDest % 60).ToString("00") + "s";
                    break;
                case 1:
                    time = ((int)secCash / 60).ToString("00") + "m" + " " + ((int)secCash % 60).ToString("00") + "s";
                    break;
            }
            return time;
        }
    }
}

/// <summary>
/// Forwards a GG-tagged collider entering this trigger to the ATM found on this object or a parent.
/// </summary>
public class ATMTrigger : MonoBehaviour
{
    MyTPS.ATM atm;

    void Awake()
    {
        atm = GetComponentInParent<MyTPS.ATM>();
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("GG"))
        {
            atm.ATMMessage();
        }
    }
}
