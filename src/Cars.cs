using System.Collections.Generic;
using UnityEngine;

namespace TapTraffic
{
    public enum CarStatus
    {
        Normal,
        VIP,
        Angry,
        Damaged,
        Brokedown
    }

    /// <summary>
    /// A car on a path: drives along it, stops at a red light and behind the car ahead, turns angry
    /// when kept waiting, crashes into cars on its collision layer, and scores at the road end.
    /// </summary>
    public class Cars : MonoBehaviour
    {
        /// <summary>
        /// Enabled cars, searched for the car ahead on the same path.
        /// </summary>
        static readonly List<Cars> Driving = new List<Cars>();

        [Header("Driving"), SerializeField]
        float Speed = 4f;
        [SerializeField]
        float GapToCarAhead = 1.6f;

        [Header("Anger"), SerializeField]
        float AngryTime = 8f;
        [SerializeField]
        float QuickAngryTime = 2f;

        #region Private Data
        Animator _animator;
        SpriteRenderer _renderer;
        TrafficLight _light;
        UtilityMethods.WaitingClass _waiting;
        CarStatus _statusBeforeBreakdown;
        int _animState;

        /// <summary>
        /// Position along a spline path, 0 to 1; below 0 until the car first drives.
        /// </summary>
        float _percent;

        /// <summary>
        /// Seconds of driving left before a breakdown; below 0 the car never breaks down.
        /// </summary>
        float _breakdownIn;

        bool _countPoint, _noAngry, _turnedOff;
        #endregion

        public Path CurrentPath { get; set; }

        public bool CanBeVIP { get; set; }

        public CarStatus CurrentCarStatus { get; private set; }

        #region Unity Methods
        private void Awake()
        {
            _animator = GetComponent<Animator>();
            _renderer = GetComponent<SpriteRenderer>();
        }

        private void OnEnable()
        {
            // A car taken back from the pool starts afresh.
            Driving.Add(this);
            CurrentCarStatus = CarStatus.Normal;
            _light = null;
            _percent = -1;
            _breakdownIn = -1;
            _noAngry = false;
            _turnedOff = false;
            _animState = 0;
            _waiting = new UtilityMethods.WaitingClass(AngryTime, TurnAngry);
            SetCollisionLayer(Constant.LayerMasks.CollisionLayer1, Constant.LayerOrder.Car_Road);
        }

        private void OnDisable()
        {
            Driving.Remove(this);
        }

        private void Update()
        {
            if (_turnedOff || CurrentPath == null)
                return;

            if (CurrentCarStatus == CarStatus.Damaged || CurrentCarStatus == CarStatus.Brokedown)
            {
                Animate(false);
                return;
            }

            float fullStep = Speed * Time.deltaTime;
            float step = Mathf.Min(fullStep, Mathf.Min(RoomToLight(), RoomToCarAhead()));

            // Held back by a light or a car: the wait counts towards anger.
            if (step < fullStep && !_noAngry)
                _waiting.Update();

            if (step > 0 && _breakdownIn >= 0)
            {
                _breakdownIn -= Time.deltaTime;
                if (_breakdownIn < 0)
                {
                    _statusBeforeBreakdown = CurrentCarStatus;
                    CurrentCarStatus = CarStatus.Brokedown;
                    return;
                }
            }

            Animate(step > 0);
            Drive(step);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (_turnedOff || !enabled)
                return;

            if (other.CompareTag(Constant.Tags.Vehicle))
            {
                Cars car = other.GetComponent<Cars>();
                // Cars on the road and cars on the bridge pass each other.
                if (car && car.enabled && car.gameObject.layer == gameObject.layer)
                    Accident(car);
            }
            else if (other.CompareTag(Constant.Tags.ExtraVehicle))
                Accident(null);
            else if (other.CompareTag(Constant.Tags.TrafficLight))
                _light = other.GetComponentInParent<TrafficLight>();
            else if (other.CompareTag(Constant.Tags.TrafficLightLeave))
                other.GetComponentInParent<TrafficLight>().OnCarPass();
            else if (other.CompareTag(Constant.Tags.LayerChanger))
                ChangeRoadLevel();
            else if (other.CompareTag(Constant.Tags.RoadEnd))
                Finish();
        }
        #endregion

        #region Driving
        void Drive(float step)
        {
            if (CurrentPath.Mode == Path.FollowMode.Child)
            {
                Vector2 direction;
                CurrentPath.CorrectDirection(out direction);
                transform.position += (Vector3)(direction * step);
                return;
            }

            // A car starts from the point of the spline nearest to where it was spawned.
            if (_percent < 0)
            {
                transform.position = CurrentPath.GetClosestPoint(transform.position);
                _percent = CurrentPath.spline.ClosestPoint(transform.position);
            }

            _percent += step / CurrentPath.spline.Length;
            if (_percent >= 1)
            {
                Finish();
                return;
            }

            Vector3 position = CurrentPath.spline.GetPosition(_percent);
            Vector3 ahead = CurrentPath.spline.GetPosition(_percent + .01f) - position;
            transform.position = position;
            if (ahead.magnitude > .001f)
                transform.rotation = Quaternion.Euler(0, 0, UtilityMethods.CalculateAngle(ahead, true));
        }

        /// <summary>
        /// Distance left to the stop position of a light that is not green; yellow counts as green.
        /// </summary>
        float RoomToLight()
        {
            if (_light == null)
                return float.MaxValue;

            float distance = Vector3.Dot(_light.StopPosition.position - transform.position, transform.right);
            if (distance < 0)
            {
                _light = null;
                return float.MaxValue;
            }

            return _light.isGreen ? float.MaxValue : distance;
        }

