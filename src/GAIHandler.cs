/*
 * Holds no state, and its only constructor does nothing.
 */
using UnityEngine;


public class GAIHandler {

	public GAIHandler () {
	}
	
}
