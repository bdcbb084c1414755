using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// A person's AI: walking the town, waiting for and riding in a taxi, sitting in a car, fleeing when
    /// frightened, dancing, or shooting at a target. A mission person (InitMission) also counts for the running
    /// repeat mission when killed.
    /// </summary>
    public class AIManager : MonoBehaviour
    {
        public float walkSpeed = 1.5f;
        public float runSpeed = 5f;
        public float damage = 5f;
        public float fireRate = 1.5f;
        public float range = 60f;
        public float fearTime = 5f;
        /// <summary>
        /// Seconds each step of getting into or out of a taxi takes.
        /// </summary>
        public float stepTime = 0.5f;

        [HideInInspector] public AIStates aiState;
        [HideInInspector] public AITaxi taxiStep;
        [HideInInspector] public Transform target;
        [HideInInspector] public bool getOut, fear;

        bool mission, running, canFear;
        Transform car, walkNode;
        int seat;
        float t;
        StatesManager sm;
        Animator anim;

        void Awake()
        {
            sm = GetComponent<StatesManager>();
            anim = GetComponent<Animator>();
        }

        void OnEnable()
        {
            // A pooled person starts afresh each time it is taken.
            sm.deathEvent += Die;
            getOut = fear = mission = running = false;
            canFear = true;
            target = car = walkNode = null;
            GetComponent<DestroyGameObject>().enabled = false;
            ChangeAIState(AIStates.stay);
        }

        void OnDisable()
        {
            sm.deathEvent -= Die;
        }

        /// <summary>
        /// fight starts shooting at the player at once, run makes the person run its way rather than walk it,
        /// canFear lets a hit frighten it away. fight and run have no evident meaning in the callers; these are
        /// the smallest that fit them. With a car the person sits in that car's seat.
        /// </summary>
        public void InitMission(bool fight, Transform car, int seat, bool run, bool canFear)
        {
            mission = true;
            running = run;
            this.canFear = canFear;
            if (car)
            {
                this.car = car;
                this.seat = seat;
                Sit(car.GetComponent<CarComponents>().sitPoint[seat]);
                ChangeAIState(AIStates.inCar);
            }
            else
            {
                ChangeAIState(AIStates.mission);
            }
            if (fight)
            {
                target = GameManager.instance.player;
                ChangeAIState(AIStates.shoot);
            }
        }

        /// <summary>
        /// Waits at the pickup for the taxi.
        /// </summary>
        public void InitTaxi()
        {
            ChangeAIState(AIStates.taxi);
            taxiStep = AITaxi.Idle;
        }

        /// <summary>
        /// Walks to the car and gets into its back seat, step by step.
        /// </summary>
        public void TaxiComponent(Transform car)
        {
            this.car = car;
            seat = 1;
            taxiStep = AITaxi.ToCar;
        }

        /// <summary>
        /// Dances one of two dances.
        /// </summary>
        public void InitDance(bool first)
        {
            ChangeAIState(AIStates.stay);
            if (anim) anim.SetBool(first ? "Dance1" : "Dance2", true);
        }

        public void ChangeAIState(AIStates state)
        {
            if (anim)
            {
                anim.SetBool(aiState.ToString(), false);
                anim.SetBool(state.ToString(), true);
            }
            aiState = state;
            t = state == AIStates.run ? fearTime : state == AIStates.shoot ? fireRate : stepTime;
        }

        /// <summary>
        /// A person who may be frightened runs away, unless it sits in a car or fights; a mission person goes
        /// back to its mission way once the fear time passes.
        /// </summary>
        public void Frighten()
        {
            if (!canFear || aiState == AIStates.shoot || aiState == AIStates.inCar || (aiState == AIStates.taxi && taxiStep != AITaxi.Idle && taxiStep != AITaxi.ToCar))
                return;
            fear = true;
            ChangeAIState(AIStates.run);
        }

        /// <summary>
        /// Moves towards the point at walking or running speed; true once there.
        /// </summary>
        public bool MoveTo(Vector3 point)
        {
            point.y = transform.position.y;
            if ((point - transform.position).sqrMagnitude > 0.01f)
                transform.LookAt(point);
            transform.position = Vector3.MoveTowards(transform.position, point, (running || fear ? runSpeed : walkSpeed) * Time.deltaTime);
            return (point - transform.position).sqrMagnitude < 0.04f;
        }

        void Update()
        {
            if (sm.dead)
                return;
            if (getOut && car && aiState != AIStates.taxi)
            {
                LeaveCar();
                ChangeAIState(target ? AIStates.shoot : fear ? AIStates.run : AIStates.walkAway);
            }
            switch (aiState)
            {
                case AIStates.walk:
                    Walk();
                    break;
                case AIStates.run:
                case AIStates.onFire:
                    MoveTo(transform.position + transform.forward);
                    t -= Time.deltaTime;
                    if (aiState == AIStates.onFire)
                        sm.ExplosionHit(10f * Time.deltaTime, false, true);
                    else if (t <= 0)
                        ChangeAIState(mission ? AIStates.mission : AIStates.walk);
                    break;
                case AIStates.walkAway:
                    MoveTo(transform.position + transform.forward);
                    break;
                case AIStates.shoot:
                    Shoot();
                    break;
                case AIStates.taxi:
                    Taxi();
                    break;
            }
        }

        void Walk()
        {
            var nodes = CreateAI.inst.nodes;
            if (!walkNode && nodes.Count != 0)
                walkNode = nodes[Random.Range(0, nodes.Count)].transform;
            if (walkNode && MoveTo(walkNode.position))
                walkNode = null;
        }

        void Shoot()
        {
            if (!target)
            {
                ChangeAIState(AIStates.stay);
                return;
            }
            Vector3 to = target.position - transform.position;
            if (!car)
                transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
            t -= Time.deltaTime;
            if (t > 0 || to.magnitude > range)
                return;
            t = fireRate;
            Fire(target, damage, transform);
        }

        /// <summary>
        /// A shot at the target: the vehicle the target sits in takes it, or else the target itself.
        /// </summary>
        public static void Fire(Transform target, float damage, Transform attacker)
        {
            var vehicle = target.root.GetComponent<VehicleHit>();
            if (target.root != target && vehicle)
            {
                vehicle.HitVehicle(damage, attacker, false, false);
                return;
            }
            var victim = target.GetComponent<StatesManager>();
            if (victim) victim.ExplosionHit(damage, false, false);
        }

        /// <summary>
        /// The steps of AITaxi: to the car, open the door, in, close it, sit; out, close it, walk away.
        /// </summary>
        void Taxi()
        {
            if (taxiStep == AITaxi.Idle)
                return;
            if (getOut && taxiStep < AITaxi.Sit)
            {
                ChangeAIState(AIStates.walkAway);
                return;
            }
            if (taxiStep == AITaxi.ToCar)
            {
                if (car && MoveTo(DoorOf(car, seat)))
                    taxiStep = AITaxi.OpenDoor;
                return;
            }
            if (taxiStep == AITaxi.Sit)
            {
                if (getOut)
                {
                    LeaveCar();
                    taxiStep = AITaxi.OutCar;
                    t = stepTime;
                }
                return;
            }
            t -= Time.deltaTime;
            if (t > 0)
                return;
            t = stepTime;
            switch (taxiStep)
            {
                case AITaxi.OpenDoor:
                    Sit(car.GetComponent<CarComponents>().sitPoint[seat]);
                    taxiStep = AITaxi.inCar;
                    break;
                case AITaxi.inCar:
                    taxiStep = AITaxi.RollDoor;
                    break;
                case AITaxi.RollDoor:
                    taxiStep = AITaxi.Sit;
                    break;
                case AITaxi.OutCar:
                    taxiStep = AITaxi.CloseDoor;
                    break;
                case AITaxi.CloseDoor:
                    ChangeAIState(AIStates.walkAway);
                    break;
            }
        }

        void Sit(Transform seatPoint)
        {
            transform.parent = seatPoint;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Collider>().enabled = false;
        }

        void LeaveCar()
        {
            if (car)
            {
                transform.parent = null;
                transform.position = DoorOf(car, seat);
                transform.rotation = Quaternion.Euler(0, car.eulerAngles.y - 90f, 0);
            }
            GetComponent<Collider>().enabled = true;
            car = null;
        }

        static Vector3 DoorOf(Transform car, int seat)
        {
            var cc = car.GetComponent<CarComponents>();
            if (cc.doors != null && seat < cc.doors.Length && cc.doors[seat].exit)
                return cc.doors[seat].exit.position;
            return car.position - car.right * 2f;
        }

        /// <summary>
        /// Each mission enemy killed counts in hits and raises trig; a sniper target is also resolved.
        /// </summary>
        void Die(bool player)
        {
            if (car)
                LeaveCar();
            ChangeAIState(AIStates.stay);
            var rmm = RepeatMissionManager.inst;
            if (mission && rmm.missionOn && rmm.missionObjects.Contains(gameObject))
            {
                var m = rmm.currentMission.repeatMission;
                if (m == RepeatMissions.Sniper || m == RepeatMissions.KillingBandits || m == RepeatMissions.NightClub)
                {
                    rmm.hits++;
                    rmm.trig = true;
                    if (m == RepeatMissions.Sniper)
                        rmm.counter++;
                }
            }
            GetComponent<DestroyGameObject>().enabled = true;
        }
    }
}
