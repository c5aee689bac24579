public enum BurnKind { }
