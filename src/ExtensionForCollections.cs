/*
 * Picks a random element from arrays, lists, collections and dictionaries, drawing every index
 * from UnityEngine.Random.Range with an inclusive lower and exclusive upper bound.
 * Whole-collection overloads pass 0 and the length to a matching range overload, which either
 * indexes directly or, for types without an indexer, walks to the position with ElementAt.
 * Multi-dimensional and jagged arrays draw one index per dimension or level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Some very usefull extension methods
/// </summary>
public static class ExtensionForCollections
{
    #region Array
    /// <summary>
    /// Ranks 1 to 3 are spelled out; any higher rank builds an index array, e.g. a 2x3x4x5 array
    /// gets four indices, each in [0, length of that dimension).
    /// </summary>
    public static object RandomValue(this Array pArray) {
        switch (pArray.Rank) {
            case 1:
                return pArray.RandomValue(0, pArray.GetLength(0));
                
            case 2:
                return pArray.GetValue(UnityEngine.Random.Range(0, pArray.GetLength(0)), UnityEngine.Random.Range(0, pArray.GetLength(1)));

            case 3:
                return pArray.GetValue(UnityEngine.Random.Range(0, pArray.GetLength(0)), UnityEngine.Random.Range(0, pArray.GetLength(1)), UnityEngine.Random.Range(0, pArray.GetLength(2)));

            default:
                int rank = pArray.Rank;
                int[] indices = new int[rank];
                for (int i = 0; i < rank; i++) {
                    indices[i] = UnityEngine.Random.Range(0, pArray.GetLength(i));
                }
                return pArray.GetValue(indices);                    
        }
    }

	/// <summary>
	/// Only one-dimensional arrays are accepted; any other rank throws before an index is drawn.
	/// </summary>
	public static object RandomValue(this Array pArray, int pMin, int pMax) {
        if (pArray.Rank != 1) {
            throw new Exception("Pole neni 1D");
        }

        return pArray.GetValue(UnityEngine.Random.Range(pMin, pMax));
    }
	#endregion

    #region IList
    public static T RandomValue<T>(this IList<T> pList) {
        return pList.RandomValue(0, pList.Count);
    }
    #endregion

    #region IList range
    public static T RandomValue<T>(this IList<T> pArray, int pMin, int pMax) {
        return pArray[UnityEngine.Random.Range(pMin, pMax)];
    }
    #endregion

    #region ICollection
    /// <summary>
    /// ElementAt enumerates up to the chosen position when no indexer is available, so the cost
    /// grows with the drawn index.
    /// </summary>
    public static T RandomValue<T>(this ICollection<T> pArray, int pMin, int pMax) {
        return pArray.ElementAt(UnityEngine.Random.Range(pMin, pMax));
    }
    #endregion

    #region Generic Array
    public static T RandomValue<T>(this T[] pArray) {
        return pArray.RandomValue(0, pArray.Length);
    }

    public static T RandomValue<T>(this T[] pArray, int pMin, int pMax) {
        return pArray[UnityEngine.Random.Range(pMin, pMax)];
    }

    /// <summary>
    /// The inner array is chosen first, so elements of short inner arrays are favoured: with inner
    /// lengths 1 and 3, the lone element has a 1/2 chance and each of the other three 1/6.
    /// </summary>
    public static T RandomValue<T>(this T[][] pArray) {
        T[] inner = pArray[UnityEngine.Random.Range(0, pArray.Length)];
        return inner[UnityEngine.Random.Range(0, inner.Length)];
    }

    public static T RandomValue<T>(this T[,] pArray) {
        return pArray[UnityEngine.Random.Range(0, pArray.GetLength(0)), UnityEngine.Random.Range(0, pArray.GetLength(1))];
    }

    public static T RandomValue<T>(this T[][][] pArray) {
        T[][] middle = pArray[UnityEngine.Random.Range(0, pArray.Length)];
        T[] inner = middle[UnityEngine.Random.Range(0, middle.Length)];
        return inner[UnityEngine.Random.Range(0, inner.Length)];
    }

    public static T RandomValue<T>(this T[,,] pArray) {
        return pArray[UnityEngine.Random.Range(0, pArray.GetLength(0)), UnityEngine.Random.Range(0, pArray.GetLength(1)), UnityEngine.Random.Range(0, pArray.GetLength(2))];
    }
    #endregion

    #region Dictionary
    /// <summary>
    /// The keys are copied into a new list on every call so a position can be indexed.
    /// </summary>
    public static TKey RandomKey<TKey, TValue>(this IDictionary<TKey, TValue> pDictionary) {
        return pDictionary.Keys.ToList().RandomValue();
    }

    public static TValue RandomValue<TKey, TValue>(this IDictionary<TKey, TValue> pDictionary) {
        ICollection<TValue> values = pDictionary.Values;

        return values.ElementAt(UnityEngine.Random.Range(0, values.Count));
    }

    /// <summary>
    /// Being more specific than the ICollection overload, these bind for calls made directly on a
    /// Dictionary's Values.
    /// </summary>
    public static TValue RandomValue<TKey, TValue>(this Dictionary<TKey, TValue>.ValueCollection pArray) {
        return pArray.RandomValue(0, pArray.Count);
    }

    public static TValue RandomValue<TKey, TValue>(this Dictionary<TKey, TValue>.ValueCollection pArray, int pMin, int pMax) {
       return pArray.ElementAt(UnityEngine.Random.Range(pMin, pMax));
    }
	#endregion
}
