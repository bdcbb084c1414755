using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// A person of the Carmageddon arena walking its points, with new ones at the end. Each one knocked out is
    /// an arena hit and brings a new person.
    /// </summary>
    public class ArenaPeople : MonoBehaviour
    {
        public List<Transform> points = new List<Transform>();

        int next;
        AIManager ai;
        StatesManager sm;

        void Awake()
        {
            ai = GetComponent<AIManager>();
            sm = GetComponent<StatesManager>();
        }

        void OnEnable()
        {
            points.Clear();
            next = 0;
            sm.deathEvent += Knocked;
        }

        void OnDisable()
        {
            sm.deathEvent -= Knocked;
        }

        void Update()
        {
            if (ai.aiState != AIStates.mission || next >= points.Count || !ai.MoveTo(points[next].position))
                return;
            if (++next < points.Count)
                return;
            points = RepeatMissionManager.inst.GetArenaPoints();
            next = 0;
        }

        void Knocked(bool player)
        {
            RepeatMissionManager.inst.counter++;
            RepeatMissionManager.inst.GivePeopleToArena();
        }
    }
}
