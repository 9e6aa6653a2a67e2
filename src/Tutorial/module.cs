/*
 * ModuleList keeps the tutorial module components in a list. Module is the base each tutorial
 * module extends: it maps a step backward, sets up the map or gameplay scene for a step, and
 * judges triggers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tutorial
{
    public class ModuleList : GarnoviaMonoBehaviour
    {

        public List<Module> moduleControllers = new List<Module>();

    }

    public abstract class Module : GarnoviaMonoBehaviour
    {
        public enum TriggerResult
        {
            None = 0,
            NextStep = 1,
            SameStep = 2,
            EndTutorial = 3,
        }

        public abstract int GetBackwardStep(int currentStep);

        public abstract void InitMapScene(TutorialModuleManager.TutorialTrigger trigger, int currentStep);
        public abstract void InitGameplayScene(TutorialModuleManager.TutorialTrigger trigger, int currentStep);

        public abstract TriggerResult CheckTutorialTrigger(TutorialModuleManager.TutorialTrigger trigger , int currentStep);
    }
}
