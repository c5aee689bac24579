public enum CellKind { }
