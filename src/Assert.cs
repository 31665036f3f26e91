/*
 * Assertion helpers that only log a Unity error when a check fails. They never throw, so the
 * calling code keeps running after a failed assertion.
 */
using System;


public class Assert {
	public static void assertEquals(string msg, System.Object expected, System.Object actual) {
		if (!expected.Equals(actual)) {
			UnityEngine.Debug.LogError("assertion failed with msg " + msg +" expected " + expected + " but actual " + actual);
		}
		
	}
	
	public static void assertNull(string msg, System.Object actual) {
		if (actual != null) {
			UnityEngine.Debug.LogError("should be null: " + msg);
		}
	}

	public static void assertTrue(string msg, bool actual) {
		if (!actual) {
			UnityEngine.Debug.LogError("should be true: " + msg);
		}
	}

}
