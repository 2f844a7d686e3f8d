/*
 * Adds an extension method that randomly reorders any IList in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class GenericUtils {
    // Knuth shuffle
    public static void Shuffle<T>(this IList<T> list)
    {
        System.Random rng = new System.Random();
        
        int n = list.Count;
        while (n > 1) {
            n--;
            // k ranges from 0 to n inclusive, so an element may stay where it is; with 3 items,
            // the first pass picks k from 0 to 2.
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
