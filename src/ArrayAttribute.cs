using UnityEngine;

/// <summary>
/// Marks a list field for the array property drawer of the editor.
/// </summary>
public class ArrayAttribute : PropertyAttribute {
}
