//Pool of the shot hits on glass.
public class FXGlassShotPoolerScript : FXShotPoolerScript { }
