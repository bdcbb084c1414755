/*
 * Draws a flat ribbon mesh along the navigation path from point to target, rebuilding it every
 * frame. Update asks NavMesh for a path, tells point through setDest whether one was found, then
 * LineRender turns each path corner into two side vertices half of width apart, joined by two
 * triangles per segment. The arrays are kept between frames and reallocated only when the corner
 * count changes.
 */
using UnityEngine;
using UnityEngine.AI;

public class CarLine : MonoBehaviour
{
    public Transform target;//目的地
    public CarNavMesh point;
    private NavMeshPath path;//导航地点列表
    private Mesh _mesh;
    private Vector3[] _positions;//渲染顶点面
    private Color[] _colors;//颜色
    private Vector2[] _uv;
    private int[] _indices;//索引
    public float width = 1;//宽度
    // Use this for initialization
    void Awake()
    {
        path = new NavMeshPath();
        // Reading MeshFilter.mesh gives this object its own mesh instance, so the ribbon is
        // written into that copy.
        _mesh = GetComponent<MeshFilter>().mesh;
    }

    // Update is called once per frame
    void Update()
    {
        if (target == null || point == null)
        {
            return;
        }
        // On failure, setDest makes the point path toward its car itself; on success it snaps to
        // the car's x and z instead. LineRender still runs after a failure, using whatever corners
        // path then holds.
        if (NavMesh.CalculatePath(point.transform.position, target.position, 4, path))
        {
            point.setDest = false;
        }
        else
        {
            point.setDest = true;
        }

        LineRender();
    }
    /// <summary>
    /// 销毁时清空位置数据
    /// </summary>
    public void Clear()
    {
        if (_mesh)
        {
            _mesh.Clear();
        }
        target = null;
        // With car null, CarNavMesh.Update does nothing.
        point.car = null;
    }

    void LineRender()
    {
        int vertexCount = path.corners.Length * 2;
        // Two triangles of three indices per segment, so 3 corners give 6 vertices and 12 indices.
        // With fewer than two corners this is zero or negative and the previous mesh is left as it
        // was.
        int indicesCount = (path.corners.Length - 1) * 3 * 2;

        if (indicesCount <= 0)
        {
            return;
        }

        if (_positions == null || _positions.Length != vertexCount)
        {
            _positions = new Vector3[vertexCount];
        }

        if (_colors == null || _colors.Length != vertexCount)
        {
            _colors = new Color[vertexCount];
        }

        if (_uv == null || _uv.Length != vertexCount)
        {
            _uv = new Vector2[vertexCount];
        }
        float start = point.transform.position.z;
        float end = target.position.z;
        for (int i = 0; i < path.corners.Length; i++)
        {
            Vector3 pos = path.corners[i];
            if (i != 0 && i != path.corners.Length - 1)//非首尾
            {
                Vector3 offsetPos = pos - path.corners[i + 1];
                // Removes from the vector to the next corner its part along the previous-to-next
                // line, leaving a sideways offset; its x sign and the z order of start and end
                // decide which vertex goes on which side.
                Vector3 offsetRight = offsetPos - Vector3.Project(offsetPos, path.corners[i - 1] - path.corners[i + 1]);
                if (offsetRight.x >= 0)
                {
                    if (start <= end)
                    {
                        _positions[i * 2] = pos + offsetRight.normalized * width * 0.5F;
                        _positions[i * 2 + 1] = pos - offsetRight.normalized * width * 0.5F;
                    }
                    else
                    {
                        _positions[i * 2] = pos - offsetRight.normalized * width * 0.5F;
                        _positions[i * 2 + 1] = pos + offsetRight.normalized * width * 0.5F;
                    }
                }
                else
                {
                    if (start <= end)
                    {
                        _positions[i * 2] = pos - offsetRight.normalized * width * 0.5F;
                        _positions[i * 2 + 1] = pos + offsetRight.normalized * width * 0.5F;
                    }
                    else
                    {
                        _positions[i * 2] = pos + offsetRight.normalized * width * 0.5F;
                        _positions[i * 2 + 1] = pos - offsetRight.normalized * width * 0.5F;
                    }
                }
            }
            else//首尾点
            {
                Vector3 forward;
                if (i == 0)
                {
                    // Turning Vector3.right by the rotation from forward onto the end segment
                    // gives a side direction for the end caps.
                    forward = Quaternion.FromToRotation(Vector3.forward, path.corners[i + 1] - pos) * Vector3.right;
                }
                else
                {
                    forward = Quaternion.FromToRotation(Vector3.forward, pos - path.corners[i - 1]) * Vector3.right;
                }
                _positions[i * 2] = pos + forward * width * 0.5F;
                _positions[i * 2 + 1] = pos - forward * width * 0.5F;
            }


            //line
            _uv[i * 2] = new Vector2(0, (float)i / (path.corners.Length - 1));
            _uv[i * 2 + 1] = new Vector2(1, (float)i / (path.corners.Length - 1));
            _colors[i * 2] = new Color(1, 1, 1, 1);
            _colors[i * 2 + 1] = new Color(1, 1, 1, 1);
        }

        // Indices depend only on the corner count, so they are rebuilt only when it changes.
        if (_indices == null || _indices.Length != indicesCount)
        {
            _indices = new int[indicesCount];
            for (int i = 0; i < path.corners.Length - 1; i++)
            {
                _indices[i * 6] = i * 2;
                _indices[i * 6 + 1] = i * 2 + 1;
                _indices[i * 6 + 2] = (i + 1) * 2 + 1;

                _indices[i * 6 + 3] = (i + 1) * 2 + 1;
                _indices[i * 6 + 4] = (i + 1) * 2;
                _indices[i * 6 + 5] = i * 2;
            }
        }
        // Clearing first drops the old triangles, so a shorter vertex array never leaves indices
        // pointing past its end.
        _mesh.Clear();
        _mesh.vertices = _positions;
        _mesh.colors = _colors;
        _mesh.uv = _uv;
        _mesh.triangles = _indices;
    }
}
