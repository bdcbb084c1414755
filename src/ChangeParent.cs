/// <summary>
/// Копирует объекты к указанному родителю, также передвигает объекты к своей будущей копии
/// </summary>

using System.Collections.Generic;
using UnityEngine;

public class ChangeParent : MonoBehaviour
{
    [System.Serializable]
    public class TransformObject
    {
        public GameObject obj;
        [HideInInspector]
        public GameObject copyObj;
    }

    /// <summary>
    /// Set in Awake to this object's transform, and every tracked object is moved under it.
    /// </summary>
    Transform newParent;
    public List<TransformObject> objects;

    List<TransformObject> mObjects = new List<TransformObject>();

    private void Awake()
    {
        newParent = transform;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Each listed object leaves an empty marker in its old parent at its old pose, and then
        // the object is reparented here, keeping its world pose.
        foreach (var item in objects)
        {
            GameObject copy = new GameObject();
            copy.name = item.obj.name + " Here";
            copy.transform.parent = item.obj.transform.parent;
            copy.transform.position = item.obj.transform.position;
            copy.transform.rotation = item.obj.transform.rotation;

            item.copyObj = copy;

            item.obj.transform.parent = newParent;

        }

        // Inspector entries and those added at runtime share mObjects, which LateUpdate follows.
        mObjects.AddRange(objects);
    }

    /// <summary>
    /// Does the same as Start for a single object, except that the marker is named with " Copy"
    /// rather than " Here".
    /// </summary>
    public void AddObject(GameObject go) {
        GameObject copy = new GameObject();
        copy.name = go.name + " Copy";
        copy.transform.parent = go.transform.parent;
        copy.transform.position = go.transform.position;
        copy.transform.rotation = go.transform.rotation;
        
        TransformObject obj = new TransformObject();
        obj.obj = go;
        obj.copyObj = copy;
        obj.obj.transform.parent = newParent;
        
        mObjects.Add(obj);
    }
    
    /// <summary>
    /// Runs after Update, so each frame every tracked object is put back on its marker's world
    /// position and rotation, following whatever its old parent did that frame.
    /// </summary>
    private void LateUpdate()
    {
        foreach (var item in mObjects)
        {
            item.obj.transform.position = item.copyObj.transform.position;
            item.obj.transform.rotation = item.copyObj.transform.rotation;
        }
    }
}
