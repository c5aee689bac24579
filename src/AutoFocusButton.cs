public class AutoFocusButton { }
