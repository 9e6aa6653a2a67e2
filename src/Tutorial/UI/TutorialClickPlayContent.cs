/*
 * Shows a tutorial overlay with its own play button laid over the lobby's real play node. It has a
 * play-button phase and a chest phase, and only one is active at a time. Show snaps the copy onto
 * the real button, and a coroutine keeps it there for UI_ADJUST_TIME seconds. SkipTutorial ends
 * the tutorial and uploads data, then restores the lobby and destroys the overlay.
 */
using System.Collections;
using System.Collections.Generic;
using RestAPI.Module;
using UnityEngine;

namespace Tutorial.UI
{
    public class TutorialClickPlayContent : UIContent
    {
        /// <summary>
        /// Measured in seconds against Time.time, so a start at 10.0 tracks until 13.0.
        /// </summary>
        private const int UI_ADJUST_TIME = 3;
        private const int CONTENT_DEPTH = 95;
        private const string CONTENT_NAME = "Widget - Tutorial Play Button";

        public GameObject playButtonPhase;
        public GameObject chestPhase;

        public static TutorialClickPlayContent instance;
        public Transform playButton;

        public static TutorialClickPlayContent Show(bool isHidePlayButton)
        {
            instance = UIContent.GetContent(CONTENT_NAME,CONTENT_DEPTH) as TutorialClickPlayContent;
            var realPlayButton = LobbyUIContent.instance.playNode;

            instance.playButton.position = realPlayButton.transform.position;

            // Stopping the coroutine by name first keeps a repeated Show from running two trackers
            // at once.
            instance.StopCoroutine("AdjustPositionCoroutine");
            instance.StartCoroutine("AdjustPositionCoroutine");

            if (isHidePlayButton)
            {
                realPlayButton.SetActive(false);
            }

            return instance;
        }

        public static void Hide()
        {
            // OnDestroy also clears instance, so it ends up null however the overlay is destroyed.
            Destroy(instance.gameObject);
            instance = null;
        }

        public static void ShowPlayPhase()
        {
            instance.chestPhase.SetActive(false);
            instance.playButtonPhase.SetActive(true);
        }

        public static void ShowChestPhase()
        {
            instance.chestPhase.SetActive(true);
            instance.playButtonPhase.SetActive(false);
        }

        public void SkipTutorial()
        {
            // The tutorial is force-ended before the upload starts, and the lobby is restored only
            // in the upload's completion callback.
            TutorialModuleManager.ForceEndTutorial();
            RestAPIController.instance.UploadDataWithUI(true, () =>
            {
                LobbyUIContent.instance.playNode.SetActive(true);
                Flurry.FlurryController.instance.LogEvent("TUTORIAL_MAP_CLICK_SKIPMODULE1");
                LobbyUIContent.instance.RefreshFreeSummonNotification();
                
                Hide();
            }, new Dictionary<string, object>[] { });
        }

        public void OnDestroy()
        {
            instance = null;
        }

        private IEnumerator AdjustPositionCoroutine()
        {
            var currentTime = Time.time;

            var fakePlayButtonTransform = instance.playButton;

            var realPlayButtonTransform = LobbyUIContent.instance.playNode.transform;

            while (Time.time < currentTime + UI_ADJUST_TIME)
            {
                // The position is copied once per frame at end of frame, so the copy follows the
                // real button if it moves.
                fakePlayButtonTransform.position = realPlayButtonTransform.position;

                yield return new WaitForEndOfFrame();
            }
        }
    }
}
