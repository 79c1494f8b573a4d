//Pool of the shot hits on cloth.
public class FXClothShotPoolerScript : FXShotPoolerScript { }
