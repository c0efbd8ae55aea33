/*
 * Returns a list's final element by index; an empty list throws.
 */
using System.Collections.Generic;

public static class ListHelper {
	public static T Last<T>(this List<T> list) {
		return list[list.Count - 1];
	}
}
