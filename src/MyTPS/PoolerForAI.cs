/*
 * Keeps lists of people that are handed out when inactive and count as returned once disabled. The
 * town's list is filled in Awake with humansCount random prefabs. The arena's list is filled by
 * FillPoolArena, which also keeps the prefabs it was given for growing that pool later.
 * TakeFromPool hands out the first inactive object and makes a new one when every object is
 * active. ClearPoolArena destroys the arena's objects and empties its list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// Pools of people: the town's, made at start, and the arena's, filled for a Carmageddon round. An object
    /// goes back to its pool by being disabled; a pool grows when every object is out.
    /// </summary>
    public class PoolerForAI : MonoBehaviour
    {
        public static PoolerForAI instance;

        public List<GameObject> humans;
        public int humansCount = 10;

        Dictionary<PoolObjs, List<GameObject>> pools = new Dictionary<PoolObjs, List<GameObject>>
        {
            { PoolObjs.humans, new List<GameObject>() },
            { PoolObjs.arena, new List<GameObject>() }
        };
        List<GameObject> arenaPeople;

        void Awake()
        {
            instance = this;
            for (int i = 0; i < humansCount; i++)
                pools[PoolObjs.humans].Add(Create(humans));
        }

        GameObject Create(List<GameObject> prefabs)
        {
            var go = Instantiate(prefabs[Random.Range(0, prefabs.Count)]);
            go.SetActive(false);
            return go;
        }

        public GameObject TakeFromPool(PoolObjs pool, Vector3 position, Quaternion rotation)
        {
            var list = pools[pool];
            // Destroyed entries fail the o check, so they are skipped but stay in the list.
            var go = list.Find(o => o && !o.activeSelf);
            if (!go)
            {
                go = Create(pool == PoolObjs.humans ? humans : arenaPeople);
                list.Add(go);
            }
            // Detaching from any earlier parent means the object no longer moves with it once
            // placed.
            go.transform.parent = null;
            go.transform.position = position;
            go.transform.rotation = rotation;
            go.SetActive(true);
            return go;
        }

        public void FillPoolArena(List<GameObject> people, int count)
        {
            arenaPeople = people;
            // Each call adds count more objects to any arena objects already there, unless
            // ClearPoolArena ran first.
            for (int i = 0; i < count; i++)
                pools[PoolObjs.arena].Add(Create(people));
        }

        public void ClearPoolArena()
        {
            foreach (var go in pools[PoolObjs.arena])
                if (go) Destroy(go);
            pools[PoolObjs.arena].Clear();
        }
    }
}
