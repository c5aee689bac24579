public class LevelConfig { }
