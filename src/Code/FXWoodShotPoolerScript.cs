//Pool of the shot hits on wood.
public class FXWoodShotPoolerScript : FXShotPoolerScript { }
