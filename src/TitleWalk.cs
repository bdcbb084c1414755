using UnityEngine;

// Возвращает объект на начальную позицию после заданного времени
public class TitleWalk : MonoBehaviour
{
    Vector3 offset;
    float t;
    public float time = 60;

    // Start is called before the first frame update
    void Start()
    {
        offset = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Loops the position back to the start every time seconds, 60 by default, for scripted
        // walking.
        if(t > time)
        {
            t = 0;
            transform.position = offset;
        }

        t += Time.deltaTime;
    }
}
