/*
 * Spins the arrow about this object's up axis at speedRot degrees per second while sliding it back
 * and forth between start and end at speedPos units per second. The arrow begins at start, and
 * change records which point it is heading for.
 */
using UnityEngine;

public class ArrowRotate : MonoBehaviour
{
    public Transform arrow;
    public Transform start;
    public Transform end;
    public float speedRot;
    public float speedPos;

    private bool change;

    // Start is called before the first frame update
    void Start()
    {
        arrow.transform.position = start.position;
    }

    // Update is called once per frame
    void Update()
    {
        arrow.transform.Rotate(transform.up, Time.deltaTime * speedRot);

        if (change)
        {
            arrow.transform.position = Vector3.MoveTowards(arrow.transform.position, start.position, Time.deltaTime * speedPos);
            // MoveTowards returns the target itself once it is within one step, so this comparison
            // becomes true and the direction flips.
            if (arrow.transform.position == start.position) change = !change;
        }
        else
        {
            arrow.transform.position = Vector3.MoveTowards(arrow.transform.position, end.position, Time.deltaTime * speedPos);
            if (arrow.transform.position == end.position) change = !change;
        }
    }
}
