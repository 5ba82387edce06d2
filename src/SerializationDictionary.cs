/*
 * Lets Unity serialize a dictionary. Before serialization it copies the dictionary into parallel
 * key and value lists, and after deserialization it rebuilds a new dictionary from those lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SerializationDictionary<TKey, TValue> : ISerializationCallbackReceiver
{
	[SerializeField]
	private List<TKey> keys;
	[SerializeField]
	private List<TValue> values;

	private Dictionary<TKey, TValue> target;

	public SerializationDictionary(Dictionary<TKey, TValue> target)
	{
		this.target = target;
	}

	public Dictionary<TKey, TValue> ToDictionary()
	{
		return target;
	}

	public void OnBeforeSerialize()
	{
		keys = new List<TKey>(target.Keys);
		values = new List<TValue>(target.Values);
	}

	public void OnAfterDeserialize()
	{
		// If the lists differ in length, pairs are taken only up to the shorter list; a duplicate
		// key makes Add throw.
		var count = Math.Min(keys.Count, values.Count);
		target = new Dictionary<TKey, TValue>(count);
		for (var i = 0; i < count; ++i)
		{
			target.Add(keys[i], values[i]);
		}
	}
}
