/*
 * Moves a boat by setting its transform directly. Each Update runs a state machine, starting from
 * the enum's default value: Idle bobs and wiggles the hull, Up blends it to a raised nose-up pose
 * over one second once the speed factor passes 1.1, Run lifts it on a speed-scaled curve, and Down
 * blends back once the factor drops under 1.3. Steer and Run then add yaw and horizontal motion
 * from input on top of that pose. The timers t1 and t2 and the blend start pose are shared and
 * reset by InitParam at each transition.
 */
using UnityEngine;
using CnControls;
namespace MyTPS
{
    public class BoatController : MonoBehaviour
    {
        public float forceSpeed;
        public float waterLevel;
        public float backSpeed;
        public float maxSteer;
        public float angleUp;
        public float maxDeltaSpeed;
        /// <summary>
        /// Speed factor: starts at 1, climbs toward maxDeltaSpeed with forward input, falls toward
        /// -maxDeltaSpeed/3 in reverse and relaxes to 1 without input; it sets step size, engine
        /// pitch, lift height and state changes.
        /// </summary>
        float deltaSpeed = 1.0f;
        public float wiggleSpeed = 0.6f;

        public float idleLiftSpeed = 0.2f;
        public float liftSpeed = 0.6f;

        public float speedSteer = 1f;
        public float speedRotStop = 1f;
        public float speedRotate = 1f;

        //initializem componentele
        public AnimationCurve idleWiggleUpCurve;
        public AnimationCurve idleLift;
        /// <summary>
        /// Run height curve, scaled by 5 × deltaSpeed / maxDeltaSpeed on top of a 0.4 rise.
        /// </summary>
        public AnimationCurve forwardLiftCurve;
        public Transform sit;
        BoatState state;
        Rigidbody rb;
        AudioSource source;

        //initializezam variabilele
        float steer;
        Vector3 offsetPos;
        Quaternion wiggleQuat;
        Quaternion offsetRot;
        float speedWiggle;
        /// <summary>
        /// t1 is progress of the current wiggle or up/down blend, with values past 1 meaning done;
        /// delta caches this frame's Time.deltaTime for the helpers.
        /// </summary>
        float t1, delta;
        Vector3 lastPos;
        bool change;
        float t2;
        Vector3 speedVector;
        Vector3 velocity;
        /// <summary>
        /// Direction locks: once forward drive starts, reverse input is ignored, and the other way
        /// round, until the speed factor settles below 1.1 with no input.
        /// </summary>
        bool swapVelocityW, swapVelocityS;
        /// <summary>
        /// Set by OnCollisionEnter and cleared at the end of Run, so input is ignored for the
        /// following Update.
        /// </summary>
        bool col;

