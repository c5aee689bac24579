public class CellContent { }
