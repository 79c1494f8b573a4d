/*
 * Data shapes for a save file: one container holding lists of guns, items, currencies, mission
 * progress and player progress. Each entry carries a name plus its saved values, such as upgrade
 * and skin state, quantities, scores or a single integer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DraveZo {
	public class SaveDataOnJson {
    	/// <summary>
    	/// Lists start empty instead of null, so a new container can be filled or saved at once.
    	/// </summary>
    	public List<SaveDataGuns> guns = new List<SaveDataGuns>();
        public List<SaveDataItems> items = new List<SaveDataItems>();
        public List<SaveDataCurrencies> currencies = new List<SaveDataCurrencies>();
        public List<SaveDataMissionProgress> missions = new List<SaveDataMissionProgress>();
        public List<SaveDataPlayerProgress> playerProgress = new List<SaveDataPlayerProgress>();
	}

    /// <summary>
    /// The entry types are marked Serializable so Unity's serializer includes them as list
    /// elements.
    /// </summary>
    [System.Serializable]
    public class SaveDataGuns {
        public string name;
        public int index;
        public int currentUpgrade;
        public int currentSkin;
        public bool bought;
        public bool presented;        
        public List<int> skinsBought;
    }

    [System.Serializable]
    public class SaveDataItems {
        public string name;
        public int index, quantity;
        public bool damaged; public int damagedItemOfIndex;
    }

    [System.Serializable]
    public class SaveDataCurrencies {
        public string name;
        public int quantity;
    }

    [System.Serializable]
    public class SaveDataMissionProgress {
        public string name;
        public int score, stars, timesPlayed;
    }

    [System.Serializable]
    public class SaveDataPlayerProgress {
        public string name;
        public int value;
    }
}
