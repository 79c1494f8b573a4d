//Pool of the shot hits on bodies.
public class FXBodyShotPoolerScript : FXShotPoolerScript { }
