//Pool of the shot hits on metal.
public class FXMetalShotPoolerScript : FXShotPoolerScript { }
