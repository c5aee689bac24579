public enum MonsterKind { }
