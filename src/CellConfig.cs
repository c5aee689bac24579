public class CellConfig { }
