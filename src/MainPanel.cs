public class MainPanel { }
