using System.Collections.Generic;

/// <summary>
/// The dictionary kind that saves and friends' data are made of.
/// </summary>
public class DictionaryFixed<TKey, TValue> : Dictionary<TKey, TValue>
{
}
