/*
 * Flashes a blood overlay: Blood starts a coroutine that makes the group fully opaque, then fades
 * it at 3 per second, about a third of a second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
namespace MyTPS
{
    public class BloodScreen : MonoBehaviour
    {
        public CanvasGroup gridBlood;//CanvasGroup
        public void Blood()
        {
            StartCoroutine(BloodIE());
        }
        IEnumerator BloodIE()
        {
            gridBlood.alpha = 1.0f;
            while (gridBlood.alpha >= 0.1f)
            {
                gridBlood.alpha -= Time.deltaTime * 3.0f;
                yield return null;
            }
        }
    }
}
