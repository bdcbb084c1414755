using UnityEngine;
using UnityEngine.UI;

namespace MyTPS
{
    /// <summary>
    /// The player's police stars, up to five; one is lost after loseTime seconds without a new one.
    /// </summary>
    public class PoliceManager : MonoBehaviour
    {
        public static PoliceManager inst;

        public int stars;
        public bool canStars = true;
        public float loseTime = 30f;
        public Text starsText;

        float t;

        void Awake()
        {
            inst = this;
        }

        public void PlusStar(int count)
        {
            if (!canStars)
                return;
            stars = Mathf.Clamp(stars + count, 0, 5);
            t = loseTime;
            starsText.text = new string('*', stars);
        }

        void Update()
        {
            if (stars == 0)
                return;
            t -= Time.deltaTime;
            if (t <= 0)
            {
                stars--;
                t = loseTime;
                starsText.text = new string('*', stars);
            }
        }
    }
}
