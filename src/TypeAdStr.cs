/*
 * Holds the string keys naming the two ad providers.
 */
using UnityEngine;

public class TypeAdStr {
    public static string admob = "admob", adColony = "adcolony";
}
