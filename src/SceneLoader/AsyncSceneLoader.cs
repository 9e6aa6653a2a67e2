/*
 * Loads the Title, MapScene or GamePlay scene behind a cloud transition, and shows progress by
 * moving the clip offset of a panel. LoadLevel sets callbacks on the CloudController singleton and
 * plays the cloud-in animation. One second after cloud-in ends, it runs LoadTargetScene;
 * LoadLevelWithoutCloud starts that coroutine at once. LoadTargetScene loads a translator scene,
 * then adds the target scene on top while driving the bar through SetLoadingProgress and
 * MoveLoadingBar. It then either opens the clouds or parks the bar at a capped value, and finally
 * fires the queued scene-loaded handlers once.
 */
using UnityEngine;
using System.Collections;

namespace SceneLoader{
	public class AsyncSceneLoader : GarnoviaMonoBehaviour {
		public static AsyncSceneLoader instance;
		public const float PARAM_GAMEPLAY_MAXIMUM_LOAD = 0.7f;
		/// <summary>
		/// Unity's AsyncOperation.progress stops at 0.9 while allowSceneActivation is false, so the
		/// wait loops compare against this value rather than 1.0.
		/// </summary>
		private const float PARAM_SCENE_LOADING_DONE = 0.9f;
		public const float PARAM_LOADING_MOVE_DELAY = 0.5f;
		private const string PARAM_TITLE_SCENE_NAME = "Title";
		private const string PARAM_MAP_SCENE_NAME = "MapScene";
		private const string PARAM_GAMEPLAY_SCENE_NAME = "GamePlay";
		private const string PARAM_TRANSLATOR_SCENE_NAME = "SceneTranslator";
		private const string PARAM_ONLEVELWASLOADED_NAME = "OnLevelWasLoaded"; 

		public UIPanel loadingUIPanel;

		private bool _isAutoOpenCloud;
		/// <summary>
		/// Static, so GetCurrentSceneName reports the last requested target no matter which loader
		/// instance set it.
		/// </summary>
		private static string _targetSceneName;


		/// <summary>
		/// Handlers are accumulated by AddSceneLoadedEvent, invoked once at the end of
		/// LoadTargetScene and then cleared, so they must be added again for each load.
		/// </summary>
		private System.Action _onSceneLoadedAction;
		private AsyncOperation _async;

		public void AddSceneLoadedEvent (System.Action onSceneLoadEvent)
		{
			this._onSceneLoadedAction += onSceneLoadEvent;
		}

		void Awake () {
			instance = this;
		}

		public void LoadLevel(Scene scene, bool isShowHint, bool autoOpenCloud = true, float maximumLoadAmount = 1.0f, System.Action onStartCloudIn = null, System.Action onEndCloudIn = null, System.Action onStartCloudOut = null, System.Action onEndCloudOut = null)
		{
			// Plain assignment replaces any callbacks left from an earlier load, and a null
			// argument clears that slot.
			CloudController.instance.onStartCloudIn  = onStartCloudIn;
			CloudController.instance.onEndCloudIn  = onEndCloudIn;
			CloudController.instance.onStartCloudOut  = onStartCloudOut;
			CloudController.instance.onEndCloudOut 	 = onEndCloudOut;

			if (isShowHint) 
			{
				// -232.5 is the offset SetLoadingProgress gives for progress 0, so the bar starts
				// empty when the hint appears.
				CloudController.instance.onEndCloudIn += () => { loadingUIPanel.clipOffset = new Vector2(-232.5f, -220.0f); HintOnLoadLevel.instance.Show(); };
				CloudController.instance.onStartCloudOut += () => { HintOnLoadLevel.instance.Hide(); };
			}

			// While the tutorial is running, the pause button collider is turned off once the
			// clouds open on the gameplay scene.
			if (!Tutorial.TutorialModuleManager.isEndTutorial) {
				if (scene.Equals(Scene.Gameplay)) {
					CloudController.instance.onEndCloudOut += () => { PauseButtonHUD.DisableCollider (); };
				}
			}

			_isAutoOpenCloud = autoOpenCloud;

			// A scene value outside these three cases leaves _targetSceneName unchanged, so the
			// previous target would be loaded again.
			switch(scene)
			{
				case Scene.Title:
				{
					_targetSceneName = PARAM_TITLE_SCENE_NAME;
					break;
				}
				case Scene.Map:
				{
					_targetSceneName = PARAM_MAP_SCENE_NAME;
					break;
				}
				case Scene.Gameplay:
				{
					_targetSceneName = PARAM_GAMEPLAY_SCENE_NAME;
					break;
				}
			}

			// This handler is added after the hint handler, so the hint is shown before the
			// one-second timer that starts loading.
			CloudController.instance.onEndCloudIn += () => 
			{
				TimerAlarm.LazyTimer(1.0f, delegate() {
					StartCoroutine(LoadTargetScene(maximumLoadAmount));
				},false);
			};

			// Each self-clearing handler is appended last, so the caller's callbacks run first and
			// then the slot is nulled, making every callback fire for one load only.
			CloudController.instance.onStartCloudIn += () => { CloudController.instance.onStartCloudIn = null;};
			CloudController.instance.onEndCloudIn += () => { CloudController.instance.onEndCloudIn = null;	};
			CloudController.instance.onStartCloudOut += () => { CloudController.instance.onStartCloudOut = null; };
			CloudController.instance.onEndCloudOut += () => { CloudController.instance.onEndCloudOut = null; };

			CloudController.instance.PlayAnimationCloudIn();
		}