        /// <summary>
        /// Distance left to the point GapToCarAhead behind the nearest car ahead on the same path.
        /// </summary>
        float RoomToCarAhead()
        {
            Cars ahead = null;
            float nearest = float.MaxValue;
            foreach (Cars car in Driving)
            {
                if (car == this || car.CurrentPath != CurrentPath)
                    continue;

                float distance = Vector3.Distance(car.transform.position, transform.position);
                if (distance < nearest && CurrentPath.IsAhead(car.transform.position, transform.position))
                {
                    nearest = distance;
                    ahead = car;
                }
            }

            if (ahead == null)
                return float.MaxValue;

            Vector3 behind = CurrentPath.GetPointDistanceAway(ahead.transform.position, GapToCarAhead);
            return Mathf.Max(0f, Vector3.Dot(behind - transform.position, transform.right));
        }

        /// <summary>
        /// A "Change" trigger moves the car from the road onto the bridge, or back.
        /// </summary>
        void ChangeRoadLevel()
        {
            if (gameObject.layer == ToLayer(Constant.LayerMasks.CollisionLayer1))
                SetCollisionLayer(Constant.LayerMasks.CollisionLayer2, Constant.LayerOrder.Car_Bridge);
            else
                SetCollisionLayer(Constant.LayerMasks.CollisionLayer1, Constant.LayerOrder.Car_Road);
        }

        void SetCollisionLayer(LayerMask mask, int sortingOrder)
        {
            gameObject.layer = ToLayer(mask);
            if (_renderer)
                _renderer.sortingOrder = sortingOrder;
        }

        static int ToLayer(LayerMask mask)
        {
            int layer = 0;
            while ((mask.value >> layer) > 1)
                layer++;
            return layer;
        }
        #endregion

        #region Car Events
        void TurnAngry()
        {
            // A VIP stays a VIP, but its anger still counts.
            if (CurrentCarStatus == CarStatus.Normal)
                CurrentCarStatus = CarStatus.Angry;

            GameManager.Instance.OnCarAngry();
            SoundManager.Instance.OnAngry();
            EffectsManager.Instance.CreatePulse(transform.position, false);
        }

        /// <summary>
        /// Both cars are damaged. Counted once: the second car's trigger finds both damaged.
        /// </summary>
        void Accident(Cars other)
        {
            if (CurrentCarStatus == CarStatus.Damaged && (other == null || other.CurrentCarStatus == CarStatus.Damaged))
                return;

            bool vipInvolved = CurrentCarStatus == CarStatus.VIP || (other && other.CurrentCarStatus == CarStatus.VIP);

            CurrentCarStatus = CarStatus.Damaged;
            if (other)
                other.CurrentCarStatus = CarStatus.Damaged;

            GameManager.Instance.OnCarHit();
            SoundManager.Instance.OnCrash();
            EffectsManager.Instance.CreatePulse(transform.position, false);

            if (vipInvolved)
                GameManager.Instance.VIPCrashed();
        }

        void Finish()
        {
            GameManager.Instance.OnCarFinish(this);

            if (_countPoint && CurrentCarStatus.InArray(CarStatus.Normal, CarStatus.VIP))
            {
                SoundManager.Instance.OnCarReachedEnd();
                EffectsManager.Instance.CreatePulse(transform.position, true);
            }

            GameManager.Instance.DestroyCar(this);
        }

        void Animate(bool moving)
        {
            int state = CurrentCarStatus == CarStatus.Damaged ? Constant.Animations.CarStatus.Crashed
                : CurrentCarStatus == CarStatus.Brokedown ? Constant.Animations.CarStatus.Breakdown
                : CurrentCarStatus == CarStatus.VIP ? Constant.Animations.CarStatus.VIP
                : moving ? Constant.Animations.CarStatus.Moving : Constant.Animations.CarStatus.Waiting;

            if (state == _animState)
                return;

            _animState = state;
            _animator.Play(state);
        }
        #endregion

        #region Public Methods
        public void SetCountPoint(bool countPoint)
        {
            _countPoint = countPoint;
        }

        public void SetVIP()
        {
            CurrentCarStatus = CarStatus.VIP;
        }

        /// <summary>
        /// The car breaks down after this many seconds of driving.
        /// </summary>
        public void BreakDownAfter(float seconds)
        {
            _breakdownIn = seconds;
        }

        /// <summary>
        /// A tap clears a damaged car away, and starts a broken-down one again.
        /// </summary>
        public void TapDown()
        {
            if (CurrentCarStatus == CarStatus.Damaged)
            {
                SoundManager.Instance.OnCrashClean();
                GameManager.Instance.DestroyCar(this);
            }
            else if (CurrentCarStatus == CarStatus.Brokedown)
                CurrentCarStatus = _statusBeforeBreakdown;
        }

        /// <summary>
        /// The level has ended: the car stops and reacts to nothing more.
        /// </summary>
        public void TurnOff()
        {
            _turnedOff = true;
        }

        public void ToggleNoAngry(bool noAngry)
        {
            _noAngry = noAngry;
        }

        public void ToggleQuickAngry(bool quickAngry)
        {
            _waiting = new UtilityMethods.WaitingClass(quickAngry ? QuickAngryTime : AngryTime, TurnAngry);
        }
        #endregion
    }
}
