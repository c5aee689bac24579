public enum LostCondition { }
