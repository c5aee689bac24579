public class SidePanel { }