        //la start.
        void Start()
        {
            //incarcam componentele
            rb = GetComponent<Rigidbody>();
            source = GetComponent<AudioSource>();

            //incarcam variabilele
            steer = 0.0f;
            WiggleInit();//initializam wiggle (animatia de asteptare, valurile pe mare)
        }
        void Update()
        {
            delta = Time.deltaTime;
            lastPos = transform.position;
            //sunetul de motor
            source.pitch = deltaSpeed / maxDeltaSpeed * 0.7f + 0.6f;

            //masina de stari
            switch (state)
            {
                case BoatState.Idle:

                    IdleLift();
                    // Leaving Idle captures the current pose in InitParam so UpDown blends from
                    // it.
                    if (deltaSpeed > 1.1f)
                    {
                        InitParam();
                        state = BoatState.Up;
                    }
                    break;
                case BoatState.Up:
                    UpDown(true);
                    if (t1 > 1.0f) { state = BoatState.Run; }
                    break;
                case BoatState.Run:
                    Lift();
                    if (deltaSpeed < 1.3f)
                    {
                        InitParam();
                        state = BoatState.Down;
                    }
                    break;
                case BoatState.Down:
                    UpDown(false);
                    if (t1 > 1.0f) { state = BoatState.Idle; }
                    break;
                case BoatState.Stop:
                    break;
            }
            Steer();//miscarea stanga-dreapta
            Run();//miscarea inainte-inapoi
        }
        //valoarea variabilelor initiale.
        void InitParam()
        {
            t1 = 0.0f;
            t2 = 0.0f;
            offsetRot = transform.rotation;
            offsetPos = transform.position;
        }
        //mutare sus-jos
        void IdleLift()
        {
            // With idleLiftSpeed 0.2 the bob loops every five seconds.
            t2 += delta * idleLiftSpeed;
            if (t2 > 1.0f) { t2 = 0.0f; }
            float lift = waterLevel + idleLift.Evaluate(t2);
            transform.position = new Vector3(transform.position.x, lift, transform.position.z);
            if (t1 > 1.0f) { WiggleInit(); } else { WiggleRot(); }

        }
        //mutare sus-jos
        void Lift()
        {
            t2 += delta * liftSpeed;
            if (t2 > 1.0f) { t2 = 0.0f; }
            // Example: curve 0.2, factor 5, max 10 gives waterLevel + 0.4 + 0.2 × 5 × 0.5 =
            // waterLevel + 0.9.
            float lift = waterLevel + 0.4f + forwardLiftCurve.Evaluate(t2) * 5.0f * deltaSpeed / maxDeltaSpeed;
            transform.position = new Vector3(transform.position.x, lift, transform.position.z);
            if (t1 > 1.0f) { WiggleRun(); } else { WiggleRot(); }

        }
        //initializem wiggle (animatia de asteptare, valurile pe mare)
        void WiggleInit()
        {
            t1 = 0.0f;
            // Pitch alternates between -1 to -1.5 degrees and -4.5 to -5 degrees: a draw of 1.5
            // gives -1.5, or -4.5 when negated first.
            float x = Random.Range(1.5f, 2.0f);
            if (change) { x = -x; }
            x -= 3.0f;
            change = !change;
            // Reseeds Unity's shared random generator with whole seconds plus the instance ID, so
            // calls on one object within the same second draw the same roll.
            Random.InitState((int)Time.realtimeSinceStartup + GetInstanceID());
            float z = Random.Range(-3.0f, 3.0f);
            // Rolls under 1 degree are pushed out: 0.4 becomes 1.9 and -0.2 becomes -1.7.
            if (Mathf.Abs(z) < 1) { if (z > 0) { z += 1.5f; } else { z -= 1.5f; } }
            offsetRot = transform.rotation;
            wiggleQuat = Quaternion.Euler(x, 0.0f, z);
        }
        //same ca sus
        void WiggleRun()
        {
            t1 = 0.0f;
            float x = -8;
            if (change) { x = -10; }
            change = !change;
            Random.InitState((int)Time.realtimeSinceStartup + GetInstanceID());
            float z = Random.Range(-2.0f, 1.0f);
            if (Mathf.Abs(z) < 1) { if (z > 0) { z++; } else { z--; } }
            offsetRot = transform.rotation;
            wiggleQuat = Quaternion.Euler(x, 0.0f, z);
        }
        //wiggle rotation
        void WiggleRot()
        {
            Vector3 angles = wiggleQuat.eulerAngles;
            // The target keeps the wiggle's pitch and roll but takes the current yaw, and the
            // start pose gets the same yaw, so the blend never undoes steering.
            Quaternion q = Quaternion.Euler(angles.x, transform.eulerAngles.y, angles.z);
            offsetRot = Quaternion.Euler(offsetRot.eulerAngles.x, transform.eulerAngles.y, offsetRot.eulerAngles.z);
            // With wiggleSpeed 0.6 one wiggle takes about 1.7 seconds, and idleWiggleUpCurve
            // shapes its blend weight.
            t1 += delta * wiggleSpeed;
            transform.rotation = Quaternion.Lerp(offsetRot, q, idleWiggleUpCurve.Evaluate(t1));
        }


        //transforma unghiurile mai mari de 180 de grade in valori negative (intervalul -180..180).
        private Vector3 Swap(Vector3 angles)
        {
            // For example 350 becomes -10 and 90 stays 90; exactly 180 stays 180.
            return new Vector3(angles.x > 180.0f ? angles.x - 360.0f : angles.x, angles.y > 180.0f ? angles.y - 360.0f : angles.y, angles.z > 180.0f ? angles.z - 360.0f : angles.z);
        }
        //misca barca sus-jos.
        void UpDown(bool up)
        {
            t1 += delta;
            // Only height blends from the captured start; x and z follow the current position so
            // Run's movement is kept.
            offsetPos = new Vector3(transform.position.x, offsetPos.y, transform.position.z);
            offsetRot = Quaternion.Euler(offsetRot.eulerAngles.x, transform.eulerAngles.y, offsetRot.eulerAngles.z);
            // Target pitch is -angleUp, nose up, when rising and -3 degrees when settling, with
            // roll cleared and yaw kept.
            Quaternion lerpq = Quaternion.Euler(up ? -angleUp : -3.0f, transform.eulerAngles.y, 0.0f);
            Vector3 lerpV = new Vector3(transform.position.x, waterLevel + (up ? 0.4f : -0.0f), transform.position.z);
            // Lerp clamps its weight, so once t1 passes 1 the pose holds at the target until the
            // state switches.
            transform.rotation = Quaternion.Lerp(offsetRot, lerpq, t1);
            transform.position = Vector3.Lerp(offsetPos, lerpV, t1);
        }


