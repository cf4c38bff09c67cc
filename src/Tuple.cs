/*
 * Immutable container for four values with value equality: Equals, == and GetHashCode all work on
 * the four items, with null items handled, so instances can serve as dictionary keys.
 */
using System;

public sealed class Tuple<T1, T2, T3, T4>
{
	private readonly T1 item1;
	private readonly T2 item2;
	private readonly T3 item3;
	private readonly T4 item4;

	public Tuple(T1 item1, T2 item2, T3 item3, T4 item4)
	{
		this.item1 = item1;
		this.item2 = item2;
		this.item3 = item3;
		this.item4 = item4;
	}

	public T1 Item1
	{
		get { return item1; }
	}

	public T2 Item2
	{
		get { return item2; }
	}

	public T3 Item3
	{
		get { return item3; }
	}

	public T4 Item4
	{
		get { return item4; }
	}

	
	public override int GetHashCode()
	{
		unchecked {
			// Combines the items by repeated multiply-by-23; unchecked lets overflow wrap instead
			// of throwing, and null items add 0.
			int hash = 17;

			hash = hash * 23 + ((item1 != null) ? item1.GetHashCode() : 0);
			hash = hash * 23 + ((item2 != null) ? item2.GetHashCode() : 0);
			hash = hash * 23 + ((item3 != null) ? item3.GetHashCode() : 0);
			hash = hash * 23 + ((item4 != null) ? item4.GetHashCode() : 0);

			return hash;
		}
	}

	public override bool Equals (object o)
	{
		// Exact type match, so a derived type never equals this one; a null argument is not equal.
		if (o == null || o.GetType() != typeof(Tuple<T1, T2, T3, T4>))
			return false;

		var other = (Tuple<T1, T2, T3, T4>)o;
		// Defers to the operator, so Equals and == always agree.
		return this == other;
	}
	

	public static bool operator ==(Tuple<T1, T2, T3, T4> a, Tuple<T1, T2, T3, T4> b) {
		// ReferenceEquals is used because a plain == here would call this operator again.
		if (Object.ReferenceEquals(a, null)) {
			return Object.ReferenceEquals(b, null);
		}

		if (Object.ReferenceEquals(b, null)) {
			return false;
		}

		if (a.item1 == null && b.item1 != null) return false;
		if (a.item2 == null && b.item2 != null) return false;
		if (a.item3 == null && b.item3 != null) return false;
		if (a.item4 == null && b.item4 != null) return false;

		// Object.Equals handles null items and otherwise calls each item's own Equals.
		return Object.Equals(a.item1, b.item1) && Object.Equals(a.item2, b.item2) && Object.Equals(a.item3, b.item3) && Object.Equals(a.item4, b.item4);   
	}

	public static bool operator != (Tuple<T1, T2, T3, T4> a, Tuple<T1, T2, T3, T4> b)
	{
		return !(a == b);
	}



	public void Unpack(Action<T1, T2, T3, T4> unpackerDelegate)
	{
		unpackerDelegate(Item1, Item2, Item3, Item4);
	}
}
