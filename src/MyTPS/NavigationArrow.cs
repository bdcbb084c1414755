/*
 * Points a world-space arrow at a target and shows the distance to it. RotateOnOff is the switch:
 * on sets the target, shows the arrow and meter and clears the text; off hides both and stops
 * Update from touching them. inst holds the last instance to run Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyTPS
{
    public class NavigationArrow : MonoBehaviour
    {
        public static NavigationArrow inst;

        public Transform arrow;
        public Transform target;
        public GameObject meter;

        public bool rotate;

        Text textMeters;

        private void Awake()
        {
            textMeters = meter.GetComponent<Text>();
            inst = this;
        }

        private void Update()
        {
            if (rotate)
            {
                arrow.rotation = Quaternion.LookRotation(target.position - arrow.position);
                // "00" rounds and pads to at least two digits, so 7.6 shows as "08 m" and 1234.2
                // as "1234 m".
                textMeters.text = Vector3.Distance(target.position, arrow.position).ToString("00") + " m";
            }
        }

        public void RotateOnOff(Transform t, bool on)
        {
            if (on)
            {
                rotate = true;
                target = t;
                arrow.gameObject.SetActive(true);
                textMeters.text = string.Empty;
                meter.SetActive(true);
            }
            else
            {
                rotate = false;
                arrow.gameObject.SetActive(false);
                meter.SetActive(false);
            }
        }

    }

}
