// Stand-in for Advanced Inspector's UDictionary: a dictionary that Unity can serialize.
using System;
using System.Collections.Generic;

namespace AdvancedInspector
{
	[Serializable]
	public class UDictionary<TKey, TValue> : Dictionary<TKey, TValue>
	{
	}
}
