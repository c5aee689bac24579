public class DictionaryFixed<TKey, TValue> : System.Collections.Generic.Dictionary<TKey, TValue> { }
