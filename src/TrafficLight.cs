using UnityEngine;
using GameHelper;

namespace TapTraffic
{
	/// <summary>
	/// Red changes to yellow on a tap, and a second tap within 0.5 seconds holds green. A tap after
	/// that window turns the light red.
	/// </summary>
	public class TrafficLight : MonoBehaviour
	{
		public bool isGreen { get; private set; }
		[SerializeField] private Animator Light;
		[SerializeField] private Animator ActiveWave;

		public Transform StopPosition;

		private State currentState;

		public bool TakePlayerInput { get; private set; }
		bool taped = false, holdGreen = false;        // Track if the light has been taped or not
		bool doubleTap = false;

		const float TIMELIMIT = 0.5f; // Time Limit to Input a double Tap

		public bool OnlyDoubleTapMode { get; set; }

		private void Awake()
		{
			TakePlayerInput = true;
			isGreen = false;
			OnlyDoubleTapMode = false;
		}

		void Start()
		{
			taped = false;
			holdGreen = false;
			currentState = State.Red;
			if (isGreen)
			{
				ToggleRed();
			}

		}

		void ToggleYellow()
		{
			// isGreen is true for yellow as well; it means cars may go.
			isGreen = true;
			if (currentState != State.Yellow)
			{
				Light.SetTrigger(Constant.Animations.Light_Yellow);
				SoundManager.Instance.OnYellowLight();
			}
			currentState = State.Yellow;
		}

		void ToggleGreen()
		{
			isGreen = true;
			if (currentState != State.Green)
			{
				Light.SetTrigger(Constant.Animations.Light_Green);
				SoundManager.Instance.OnGreenLight();
			}
			currentState = State.Green;
		}

		void ToggleRed()
		{
			isGreen = false;
			if (currentState != State.Red)
			{
				// Clears pending triggers so a queued yellow or green cannot play after red.
				Light.ResetTrigger(Constant.Animations.Light_Yellow);
				Light.ResetTrigger(Constant.Animations.Light_Green);
				Light.ResetTrigger(Constant.Animations.Light_Red);
				Light.SetTrigger(Constant.Animations.Light_Red);
				SoundManager.Instance.OnRedLight();
			}
			currentState = State.Red;
		}

		#region " INPUT "
		public void OnTapDown()
		{
			if (!TakePlayerInput)
				return;

			if (!OnlyDoubleTapMode)
			{
				NormalMode();
			}
			else
			{
				OnlyDoubleTap();
			}
		}

		private void NormalMode()
		{
			if (currentState == State.Red) // If red change light to yellow and allow go.
			{
				taped = true;
				holdGreen = false;
				doubleTap = true;
				Helper.Instance.WaitAndDo(TIMELIMIT, () =>
				{
					doubleTap = false;
				});
				ToggleYellow();
			}
			else if (doubleTap)
			{
				holdGreen = true;
				ToggleGreen();
			}
			else // Yellow or Green
			{
				taped = false;                                // Tap twice -> force change to RED and cant move
				holdGreen = false;
				if (isGreen)
				{
					ToggleRed();
				}
			}
		}

		private void OnlyDoubleTap()
		{
			// In this mode the first tap only opens the window. The light changes on the second
			// tap.
			if (!taped)
			{
				taped = true;
				doubleTap = true;
				Helper.Instance.WaitAndDo(TIMELIMIT, () =>
				{
					doubleTap = false;
				});
			}
			else
			{
				if (doubleTap)
				{
					holdGreen = true;
					ToggleGreen();
				}
				else
				{
					taped = false;
					holdGreen = false;

					ToggleRed();
				}
			}

		}

		public void OnCarPass()
		{
			// Only a single-tap yellow closes after one car; a held green stays open.
			if (taped && (currentState == State.Yellow)) 	// If a yellow light before a car
			{
				ToggleRed();
				taped = false;
				holdGreen = false;
			}
		}
		#endregion

		/// <summary>
		/// Process input if this is true , opposite then just pass. 
		/// </summary>
		public bool ProcessInput { set { SetTakeInput(value); } }

		/// <summary>
		/// Activate this traffic light.
		/// </summary>
		public void Activate()
		{
			SetTakeInput(true);
		}

		/// <summary>
		/// Deactivate this traffic light.
		/// </summary>
		public void Deactivate()
		{
			// Forces red before input is disabled so no light is left open.
			if (isGreen)
			{
				ToggleRed();
			}
			SetTakeInput(false);
		}

		private void SetTakeInput(bool val)
		{
			TakePlayerInput = val;
			ActiveWave.gameObject.SetActive(val);
		}

		public bool IsFullGreen() { return holdGreen; }

		private enum State
		{
			Red,
			Yellow,
			Green
		}
	}
}
