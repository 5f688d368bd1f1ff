/*
 * Static helpers for arrays: element-by-element equality, an in-place random shuffle that uses
 * Unity's random generator, and an in-place insertion sort of floats in either direction.
 */
using UnityEngine;

public class ArrayUtils : ScriptableObject{
	public static bool ArraysEqual<T>(T[] a1, T[] a2) {
        if (ReferenceEquals(a1,a2)) return true;
        if (a1 == null || a2 == null) return false;
        if (a1.Length != a2.Length) return false;

        for (int i=0; i<a1.Length; ++i) {
            // object.Equals compares values, so two separate arrays with equal elements match, and
            // two nulls at the same index also match.
            if (!object.Equals(a1[i], a2[i])) return false;
        }
        return true;
    }

    public static void FisherYatesShuffle<T>(T[] array) {
        for (int i = array.Length - 1; i > 0; i--) {
            // Range with int bounds leaves out the maximum, so r falls in 0..i and an element may
            // stay where it is.
            int r = Random.Range(0, i + 1);
            var tmp = array[r];
            array[r] = array[i];
            array[i] = tmp;
        }
    }

    public static void InsertionSort(ref float[] array, bool increasingOrder) {
        for (int i = 0; i < array.Length; ++i) {
            float curElem = array[i];
            int j = i;

            // The comparison is strict, so equal values are never moved past each other and their
            // order is kept.
            while (j > 0 && (increasingOrder? array[j - 1] > curElem : array[j - 1] < curElem)) {
                array[j] = array[j - 1];
                j = j - 1;
            }
            array[j] = curElem;
        }
    }
}
