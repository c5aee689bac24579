public class RadialTransformPosition { }