		public void LoadLevelWithoutCloud(Scene scene)
		{
			switch(scene)
			{
				case Scene.Title:
				{
					_targetSceneName = PARAM_TITLE_SCENE_NAME;
					break;
				}
				case Scene.Map:
				{
					_targetSceneName = PARAM_MAP_SCENE_NAME;
					break;
				}
				case Scene.Gameplay:
				{
					_targetSceneName = PARAM_GAMEPLAY_SCENE_NAME;
					break;
				}
			}

			// Forced to true so the clouds are opened at the end even though no cloud-in animation
			// was played here.
			_isAutoOpenCloud = true;
			StartCoroutine(LoadTargetScene());
		}

		public static string GetCurrentSceneName()
		{
			return _targetSceneName;
		}

		public void SetLoadingProgress(float value)
		{
			// Maps progress 0..1 to an x offset from -232.5 to -5; for example 0.9 gives 227.5 *
			// 0.9 - 232.5 = -27.75.
			float targetOffsetX = (Mathf.Abs(227.5f) * value) + (-232.5f);

			// Stopping by name before restarting keeps only one bar animation running;
			// StopCoroutine(string) only affects coroutines started by name, which is why both
			// calls use the string form.
			StopCoroutine("MoveLoadingBar");
			StartCoroutine("MoveLoadingBar", targetOffsetX);
		}

		IEnumerator MoveLoadingBar(float value)
		{
			float currentOffsetX = loadingUIPanel.clipOffset.x;
			float timer = 0.0f;

			// timer rises from 0 to 1 over PARAM_LOADING_MOVE_DELAY seconds; Mathf.Lerp clamps t,
			// so the final assignment lands exactly on the target even if timer overshoots 1.
			while (timer < 1.0f)
			{
				loadingUIPanel.clipOffset = new Vector2(Mathf.Lerp(currentOffsetX, value, timer), -220.0f);

				timer += Time.deltaTime / PARAM_LOADING_MOVE_DELAY;

				yield return 0;
			}
			loadingUIPanel.clipOffset = new Vector2(Mathf.Lerp(currentOffsetX, value, timer), -220.0f);
		}

		IEnumerator LoadTargetScene(float maximumLoadAmount = 1.0f)
		{
			// The translator scene replaces the current scene first, and its activation is held
			// until loading reaches 0.9.
			_async = Application.LoadLevelAsync(PARAM_TRANSLATOR_SCENE_NAME);
			_async.allowSceneActivation = false;

			while(_async.progress < PARAM_SCENE_LOADING_DONE)
			{
				yield return 0;
			}
			_async.allowSceneActivation = true;

			// The target is added on top of the translator scene; progress is sampled every 0.5 s,
			// matching the length of one bar animation.
			_async = Application.LoadLevelAdditiveAsync(_targetSceneName);

			while(_async.progress < PARAM_SCENE_LOADING_DONE)
			{
				SetLoadingProgress(_async.progress);
				yield return new WaitForSeconds(PARAM_LOADING_MOVE_DELAY);
			}
			_async.allowSceneActivation = true;


			if (_isAutoOpenCloud)
			{
				SetLoadingProgress(1.0f);
				yield return new WaitForSeconds(1.0f);
				CloudController.instance.PlayAnimationCloudOut();
			}
			else
			{
				// Without auto-open the clouds stay closed and the bar stops at the smaller value;
				// for example a gameplay cap of 0.7 shows 0.7 even when loading has reached 0.9.
				SetLoadingProgress(Mathf.Min(_async.progress, maximumLoadAmount));
				yield return new WaitForSeconds(PARAM_LOADING_MOVE_DELAY);
			}


			if (this._onSceneLoadedAction != null)
			{
				this._onSceneLoadedAction.Invoke();
				this._onSceneLoadedAction = null;
			}
		}

		void Start()
		{
			// Until the first load, GetCurrentSceneName returns "Title".
			_targetSceneName = PARAM_TITLE_SCENE_NAME;
		}

		private void OnDestroy()
		{
			instance = null;
		}
	}
}
