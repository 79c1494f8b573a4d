/*
 * Holds the credits as one text string inside a ScriptableObject asset.
 */
using UnityEngine;

namespace DraveZo {
    public class CreditsDatabase : ScriptableObject
    {
        public string credits;
    }
}
