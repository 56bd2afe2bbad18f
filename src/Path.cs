/*
 * Spawns cars onto one lane and answers geometric queries about it. The lane is either a spline on
 * this object or the straight segment from this transform to its first child. Unless something
 * marks it controlled, Start begins a timer chain that reschedules itself and creates a car
 * whenever no vehicle overlaps the lane's check circles. Start also caches the spline length, so
 * distances can be converted into spline fractions. Each query branches on the follow mode.
 */
using UnityEngine;
using GameHelper;
using Pixelplacement;
using GameHelper.Extra;

namespace TapTraffic
{

	public class Path : MonoBehaviour
	{
		/// <summary>
		/// Spline reads positions from a Spline component; Child uses the direction toward the
		/// first child.
		/// </summary>
		public enum FollowMode
		{
			Spline,
			Child
		}

		[HideInInspector] public Spline spline;
		public FollowMode Mode;
		[MinMax(1f, 20f)] public Helper.Range SpawnDelay;

		/// <summary>
		/// When false, no check colliders are gathered and IsFull always reports false.
		/// </summary>
		[SerializeField] public bool CountPoint = true;

		bool _isControlled, _isFull;

		CircleCollider2D[] _laneCheck;

		/// <summary>
		/// World length covered by one percent of the spline, set in Start.
		/// </summary>
		float _distancePerUnit;

		public bool IsControlled
		{
			get { return _isControlled; }
			// Clearing control restarts the self-spawn chain; setting it true makes a pending
			// chain stop at its next tick.
			set
			{
				if (!value)
				{
					InitSelfSpawn();
				}
				_isControlled = value;
			}
		}

		public bool IsFull
		{
			// Recomputed by a physics query on every read, so it reflects the lane at the moment
			// of the call.
			get
			{
				CheckFull();
				return _isFull;
			}
			private set { _isFull = value; }
		}

		private void Awake()
		{
			if (Mode == FollowMode.Spline)
			{
				spline = GetComponent<Spline>();
			}
		}

		private void Start()
		{
			if (!IsControlled) //Self spawn if not control.
			{
				InitSelfSpawn();
			}

			if (CountPoint)
			{
				_laneCheck = transform
					.GetComponentsInChildren<CircleCollider2D>();

				for (int x = 0; x < _laneCheck.Length; ++x)
				{
					if (_laneCheck[x].transform.localPosition == Vector3.zero)
					{
						Debug.LogError("Lane Check : " + _laneCheck[x].gameObject + " May pose a Spawn Error. Please Check it.");
					}
				}
			}

			if (Mode == FollowMode.Spline)
			{
				spline.CalculateLength();
				// Example: a 50-unit spline gives 0.5 units per percent.
				_distancePerUnit = spline.Length * 0.01f;
			}
		}

		public void InitSelfSpawn()
		{
			CreateAfter(0);
		}

		private void OnDrawGizmos()
		{
			if (Mode != FollowMode.Child)
				return;

			Gizmos.color = CountPoint ? Color.yellow : Color.black;
			Gizmos.DrawLine(transform.position, transform.GetChild(0).position);
		}

		private void CreateAfter(float time)
		{
			// A full lane only skips that car; the timer keeps rescheduling until the level ends
			// or control is taken.
			Helper.Instance.WaitAndDo(time, () =>
			{
				if (!GameManager.Instance.LevelActive || IsControlled)
				{
					return;
				}

				if (!IsFull)
				{
					CreateCar();
				}

				CreateAfter(RandomTime());
			});
		}

		/// <summary>
		/// Correct the direction if any deformation occured like mutiple points.
		/// If child mode, just return going direction else if using bezier path, return first point as direction.
		/// </summary>
		public void CorrectDirection(out Vector2 direction)
		{
			if (Mode == FollowMode.Child)
			{
				direction = (transform.GetChild(0).position - transform.position).normalized;
			}
			else
			{
				// Approximates the starting direction from the first 2% of the spline.
				direction = (spline.GetPosition(0.02f) - spline.GetPosition(0)).normalized;
			}
		}

		public Cars CreateCar()
		{
			return GameManager.Instance.CreateCar(this, Mode == FollowMode.Child ? transform.position : spline.GetPosition(0));
		}

		private void CheckFull()
		{
			IsFull = false;
			if (!CountPoint)
			{
				return;
			}

			// Stops at the first check circle overlapping a vehicle-tagged collider; the zero cast
			// direction makes each cast an overlap test.
			for (int x = 0; x < _laneCheck.Length && !_isFull; ++x)
			{
				RaycastHit2D[] hit2D = Physics2D.CircleCastAll(_laneCheck[x].transform.position, _laneCheck[x].radius, Vector2.zero, 1, GameManager.Instance.VehicleMask);
				for (int n = 0; n < hit2D.Length; ++n)
				{
					if (hit2D[n].collider != null)
					{
						if (hit2D[n].collider.CompareTag(Constant.Tags.Vehicle))
						{
							IsFull = true;
							break;

						}
					}
				}
			}
		}

		//Returns seconds to start next car from SpawnDelay minimum to maximum.
		private float RandomTime()
		{
			return Random.Range(SpawnDelay.Minimum, SpawnDelay.Maximum);
		}

		//Get Closest point from path when a car will spawn.
		public Vector2 GetClosestPoint(Vector2 point)
		{
			if (Mode == FollowMode.Spline)
			{
				point = spline.GetPosition(spline.ClosestPoint(point));
			}

			return point;
		}

		public Vector2 GetPointDistanceAway(Vector3 position, float distance)
		{
			if (Mode == FollowMode.Child)
			{
				CorrectDirection(out Vector2 direction);
				// Steps backward, against the lane direction.
				return position - (Vector3)(direction * distance);
			}
			else
			{
				// Works in percent. For a 50-unit spline, closest fraction 0.3 and distance 2,
				// this gives 30 - 2/0.5 = 26, so the point at 0.26 is returned.
				float closestResult = spline.ClosestPoint(position) * 100;
				closestResult -= distance / _distancePerUnit;
				return spline.GetPosition(closestResult * .01f);
			}
		}

		public bool IsAhead(Vector3 pointA, Vector3 pointB)
		{
			bool ahead = false;

			if (Mode == FollowMode.Child)
			{
				CorrectDirection(out Vector2 direction);
				// A is ahead when the direction from B to A lies within 0.1 of the lane direction.
				ahead = ((pointA - pointB).normalized - (Vector3)direction).magnitude <= 0.1f;
			}
			else
			{
				float resultA = spline.ClosestPoint(pointA, 100);
				float resultB = spline.ClosestPoint(pointB, 100);
				// Ahead means further along the spline than B.
				ahead = resultA > resultB;
			}

			return ahead;
		}

		public Helper.Range GetSpawnRange() { return SpawnDelay; }
	}
}
