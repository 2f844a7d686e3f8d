/*
 * Picks a random list index with a probability in proportion to that index's integer weight.
 */
using UnityEngine;
using System.Collections.Generic;

public class MathUtils {
    
    public MathUtils () {}
    
    public static int RandomSelectWithWeight(List<int> weights) {
        int weightSum = 0;
        foreach(int i in weights) {
            weightSum += i;
        }
        
        // Integer Range gives 0 to weightSum−1; with weights [1,3], t=0 returns index 0 and t=1..3
        // return index 1. An empty list sums to 0, skips the loop and returns 0.
        float t = Random.Range(0, weightSum);
        
        for(int j=0; j<weights.Count; j++) {
            t -= weights[j];
            if(t < 0) {
                return j;
            }
        }
        
        Debug.Log("Should not be happening");
        return 0;
    }
}
