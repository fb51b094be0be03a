/*
 * On every OnGUI call, finds all loaded Unity objects, counts them by runtime type name and shows
 * the counts as labels, largest first, to help spot objects that pile up.
 */
using System.Collections.Generic;
using UnityEngine;

public class DetectLeaks : MonoBehaviour {
	void OnGUI() {
		//# Count number of instances per type

		// Find all objects
		Object[] allObjects = FindObjectsOfType(typeof(Object));

		// Create dictionary to count objects per type
		Dictionary<string, int> objectCount = new Dictionary<string, int>();

		// Count objects for each type
		foreach(Object o in allObjects) {
			string objectType = o.GetType().ToString();

			// Increment an existing key or instead create a new key
			if( objectCount.ContainsKey( objectType ) ) {
				objectCount[ objectType ] += 1;
			} else {
				objectCount[ objectType ] = 1;
			}
		}

		//# Sort and show each type of BaseObject

        // Creat list for ordering of objects
        List<KeyValuePair<string, int>> objectList = new List<KeyValuePair<string, int>>(objectCount);

        // Sort the list according to the amount of instances
        objectList.Sort((KeyValuePair<string, int> firstPair, KeyValuePair<string, int> nextPair) => {
            // Comparing the second pair to the first sorts in descending order, so counts 3, 40
            // and 12 show as 40, 12, 3; equal counts keep no fixed order.
            return nextPair.Value.CompareTo(firstPair.Value);
        });

        // Display all objects and they're count
        foreach(KeyValuePair<string, int> pair in objectList) {
            GUILayout.Label(pair.Key + ": " + pair.Value);
        }
    }
}