        void Steer()
        {
            bool updated = false;
            //miscarea la dreapta
            if (CnInputManager.GetButton("HRight") || Input.GetKey(KeyCode.D))
            {
                //misca barca
                steer = Mathf.Lerp(steer, maxSteer, delta * speedSteer);
                updated = true;
                //miscarea la stanga
            }
            if (CnInputManager.GetButton("HLeft") || Input.GetKey(KeyCode.A))
            {
                //misca barca la stanga
                steer = Mathf.Lerp(steer, -maxSteer, delta * speedSteer);
                updated = true;
            }
            //daca jucatorul nu apasa nicio miscare
            if (!updated)
            {
                //barca nu mai vireaza
                steer = Mathf.Lerp(steer, 0.0f, delta * speedRotStop);
            }

            // steer is a yaw offset in degrees; blending toward it at delta × speedRotate turns
            // about steer × delta × speedRotate degrees per frame, e.g. 30 × 0.02 × 1 = 0.6.
            Quaternion q = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y + steer, transform.eulerAngles.z);
            transform.rotation = Quaternion.Lerp(transform.rotation, q, delta * speedRotate);
        }

        void Run()
        {
            bool updated = false;
            if (!col)
            {
                if (CnInputManager.GetButton("HUp") || Input.GetKey(KeyCode.W))
                {
                    if (!swapVelocityS)
                    {
                        swapVelocityW = true;
                        updated = true;
                        Vector3 velW = transform.forward;
                        // Heading is flattened, added to speedVector and renormalized, so the
                        // direction turns gradually toward the bow.
                        velW.y = 0;
                        speedVector += velW.normalized;
                        speedVector.Normalize();
                        if (deltaSpeed < maxDeltaSpeed) deltaSpeed += delta * 2.5f;
                    }
                }
            }
            if (!col)
            {
                if (CnInputManager.GetButton("HDown") || Input.GetKey(KeyCode.S))
                {
                    if (!swapVelocityW)
                    {
                        swapVelocityS = true;
                        updated = true;
                        Vector3 velW = -transform.forward;
                        velW.y = 0;
                        speedVector += velW.normalized;
                        speedVector.Normalize();
                        if (deltaSpeed > -maxDeltaSpeed / 3) deltaSpeed -= delta;
                    }
                }
            }
            // With no input and no collision, heading fades toward zero and the factor relaxes
            // toward 1 at rate 1.5 × delta.
            if (!col && !updated)
            {
                float d = delta * 1.5f;
                speedVector = Vector3.Lerp(speedVector, Vector3.zero, d);
                deltaSpeed = Mathf.Lerp(deltaSpeed, 1f, d);
                if (Mathf.Abs(deltaSpeed) < 1.1f)
                {
                    swapVelocityW = false;
                    swapVelocityS = false;
                }
            }

            velocity = Vector3.Lerp(velocity, speedVector, delta);
            // The step is delta × |factor| but never past position + velocity, so reverse
            // direction comes from the backward heading; e.g. factor 5 at 0.02 s moves at most 0.1
            // units.
            transform.position = Vector3.MoveTowards(transform.position, transform.position + velocity, delta * Mathf.Abs(deltaSpeed));
            col = false;
        }

        void OnCollisionEnter(Collision collision)
        {
            col = true;
            Vector3 dirImpact = transform.position - collision.contacts[0].point;
            Vector3 dirLast = (lastPos - collision.contacts[0].point).normalized;
            // The push-away direction sums the contact-to-boat vector, the normalized
            // contact-to-previous-position direction and the collision impulse, then is flattened.
            dirImpact += dirLast;
            dirImpact += collision.impulse;
            dirImpact.y = 0;
            speedVector = dirImpact.normalized;
            velocity = speedVector;
            deltaSpeed = maxDeltaSpeed / 2f;
            // Zeroing the rigidbody velocity leaves the bounce to this script rather than to the
            // physics response.
            rb.velocity = Vector3.zero;
        }

        void OnCollisionExit(Collision collision)
        {
            rb.velocity = Vector3.zero;
        }

    }
}
