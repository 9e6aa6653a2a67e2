/*
 * Reads and writes a value indirectly through the getter and setter passed in.
 */
using System;

public sealed class Ref<T> {

	private Func<T> getter;
	private Action<T> setter;

	public Ref(Func<T> getter, Action<T> setter) {
		this.getter = getter;
		this.setter = setter;
	}

	public T Value {
		get { return getter(); }
		set { setter(value); }
	}

}
