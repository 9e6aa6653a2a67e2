/*
 * Counts horizontal swipes in a tutorial step and reports the step as done once three swipes in
 * alternating directions have been seen. Update reads a single touch and converts its positions to
 * viewport space with the camera taken in Start. When a drag goes past a distance threshold,
 * Update classifies its main axis and passes horizontal results to AddSwipeDirection. Nothing is
 * detected until StartDetectGesture or ToggleDetectGesture(true) sets the flag, and Hide turns off
 * the button visuals and colliders that StartDetectGesture turns on.
 */
using UnityEngine;
namespace Tutorial.UI
{
    public class SwipeTutorial : GarnoviaMonoBehaviour
    {
        /// <summary>
        /// Number of accepted swipes, which is also the next free slot in _directions.
        /// </summary>
        private int _swipeCount;
        private const int PARAM_SWIPE_AMOUNT = 3;

        private enum SwipeDirection
        {
            Left,
            Right
        }


        private SwipeDirection[] _directions;
        private const float PARAM_MAX_SWIPE_TIME = 0.5f;
        /// <summary>
        /// Viewport distance a drag must go beyond before it counts as a swipe; viewport units run
        /// from 0 to 1 across the screen, so 0.35 is about a third of it.
        /// </summary>
        private const float PARAM_MAX_SWIPE_DISTANCE = 0.35f;
        [HideInInspector]
        public bool isStartDetectGesture = false;

        public UISprite buttonArrow;
        public UISprite buttonSprite;
        public Collider buttonCollider;
        public Collider buttonBgCollider;

        private Camera _camera;

        private Vector3 _touchStartPos;
        private Vector3 _mouseMovement;
        private Vector3 _mouseLastFramePosition;

        // Use this for initialization
        void Start()
        {
            _swipeCount = 0;
            // Touch positions are converted through this camera, so Start must run before Update
            // does any detection.
            _camera = PlayerController.instance._camera;
            _directions = new SwipeDirection[PARAM_SWIPE_AMOUNT];
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            buttonArrow.enabled = false;
            buttonSprite.enabled = false;
            buttonCollider.enabled = false;
            buttonBgCollider.enabled = false;
        }

        public void StartDetectGesture()
        {
            isStartDetectGesture = true;
            buttonArrow.enabled = true;
            buttonSprite.enabled = true;
            buttonCollider.enabled = true;
            buttonBgCollider.enabled = true;
        }

        public void ToggleDetectGesture(bool flag)
        {
            isStartDetectGesture = flag;
        }

        void Update()
        {
            if (!isStartDetectGesture)
                return;
            Touch[] tArrays = Input.touches;
            if (tArrays.Length < 1)
                return;
            // A multi-touch frame is ignored completely rather than tracking the first finger.
            if (tArrays.Length > 1)
            {
                return;
            }
            else
            {
                if (tArrays[0].phase == TouchPhase.Began)
                {
                    _touchStartPos = _camera.ScreenToViewportPoint(tArrays[0].position);
                    _mouseLastFramePosition = _touchStartPos;
                }
                if (tArrays[0].phase == TouchPhase.Moved)
                {
                    _mouseMovement = (Vector3)_camera.ScreenToViewportPoint(tArrays[0].position) - _touchStartPos;
                    float gestureDist = _mouseMovement.magnitude;
                    Debug.Log("#gestureDist: " + gestureDist);
                    if (gestureDist > PARAM_MAX_SWIPE_DISTANCE)
                    {
                        // _mouseLastFramePosition changes only on touch begin and after a counted
                        // swipe, so here it equals the drag's start point.
                        Vector2 direction = (Vector3)_camera.ScreenToViewportPoint(tArrays[0].position) - _mouseLastFramePosition;
                        Vector2 dirVector;
                        // The larger axis wins: a move of (0.4, 0.1) becomes right, while (0.1,
                        // -0.5) becomes down, which has zero x and is dropped below.
                        if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
                        {
                            dirVector = Vector2.right * Mathf.Sign(direction.x);
                        }
                        else
                        {
                            dirVector = Vector2.up * Mathf.Sign(direction.y);
                        }
                        if (System.Math.Abs(dirVector.x) > 1e-05f)
                        {
                            if (dirVector.x > 0)
                            {
                                AddSwipeDirection(SwipeDirection.Right);
                                // Re-anchoring at the current point lets one back-and-forth drag
                                // register several swipes without lifting the finger.
                                _mouseLastFramePosition = _camera.ScreenToViewportPoint(tArrays[0].position);
                                _touchStartPos = _mouseLastFramePosition;
                                _mouseMovement = Vector3.zero;
                            }
                            else
                            {
                                AddSwipeDirection(SwipeDirection.Left);
                                _mouseLastFramePosition = _camera.ScreenToViewportPoint(tArrays[0].position);
                                _touchStartPos = _mouseLastFramePosition;
                                _mouseMovement = Vector3.zero;
                            }
                        }
                    }
                }
            }
        }

        private void AddSwipeDirection(SwipeDirection direction)
        {
            // The first swipe may go either way; each later one is stored only if it differs from
            // the previous one. So Right, Right, Left, Right still reaches three, because the
            // repeated Right is skipped without resetting the count.
            if (_swipeCount.Equals(0))//first
            {
                _directions[_swipeCount++] = direction;
            }
            else if (_swipeCount < PARAM_SWIPE_AMOUNT && !_directions[_swipeCount - 1].Equals(direction))//2nd && 3rd
            {
                _directions[_swipeCount++] = direction;
            }
            // The count never goes past three, so while detection stays on, every later horizontal
            // swipe fires the trigger again.
            if (_swipeCount.Equals(PARAM_SWIPE_AMOUNT))
            {
                ProceedToNextStep();
            }
        }

        public void ProceedToNextStep()
        {
            // Only sends the FinishSwipeTutorial trigger; whatever follows is decided by the
            // tutorial manager.
            TutorialModuleManager.instance.CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger.FinishSwipeTutorial);
        }
    }
}
