public enum ColorKind { }
