//Pool of the shot hits on armored glass.
public class FXArmoredGlassShotPoolerScript : FXShotPoolerScript { }
