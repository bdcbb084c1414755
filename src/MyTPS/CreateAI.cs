/*
 * Spawns and clears the town's walking people and driving cars. Awake sets the singleton, and
 * Start then makes the first set. People come from PoolerForAI's humans pool and are disabled to
 * go back to it, while cars and drivers are instantiated and later destroyed. Both sets are kept
 * in private lists, so each call removes exactly what the previous call made before making new
 * ones.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// The town's people, walking between road nodes, and its traffic, driving along them.
    /// </summary>
    public class CreateAI : MonoBehaviour
    {
        public static CreateAI inst;

        public List<Node> nodes;
        public List<GameObject> cars;
        public List<GameObject> drivers;
        public int peopleCount = 4;
        public int carCount = 2;

        List<GameObject> people = new List<GameObject>();
        List<GameObject> traffic = new List<GameObject>();

        void Awake()
        {
            inst = this;
        }

        void Start()
        {
            CreateObjects(true);
        }

        /// <summary>
        /// Removes the people and traffic made before; with create, new ones start at random nodes.
        /// </summary>
        public void CreateObjects(bool create)
        {
            // People go back to their pool by being disabled; cars and drivers are destroyed.
            foreach (var p in people)
                if (p) p.SetActive(false);
            foreach (var t in traffic)
                if (t) Destroy(t);
            people.Clear();
            traffic.Clear();
            // With create false, or with no nodes, the method only clears; with an empty node
            // list, Random.Range(0, 0) would return 0 and nodes[0] would be out of range.
            if (!create || nodes.Count == 0)
                return;

            for (int i = 0; i < peopleCount; i++)
            {
                Node n = nodes[Random.Range(0, nodes.Count)];
                // A person stands widthDistance along the node's local x axis and is turned like
                // the node, e.g. 4 metres to its side with the default.
                var human = PoolerForAI.instance.TakeFromPool(PoolObjs.humans, n.transform.TransformPoint(n.widthDistance, 0f, 0f), n.transform.rotation);
                human.GetComponent<AIManager>().ChangeAIState(AIStates.walk);
                people.Add(human);
            }
            // The cars.Count check stops the loop when there are no car prefabs to pick from, so
            // no car is made.
            for (int i = 0; i < carCount && cars.Count != 0; i++)
            {
                Node n = nodes[Random.Range(0, nodes.Count)];
                var car = Instantiate(cars[Random.Range(0, cars.Count)], n.transform.position, Quaternion.identity);
                var driver = Instantiate(drivers[Random.Range(0, drivers.Count)]);
                // The car starts on the node itself and faces the next node, so it sets off along
                // the road.
                car.transform.LookAt(n.nextNode);
                AIVehicle vehicle = car.GetComponent<AIVehicle>();
                vehicle.myStatue = "NextPoint";
                vehicle.currentNode = n.transform;
                vehicle.lastNode = n.transform;
                vehicle.nextNode = n.nextNode;
                vehicle.Init();
                driver.GetComponent<AIManager>().InitMission(false, car.transform, 0, false, true);
                traffic.Add(car);
                // The driver goes into traffic next to its car, so the next call destroys both.
                traffic.Add(driver);
            }
        }
    }
}
