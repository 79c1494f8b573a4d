//  Index of a mission scene's tutorial in TutorialsControllerRepository's sceneTutorials
public enum TutorialsIndex
{
    Reload,         //  after dry fires (GameController)
    CharacterKill   //  a hostage was shot (HumanController)
}
