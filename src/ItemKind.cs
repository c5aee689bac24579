public enum ItemKind { }
