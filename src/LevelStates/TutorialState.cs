/*
 * Shows the tutorial screen and meanwhile loads the level's world scene additively if it is not
 * already active, holding back activation until loading reaches 0.9. Once the level controller has
 * a world controller, it makes that scene active, shows the skip button and hides the loader. It
 * then waits for the tutorial-complete callback before moving to the level start state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LevelStates
{
    public class TutorialState : BaseState
    {
        private bool isTutorialComplete = false;

        public TutorialState() { }

        public override void Enter()
        {
            base.Enter();

            tutorialScreenController.Show(OnTutorialComplete);

            StartCoroutine(LoadSceneRoutine());
        }

        public override void Exit()
        {
            base.Exit();

            tutorialScreenController.Hide();
        }

        public void OnTutorialComplete()
        {
            isTutorialComplete = true;
        }

        private IEnumerator LoadSceneRoutine()
        {
            if (SceneManager.GetActiveScene().name != level.worldType.ToString())
            {
                AsyncOperation async = SceneManager.LoadSceneAsync(level.worldType.ToString(), LoadSceneMode.Additive);
                // With activation switched off, Unity stops loading progress at 0.9, so the loop
                // below ends exactly when the scene is ready to activate.
                async.allowSceneActivation = false;

                while (async.progress < 0.9f)
                {
                    yield return new WaitForSeconds(Time.deltaTime);
                }

                async.allowSceneActivation = true;

                while (levelController.worldController == null)
                {
                    yield return new WaitForSeconds(Time.deltaTime);
                }

                SceneManager.SetActiveScene(SceneManager.GetSceneByName(level.worldType.ToString()));

                // Hide Screens
                levelLoadScreenController.ShowSkipButton();
                loaderController.Hide();
            }

            while (!isTutorialComplete)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }

            levelController.ToLevelStartState();
        }
    }
}
