/*
 * Holds story mode as nested chapters, acts and missions, edited as reorderable lists.
 * PopulateDictionary builds, once, a lookup from each mission's scene file name to its 1-based
 * chapter, act and mission positions and its difficulty. GetMissionInfo and GetMission read that
 * lookup, so PopulateDictionary must run before either is called.
 */
using System.Collections.Generic;
using UnityEngine;
using NewReorderable;

namespace DraveZo
{
    public class MissionsDatabase : ScriptableObject
    {
        [System.Serializable]
        public class Chapter
        {
            [HideInInspector]
            public string name;
            [Reorderable] public ActsList acts;
        }

        [System.Serializable]
        public class Act
        {
            [HideInInspector]
            public string name;
            /// <summary>
            /// Star total needed to open this act.
            /// </summary>
            public int starsToUnlock;
            public Material photoMaterial;
            [Reorderable] public MissionsList missions;
        }

        [System.Serializable]
        public class Mission
        {
            [HideInInspector]
            public string name;
            [HideInInspector]
            public string sceneFileName;
            public Difficulty difficulty;
            public int rewardCash;
            public int rewardXP;
            /// <summary>
            /// Score thresholds for each star rating; starsPerMission is fixed at the same count of
            /// three.
            /// </summary>
            public int score1Star;
            public int score2Stars;
            public int score3Stars;
            public int lives;
            public AvailableWeapons.Weapons mainWeapon;
            public AvailableWeapons.Weapons specialWeapon;
            /// <summary>
            /// Keys of items for this mission.
            /// </summary>
            public List<string> itemsKeys;
        }

        [System.Serializable]
        public class ChaptersList : ReorderableArray<Chapter>
        {

        }

        [System.Serializable]
        public class ActsList : ReorderableArray<Act>
        {

        }

        [System.Serializable]
        public class MissionsList : ReorderableArray<Mission>
        {

        }

        /// <summary>
        /// Every field is 1-based, so an all-zero value means the scene name was not found.
        /// </summary>
        public struct MissionIndexInfo
        {
            public int chapter;
            public int act;
            public int mission;
            public int difficulty;
        }

        [System.Serializable]
        public enum Difficulty
        {
            Normal, Hard, Insane
        }

        /// <summary>
        /// Null until PopulateDictionary runs; keyed by sceneFileName.
        /// </summary>
        Dictionary<string, MissionIndexInfo> missionsDictionary;

        [Reorderable]
        public ChaptersList chapters;

        /// <summary>
        /// The null check makes this build the lookup only once, so chapters edited afterwards are
        /// not picked up. When a scene name repeats, the first mission found keeps the entry and
        /// each later one is logged as an error.
        /// </summary>
        public void PopulateDictionary()
        {
            if (missionsDictionary == null)
            {
                missionsDictionary = new Dictionary<string, MissionIndexInfo>();

                int i;
                MissionIndexInfo missionInfo;

                for (i = 0; i < chapters.Length; i++)
                {
                    for (int j = 0; j < chapters[i].acts.Length; j++)
                    {
                        for (int k = 0; k < chapters[i].acts[j].missions.Length; k++)
                        {
                            missionInfo.chapter = i + 1;
                            missionInfo.act = j + 1;
                            missionInfo.mission = k + 1;
                            // Enum order plus one: Normal gives 1, Hard 2, Insane 3.
                            missionInfo.difficulty = (int)chapters[i].acts[j].missions[k].difficulty + 1;

                            if (!missionsDictionary.ContainsKey(chapters[i].acts[j].missions[k].sceneFileName))
                                missionsDictionary.Add(chapters[i].acts[j].missions[k].sceneFileName, missionInfo);
                            else
                                Debug.LogError("[MissionsDatabase]: Mission duplicated: " + chapters[i].acts[j].missions[k].sceneFileName);
                        }
                    }
                }
            }
        }

        public MissionIndexInfo GetMissionInfo(string sceneFileName)
        {
            MissionIndexInfo missionInfo;

            // A missing name leaves missionInfo at its default, with every field 0.
            missionsDictionary.TryGetValue(sceneFileName, out missionInfo);

            return missionInfo;
        }

        public Mission GetMission(string sceneFileName)
        {
            MissionIndexInfo missionInfo = GetMissionInfo(sceneFileName);
            // Converts the stored 1-based positions back to array indexes. The name must be in the
            // lookup, because a missing name gives 0 - 1 as its index.
            Mission mission = chapters[missionInfo.chapter - 1].acts[missionInfo.act - 1].missions[missionInfo.mission - 1];

            return mission;
        }

        public int starsPerMission
        {
            get
            {
                return 3;
            }
        }
    }
}
