public enum SpellKind { }
