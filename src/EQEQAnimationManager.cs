using UnityEngine;

/// <summary>
/// Plays the "test" clip in real time, so it is unaffected by the slow motion it sets.
/// </summary>
[RequireComponent(typeof(Animation))]
public class EQEQAnimationManager : MonoBehaviour {
	public static EQEQAnimationManager instance;

	void Awake()
	{
		// The last one loaded overwrites the static instance.
		instance=this;
	}

	private float durationSpiritOrb=2f;
	public const float PARAM_TIMESCALE_SPIRIT_ORB = 0.5f;

	float _timeAtLastFrame = 0;
	//Cached realtime since start of application in single frame
	float _timeAtCurrentFrame = 0;
	float deltaTime = 0;

	AnimationState _currState;
	bool isPlaying = false;
	float _accumTime = 0;

	void Update()
	{
		_timeAtCurrentFrame = Time.realtimeSinceStartup;
		// Real-time delta; the first frame's delta covers all time since startup.
		deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
		_timeAtLastFrame = _timeAtCurrentFrame;

		if (isPlaying)
		{
			AnimationUpdate();
		}
	}

	void AnimationUpdate()
	{
		_accumTime += deltaTime;
		// The clip is driven by hand at durationSpiritOrb times its own pace, so its own
		// playback speed is ignored and it is played whole by the time it finishes.
		_currState.normalizedTime = _accumTime * durationSpiritOrb / _currState.length;

		// Finishes after half the clip length in real seconds because durationSpiritOrb is 2; e.g.
		// a 1 s clip ends after 0.5 s.
		if (_accumTime >= _currState.length/durationSpiritOrb)
		{
			OnAnimationCompleted();
			isPlaying = false;
		}
	}

	public void PlayAnimation(string suffix) {
		if (!GamePlayMapManager.IS_IN_BOOST_MODE) {
			Time.timeScale = PARAM_TIMESCALE_SPIRIT_ORB;
		}
		
		_accumTime = 0;
		
		// The suffix argument is ignored; the "test" clip is always played.
		_currState = animation ["test"];
		_currState.weight = 1.0F;
		_currState.wrapMode = WrapMode.Once;
		_currState.normalizedTime = 0;
		_currState.enabled = true;
		
		isPlaying = true;
	}



	internal void OnAnimationCompleted()
	{
		// Also unpauses the game and resets timeScale to 1 even if something else had changed
		// them.
		GamePlayMapManager.GAME_PAUSED = false;
		Time.timeScale = 1.0F;
	}
}
