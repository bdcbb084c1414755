/// <summary>
/// Отключает коллайдер, если его нет на специальной карте. Коллайдер включается, если игрок в определенной области
/// </summary>

using System.Collections.Generic;
using UnityEngine;
using MyTPS;

public class CollidersOnMap : MonoBehaviour
{
    /// <summary>
    /// One region, an X/Z rectangle taken from the area object's position and scale. The colliders
    /// found under objectsOnMap are enabled only while the tracked transform is inside it.
    /// </summary>
    [System.Serializable]
    public class AreaMap
    {
        public struct Plane
        {
            public float maxX, minX, maxZ, minZ;
            public Plane(float maxX, float minX, float maxZ, float minZ)
            {
                this.maxX = maxX;
                this.minX = minX;
                this.maxZ = maxZ;
                this.minZ = minZ;
            }
        }

        public GameObject area;
        public List<GameObject> objectsOnMap;

        [HideInInspector]
        public List<Collider> colliders;
        [HideInInspector]
        public Plane planeCoord;
        [HideInInspector]
        public bool areaEnable;
    }

    public List<AreaMap> areas;

    /// <summary>
    /// Transform of the first DriveVehicle found at Start; only its position is tested.
    /// </summary>
    Transform pl;
    /// <summary>
    /// True while some area has its colliders on, and then only leaving is checked, so at most one
    /// area is on at a time.
    /// </summary>
    bool anyEnable;

    // Start is called before the first frame update
    void Start()
    {
        pl = FindObjectOfType<DriveVehicle>().transform;

        foreach (var item in areas)
        {
            Vector3 pos = item.area.transform.position;
            // localScale is taken as the full size in world units, so an area at x = 50 with scale
            // 100 spans X from 0 to 100.
            Vector3 scale = item.area.transform.localScale;

            item.colliders = new List<Collider>();
            foreach (var i in item.objectsOnMap)
            {
                item.colliders.AddRange(i.GetComponentsInChildren<Collider>());
            }

            // Every collider starts disabled, so it stays off until the player enters its area.
            foreach (var i in item.colliders)
            {
                i.enabled = false;
            }

            item.planeCoord = new AreaMap.Plane(
                pos.x + scale.x/2f, 
                pos.x - scale.x/2f, 
                pos.z + scale.z/2f, 
                pos.z - scale.z/2f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // With an area on, only the area marked on is tested. Once the player is outside it, its
        // colliders go off and the flags clear, so the next frame searches again.
        if(anyEnable)
        {
            foreach (var item in areas)
            {
                if(item.areaEnable)
                {
                    // The bounds are inclusive, so standing exactly on an edge counts as inside.
                    if (!(pl.position.x < item.planeCoord.minX) &&
                        !(pl.position.x > item.planeCoord.maxX) &&
                        !(pl.position.z < item.planeCoord.minZ) &&
                        !(pl.position.z > item.planeCoord.maxZ)) continue;
                    
                    // Destroyed colliders compare equal to null and are dropped rather than
                    // touched, and walking from the end keeps the removal from skipping entries.
                    for (var i = item.colliders.Count - 1; i >= 0; i--)
                    {
                        if (null == item.colliders[i]) {
                            item.colliders.Remove(item.colliders[i]);
                            continue;
                        }
                        
                        item.colliders[i].enabled = false;
                    }
                    
                    item.areaEnable = false;

                    anyEnable = false;

                }
            }
        }
        else
            foreach (var item in areas)
            {
                // The first area containing the player has its colliders turned on. The return
                // then stops the search, so overlapping areas are never on together.
                if (pl.position.x < item.planeCoord.minX) continue;
                if (pl.position.x > item.planeCoord.maxX) continue;
                if (pl.position.z < item.planeCoord.minZ) continue;
                if (pl.position.z > item.planeCoord.maxZ) continue;

                for (var i = item.colliders.Count - 1; i >= 0; i--)
                {
                    if (null == item.colliders[i]) {
                        item.colliders.Remove(item.colliders[i]);
                        continue;
                    }
                    item.colliders[i].enabled = true;
                }
                

                item.areaEnable = true;

                anyEnable = true;

                return;
            }

    }
}
