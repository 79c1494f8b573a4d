//Pool of the shot hits on stone.
public class FXStoneShotPoolerScript : FXShotPoolerScript { }
