public class WindowBackgroundCloser { }
