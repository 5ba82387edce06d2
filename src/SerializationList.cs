/*
 * Holds a list in a Unity-serialized field, and ToList returns that same list instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SerializationList<T>
{
	[SerializeField]
	private List<T> target;

	public SerializationList(List<T> target)
	{
		this.target = target;
	}

	public List<T> ToList()
	{
		return target;
	}
}
