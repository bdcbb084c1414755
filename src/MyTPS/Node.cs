using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// A point of the road network. A "TwoWay" road is driven both ways; any other mode only towards nextNode.
    /// widthDistance is the sideways distance of a lane from the node.
    /// </summary>
    public class Node : MonoBehaviour
    {
        public string mode = "TwoWay";
        public Transform nextNode, previousNode;
        public float widthDistance = 4f;
    }
}
