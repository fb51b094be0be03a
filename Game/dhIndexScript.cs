/*
 * Holds an integer index for other code to read, -1 until assigned.
 */
using UnityEngine;

public class dhIndexScript : MonoBehaviour {
	public int Index = -1;
}
