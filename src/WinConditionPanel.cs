public class WinConditionPanel { }
