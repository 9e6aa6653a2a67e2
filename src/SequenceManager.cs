/*
 * Scene-wide entry point that starts a SequenceController picked by index from SequenceControllers
 * or ExtraSequenceControllers. Only main sequences set the static isPlayingSequence flag and
 * currentSequenceIndex, which PauseSequence, ResumeSequence and IsOnLastAction rely on. The flag
 * is cleared by the callback given to Init when a non-looping controller ends, or by PauseSequence
 * and ForceStopSequence.
 */
using UnityEngine;
using SequenceSystem;

public class SequenceManager : GarnoviaMonoBehaviour
{

	public SequenceController[] SequenceControllers;
    public SequenceController[] ExtraSequenceControllers;
    int currentSequenceIndex = 0;

    static bool isPlayingSequence = false;

	/// <summary>
	/// Set in Awake, so GetInstance returns null before any instance has woken and the last one to
	/// wake wins.
	/// </summary>
	private static SequenceManager _sequenceManager;

	void Awake()
	{
		_sequenceManager = this;
	}

	public static SequenceManager GetInstance()
	{
		return _sequenceManager;
	}

	public void PlaySequence(int _sequenceIndex, bool isBlockingBoss, System.EventHandler _afterFirstAction, System.EventHandler _eventHandler)
	{
		if (SequenceControllers.Length == 0) {
			LogError (string.Format ("Cannot find the sequence index {0}", _sequenceIndex));
			return;
		}
				
		// An index past the end is logged and replaced by 0, so the first controller plays
		// instead.
		if (_sequenceIndex > SequenceControllers.Length - 1) {
			LogError (string.Format ("Cannot find the sequence index {0}, will use sequence '0' instead", _sequenceIndex));
			_sequenceIndex = 0;
		}
        isPlayingSequence = true;
        currentSequenceIndex = _sequenceIndex;
        SequenceControllers[_sequenceIndex].Init(isBlockingBoss, delegate ()
        {
            isPlayingSequence = false;
        });
        SequenceControllers[_sequenceIndex].StartSequence(new System.EventArgs(), _afterFirstAction,_eventHandler);
	}

    public void PauseSequence()
    {
        if (!isPlayingSequence) return;
        isPlayingSequence = false;
        SequenceControllers[currentSequenceIndex].Pause();
    }

    public void ResumeSequence(object sender)
    {
        // Resume is refused while already playing or while BossController.isAppeared is false.
        if (isPlayingSequence || !BossController.isAppeared) return;
        isPlayingSequence = true;
        SequenceControllers[currentSequenceIndex].Resume(sender);
    }

    public bool IsOnLastAction()
    {
        return SequenceControllers[currentSequenceIndex].IsOnLastAction();
    }

    public void PlayExtraSequence(int _sequenceIndex, bool isBlockingBoss, System.EventHandler _afterFirstAction, System.EventHandler _eventHandler)
    {
        if (ExtraSequenceControllers.Length == 0)
        {
            LogError(string.Format("Cannot find the sequence index {0}", _sequenceIndex));
            return;
        }

        if (_sequenceIndex > ExtraSequenceControllers.Length - 1)
        {
            LogError(string.Format("Cannot find the sequence index {0}, will use sequence '0' instead", _sequenceIndex));
            _sequenceIndex = 0;
        }

        // Extra sequences get no end callback and leave the flag and current index alone, so pause
        // and resume never reach them.
        ExtraSequenceControllers[_sequenceIndex].Init(isBlockingBoss, null);
        ExtraSequenceControllers[_sequenceIndex].StartSequence(new System.EventArgs(), _afterFirstAction, _eventHandler);
    }

    public void ForceStopSequence()
    {
        isPlayingSequence = false;
        foreach (SequenceController sc in SequenceControllers)
        {
            sc.StopSequence();
        }
    }
}
