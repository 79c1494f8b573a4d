public static class TutorialsProperties
{
    //  The in-mission tutorials, in the order of TutorialsIndex
    public enum TutorialType
    {
        Reload,
        CharacterKill
    }
}
