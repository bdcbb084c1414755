/*
 * Edit-mode tool that lays out copies of pointStart in a grid under this object when create is
 * ticked, and destroys them when clear is ticked.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 生成代码
/// </summary>
[ExecuteInEditMode]//在编辑器执行
public class CarMagArea : MonoBehaviour
{
    public GameObject pointStart;
    private List<GameObject> points;//炸弹生成范围列表
    public int length;//生成数量
    public int weigth;//生成宽度
    public float range = 5;//生成间隔距离
    /// <summary>
    /// create and clear act as one-shot buttons: Update resets each flag after acting on it.
    /// </summary>
    public bool create;//运行
    public bool clear;//清除
    void Update()
    {
        if (create)
        {
            if (points == null)
            {
                points = new List<GameObject>();
            }
            else
            {
                foreach (var item in points)
                {
                    // DestroyImmediate is used because this also runs outside play mode; the old
                    // grid is removed before a new one is made.
                    DestroyImmediate(item);
                }
                points.Clear();
            }
            float starX = pointStart.transform.position.x;
            float starZ = pointStart.transform.position.z;
            create = false;
            for (int i = 0; i < length; i++)
            {
                for (int j = 0; j < weigth; j++)
                {
                    //生成格子
                    if (i != 0)
                    {
                        // Row 0 gets no copies, so length 3, weigth 2 and range 5 give 4 copies at
                        // z offsets 5 and 10 and x offsets 0 and 5.
                        points.Add(Instantiate(pointStart, new Vector3(starX, pointStart.transform.position.y, starZ), Quaternion.identity, transform));
                    }
                    starX += range;
                }
                starZ += range;
                starX = pointStart.transform.position.x;
            }
        }
        if (clear)
        {
            clear = false;
            if (points != null)
            {
                foreach (var item in points)
                {
                    DestroyImmediate(item);
                }
                points.Clear();
            }
        }
    }
}
