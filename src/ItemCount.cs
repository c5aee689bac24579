public class ItemCount { }
