/*
 * Light-triggered sentry whose FixedUpdate drives the current state. Idle makes the body float
 * with its light and collider off. A Lighted call at or above lightTreshold asks the state to
 * start rotation, which opens the head, spins the light cone and closes again. The Animator bools
 * opening, inRotation, closing and started track the phase.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.AI;

    public class EnemyCone : LightObject
    {
        public GameObject tete;
        public GameObject coneLum;

        public GameObject corps;
        public ConeAbstractStateCone currentState;

        public ConeIdleState idleState;
        public ConeRotationState rotationState;

        Vector3 vectRot = new Vector3(1,0,0);

        Light ennemylight;
        Collider enemyCol;
        Animator enemyAnim;

        float timeFloating = 0;

        public float amplitudeOpen = 1;
        public float timeForOpening = 1;

        public float amplitudeClose = 1;
        public float timeForClosing = 1;

        public float vitRotation = 1;
        public float timeForRotation = 1;

        public float timeSleep = 1;
        public float periodFloating = 1;
        public float vitFloating = 0.1f;

        public int lightTreshold = 1;
    
    private void Awake()
        {
            
            // The states copy the timing fields in Awake, so inspector values changed afterwards
            // don't reach them.
            this.idleState = new ConeIdleState(this, this.timeSleep);
            this.rotationState = new ConeRotationState(this, this.timeForOpening, this.timeForClosing, this.timeForRotation);
        }


        public override void Start()
        {
            base.Start();
            this.currentState = this.idleState;
            this.ennemylight = this.coneLum.GetComponent<Light>();
            this.enemyCol = this.coneLum.GetComponentInChildren<Collider>();
            this.enemyAnim = this.GetComponent<Animator>();
            Colorize();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            this.currentState.updateState();
        }

        public void Rotate(float time)
        {
            this.enemyAnim.SetBool("opening", false);
            this.enemyAnim.SetBool("inRotation", true);
            // Makes one full turn about the cone's local up axis per timeForRotation seconds.
            this.coneLum.transform.Rotate(360*Time.deltaTime/this.timeForRotation*new Vector3(0,1,0));
        }

        public void Open()
        {
            this.ennemylight.enabled = true;
            this.enemyCol.enabled = true;
            this.enemyAnim.SetBool("started", true);
            this.enemyAnim.SetBool("closing", false);
            this.enemyAnim.SetBool("opening", true);
            // The head rises by amplitudeOpen over a full opening phase. Close lowers it by
            // amplitudeClose, so the head only returns to its start height when both are equal.
            this.tete.transform.position += Time.deltaTime * (this.amplitudeOpen / this.timeForOpening) * new Vector3(0,1,0);
        }

        public void Close()
        {
            this.enemyAnim.SetBool("inRotation", false);
            this.enemyAnim.SetBool("closing", true);
            this.tete.transform.position += Time.deltaTime * (this.amplitudeClose / this.timeForClosing) * new Vector3(0,-1,0);
        }

        public void Floating()
        {
            this.ennemylight.enabled = false;
            this.enemyCol.enabled = false;
            this.timeFloating = this.timeFloating + Time.deltaTime;
            // Vertical speed is sin(t × periodFloating) × vitFloating, so the body bobs with
            // amplitude vitFloating / periodFloating and a cycle of 2π / periodFloating seconds.
            float floatFonction = Mathf.Sin(timeFloating * periodFloating);

            this.transform.position += Time.deltaTime * floatFonction * vitFloating * new Vector3(0,1,0);
        }

        protected override void Lighted(Color color, GameObject emetor, int priority)
        {
            if (priority >= lightTreshold)
            {
                // The idle state only switches after its sleep time; in rotation this reassigns
                // the same state.
                this.currentState.toRotationState();
            }
            else Nighted(color, emetor);
        }
        protected override void Nighted(Color color, GameObject emetor)
        {
        }


    }
