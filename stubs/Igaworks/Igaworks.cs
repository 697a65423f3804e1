// Stand-in for the Igaworks (Adbrix, LiveOps) analytics plugin: prints what was sent.
using UnityEngine;

namespace IgaworksUnityAOS
{
    public static class IgaworksUnityPluginAOS
    {
        public enum CohortVariable
        {
            COHORT_1 = 0,
            COHORT_2 = 1,
            COHORT_3 = 2
        }

        public static class Adbrix
        {
            public static void setCustomCohort(CohortVariable cohortVariable, string cohort)
            {
                Debug.Log("Adbrix cohort " + cohortVariable + ": " + cohort);
            }

            public static void retention(string activityName, string subActivityName)
            {
                Debug.Log("Adbrix retention " + activityName + ": " + subActivityName);
            }
        }

        public static class LiveOps
        {
            public static bool Enabled { get; private set; } = true;

            public static void enableService(bool enable)
            {
                Enabled = enable;
                Debug.Log("LiveOps push " + (enable ? "on" : "off"));
            }
        }
    }
}
